/*
 * IDependency groups the platform services behind one interface, so callers can be given a
 * substitute implementation. Dependency answers each method by asking Xamarin.Forms
 * DependencyService for the registered platform implementation of that interface. Nothing is
 * cached here, so every call goes back to DependencyService. Each platform project must register
 * an implementation, or the lookup finds nothing.
 */
using Xamarin.Forms;
namespace CyviRo.Interfaces
{
    public interface IDependency
    {
        ICalendar RecurringEvents();
        IHideKeyboard HideKeyboard();
        ICreateDirectory CreateDirectory();
        IDocumentViewer DocumentViewer();
        IMultiMediaPickerService MultiMediaPickerService();
    }
    public class Dependency : IDependency
    {

        public ICalendar RecurringEvents()
        {
            return DependencyService.Get<ICalendar>();
        }

        public ICreateDirectory CreateDirectory()
        {
            return DependencyService.Get<ICreateDirectory>();
        }

        public IDocumentViewer DocumentViewer()
        {
            return DependencyService.Get<IDocumentViewer>();
        }

        public IMultiMediaPickerService MultiMediaPickerService()
        {
            return DependencyService.Get<IMultiMediaPickerService>();
        }

        public IHideKeyboard HideKeyboard()
        {
            return DependencyService.Get<IHideKeyboard>();
        }
    }
}
