// Stand-in for Syncfusion.XForms.ProgressBar.RangeColor and RangeColorCollection: the colour the
// bar takes between two progress values.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    public class RangeColor
    {
        public Color Color { get; set; }

        public double Start { get; set; }

        public double End { get; set; }

        public bool IsGradient { get; set; }
    }

    public class RangeColorCollection : ObservableCollection<RangeColor>
    {
    }
}
