/*
 * Contract with one method, OnHide, which takes a bool flag for the keyboard.
 */
namespace CyviRo.Interfaces
{
    public interface IHideKeyboard
    {
        void OnHide(bool hide);
    }
}
