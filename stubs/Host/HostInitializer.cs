// Stand-in for CyviRo.Droid's AndroidInitializer: makes the same registrations, and registers
// with DependencyService what the Android head would supply for the app's Interfaces/.
using CyviRo.Host.Services;
using CyviRo.Interfaces;
using CyviRo.Services.Notifications;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;

namespace CyviRo.Host
{
    public class HostInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<ICrossLocalNotifications>(new HostLocalNotifications());
            containerRegistry.RegisterInstance<IMultiMediaPickerService>(new HostMediaPicker());

            DependencyService.Register<IMessageToast, HostToast>();
            DependencyService.Register<ITextToPlatform, HostPushToken>();
            DependencyService.Register<IDocumentViewer, HostDocumentViewer>();
            DependencyService.Register<ICreateDirectory, HostDirectory>();
            DependencyService.Register<IHideKeyboard, HostKeyboard>();
            DependencyService.Register<IPermissions, HostPermissions>();
            DependencyService.Register<IMultiMediaPickerService, HostMediaPicker>();
            DependencyService.Register<ICalendar, HostCalendar>();
            DependencyService.Register<IThumbnailVideo, HostThumbnailVideo>();
            DependencyService.Register<IMobileFeature, HostMobileFeature>();
        }
    }
}
