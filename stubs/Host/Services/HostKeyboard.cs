// Stand-in for the Android head's IHideKeyboard: a console has no on-screen keyboard to hide.
using CyviRo.Interfaces;

namespace CyviRo.Host.Services
{
    public class HostKeyboard : IHideKeyboard
    {
        public void OnHide(bool hide)
        {
        }
    }
}
