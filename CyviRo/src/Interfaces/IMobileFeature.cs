/*
 * Contract to compress a video from an input path to an output path, returning a bool result.
 */
using System.Threading.Tasks;

namespace CyviRo.Interfaces
{
    public interface IMobileFeature
    {
        Task<bool> CompressVideo(string inputPath,
            string outputPath);
    }
}
