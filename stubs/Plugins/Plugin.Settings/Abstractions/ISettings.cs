// Stand-in for Plugin.Settings.Abstractions.ISettings: typed values stored by key.
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        /// <summary>
        /// The stored value, or <paramref name="defaultValue"/> when the key was never stored.
        /// </summary>
        T GetValueOrDefault<T>(string key, T defaultValue);

        bool AddOrUpdateValue<T>(string key, T value);
    }
}
