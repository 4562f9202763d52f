// Stand-in for the Android head's IMobileFeature: the video is "compressed" by copying it to the
// output path as it is.
using System.IO;
using System.Threading.Tasks;
using CyviRo.Interfaces;

namespace CyviRo.Host.Services
{
    public class HostMobileFeature : IMobileFeature
    {
        public Task<bool> CompressVideo(string inputPath, string outputPath)
        {
            if (!File.Exists(inputPath))
                return Task.FromResult(false);
            Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
            File.Copy(inputPath, outputPath, true);
            return Task.FromResult(true);
        }
    }
}
