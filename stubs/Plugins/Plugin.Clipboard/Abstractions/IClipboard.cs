// Stand-in for Plugin.Clipboard.Abstractions.IClipboard: the app copies text; the host or a test
// reads it back with GetText.
namespace Plugin.Clipboard.Abstractions
{
    public interface IClipboard
    {
        /// <summary>
        /// Keeps <paramref name="text"/> (null too) as the clipboard's text.
        /// </summary>
        void SetText(string text);

        /// <summary>
        /// The text last copied, or null.
        /// </summary>
        string GetText();
    }
}
