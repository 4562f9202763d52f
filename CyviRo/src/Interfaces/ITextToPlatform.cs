/*
 * Contract to speak text and get back a string, plus a DeleteToken method that takes a string.
 */
using System.Threading.Tasks;

namespace CyviRo.Interfaces
{
    public interface ITextToPlatform
    {
        Task<string> Speak(string text);
        void DeleteToken(string text);
    }
}
