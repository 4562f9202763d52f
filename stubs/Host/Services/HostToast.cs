// Stand-in for the Android toast (IMessageToast): the text is shown at the host's console.
using CyviRo.Interfaces;

namespace CyviRo.Host.Services
{
    public class HostToast : IMessageToast
    {
        public void ShowToast(string message, int duration, int gravity, string style, string backgroundcolor)
        {
            ConsoleUi.Note("toast", message);
        }
    }
}
