// Stand-in for Xamarin.Essentials.SecureStorage: a phone keeps these values in its keystore-backed
// store, apart from the settings. There is no keystore here: each key is a file of its own under
// LocalApplicationData/CyviRo/securestorage (on Linux under XDG_DATA_HOME), not settings.json.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static string PathOf(string key)
            => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "CyviRo", "securestorage", key);

        /// <summary>
        /// The value stored under key, or null when none is.
        /// </summary>
        public static Task<string> GetAsync(string key)
            => Task.FromResult(File.Exists(PathOf(key)) ? File.ReadAllText(PathOf(key)) : null);

        public static Task SetAsync(string key, string value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(key)));
            File.WriteAllText(PathOf(key), value);
            return Task.CompletedTask;
        }
    }
}
