/*
 * Single access point that returns the platform service for each of five interfaces: calendar,
 * directories, document viewer, media picker and keyboard hiding.
 */
namespace CyviRo.Interfaces
{
    public interface IDependency
    {
        ICalendar RecurringEvents();
        ICreateDirectory CreateDirectory();
        IDocumentViewer DocumentViewer();
        IMultiMediaPickerService MultiMediaPickerService();
        IHideKeyboard HideKeyboard();
    }
}
