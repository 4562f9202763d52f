// Stand-in for ProgressBarCustom.Control.CircleProgressBarControl: a view holding the download state
// and percentage the chat file cells bind. It draws nothing.
using Xamarin.Forms;

namespace ProgressBarCustom.Control
{
    public class CircleProgressBarControl : View
    {
        public static readonly BindableProperty IsDownloadingProperty =
            BindableProperty.Create(nameof(IsDownloading), typeof(bool), typeof(CircleProgressBarControl), false);

        /// <summary>
        /// The name is spelled as the app's XAML spells it.
        /// </summary>
        public static readonly BindableProperty ProgressCunrentProperty =
            BindableProperty.Create(nameof(ProgressCunrent), typeof(int), typeof(CircleProgressBarControl), 0);

        public bool IsDownloading
        {
            get { return (bool)GetValue(IsDownloadingProperty); }
            set { SetValue(IsDownloadingProperty, value); }
        }

        /// <summary>
        /// Download progress in percent (0 to 100).
        /// </summary>
        public int ProgressCunrent
        {
            get { return (int)GetValue(ProgressCunrentProperty); }
            set { SetValue(ProgressCunrentProperty, value); }
        }
    }
}
