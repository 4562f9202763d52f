// Stand-in for Xamarin.Toolkit.Effects.EntryRemoveLine: a routing effect with no platform part, so
// attaching it changes nothing.
using Xamarin.Forms;

namespace Xamarin.Toolkit.Effects
{
    public class EntryRemoveLine : RoutingEffect
    {
        public EntryRemoveLine() : base("Xamarin.Toolkit.Effects." + nameof(EntryRemoveLine))
        {
        }
    }
}
