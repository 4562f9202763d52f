/*
 * Lists the return-key types a keyboard can show: Go, Next, Done, Send and Search.
 */
using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    public enum ReturnKeyTypes
    {
        Go,
        Next,
        Done,
        Send,
        Search,
    }
}
