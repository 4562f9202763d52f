// Stand-in for the Android head's ITextToPlatform, which asks Firebase for this device's push
// token: the token is made once and kept in a file until DeleteToken.
using System;
using System.IO;
using System.Threading.Tasks;
using CyviRo.Interfaces;

namespace CyviRo.Host.Services
{
    public class HostPushToken : ITextToPlatform
    {
        internal static string TokenFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyviRo", "push-token");

        public Task<string> Speak(string text)
        {
            if (!File.Exists(TokenFile))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(TokenFile));
                File.WriteAllText(TokenFile, "host-" + Guid.NewGuid().ToString("N"));
            }
            return Task.FromResult(File.ReadAllText(TokenFile));
        }

        public void DeleteToken(string text)
        {
            File.Delete(TokenFile);
        }
    }
}
