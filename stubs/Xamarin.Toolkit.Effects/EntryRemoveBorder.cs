// Stand-in for Xamarin.Toolkit.Effects.EntryRemoveBorder: a routing effect with no platform part, so
// attaching it changes nothing.
using Xamarin.Forms;

namespace Xamarin.Toolkit.Effects
{
    public class EntryRemoveBorder : RoutingEffect
    {
        public EntryRemoveBorder() : base("Xamarin.Toolkit.Effects." + nameof(EntryRemoveBorder))
        {
        }
    }
}
