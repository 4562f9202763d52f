/*
 * Registers Android implementations of the local-notification and multi-media picker interfaces in
 * the Prism container.
 */
using Prism;
using Prism.Ioc;
using CyviRo.Droid.CustomRenderers.Files.SelectMutilFile;
using CyviRo.Droid.Services.Notifications;
using CyviRo.Interfaces;
using CyviRo.Services.Notifications;

namespace CyviRo.Droid
{
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each object is created once here, so every resolve of its interface returns that
            // same instance.
            containerRegistry.RegisterInstance<ICrossLocalNotifications>(new CrossLocalNotifications_Droid());
            containerRegistry.RegisterInstance<IMultiMediaPickerService>(new MultiMediaPickerService());
        }
    }
}
