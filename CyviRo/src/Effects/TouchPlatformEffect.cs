/*
 * Declares the touch-action event handler delegate, which takes a sender and a
 * TouchActionEventArgs, and the six touch action types.
 */
using CyviRo.Extensions;
using Xamarin.Forms;
using RelativeLayout = Xamarin.Forms.RelativeLayout;

namespace CyviRo.Effects
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);

    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
