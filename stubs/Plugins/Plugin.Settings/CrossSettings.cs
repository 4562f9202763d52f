// Stand-in for Plugin.Settings.CrossSettings: the app's key/value settings store.
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; set; } = new SettingsImplementation();
    }
}
