// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider: App registers a key at start; the
// stand-in validates nothing and keeps nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
