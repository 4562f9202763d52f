// Stand-in for Plugin.Clipboard.CrossClipboard: the device clipboard.
using Plugin.Clipboard.Abstractions;

namespace Plugin.Clipboard
{
    public static class CrossClipboard
    {
        public static IClipboard Current { get; set; } = new ClipboardImplementation();

        /// <summary>
        /// Holds the text in memory, not on the system clipboard.
        /// </summary>
        private sealed class ClipboardImplementation : IClipboard
        {
            private volatile string _text;

            public void SetText(string text)
            {
                _text = text;
            }

            public string GetText()
            {
                return _text;
            }
        }
    }
}
