// Stand-in for Plugin.FilePicker.CrossFilePicker: the file chooser.
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; set; } = new FilePickerImplementation();
    }
}
