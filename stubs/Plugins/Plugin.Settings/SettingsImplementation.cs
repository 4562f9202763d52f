// Stand-in for the platform store of Plugin.Settings: the values live in a JSON file,
// LocalApplicationData/CyviRo/settings.json (on Linux under XDG_DATA_HOME), read on every get and
// written on every set, so they outlast the process as a phone's settings do.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public class SettingsImplementation : ISettings
    {
        private static readonly object Gate = new object();

        /// <summary>
        /// The settings file; the folder is resolved on each access, so a test that changes
        /// XDG_DATA_HOME gets a fresh store.
        /// </summary>
        public string FilePath
        {
            get
            {
                string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
                return Path.Combine(root, "CyviRo", "settings.json");
            }
        }

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (Gate)
            {
                JToken token;
                if (!Load().TryGetValue(key, out token))
                {
                    return defaultValue;
                }

                try
                {
                    return token.ToObject<T>();
                }
                catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is InvalidCastException || ex is ArgumentException)
                {
                    // A value stored with another type reads as missing.
                    return defaultValue;
                }
            }
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (Gate)
            {
                JObject values = Load();
                values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                string path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, values.ToString(Formatting.Indented));
                return true;
            }
        }

        private JObject Load()
        {
            string path = FilePath;
            if (!File.Exists(path))
            {
                return new JObject();
            }

            string text = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(text))
            {
                return new JObject();
            }

            return JObject.Parse(text);
        }
    }
}
