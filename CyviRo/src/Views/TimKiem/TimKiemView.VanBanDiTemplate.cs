using Xamarin.Forms;

namespace CyviRo.Views.TimKiem
{
    public partial class TimKiemView : ContentPage
    {
        /// <summary>
        /// Loader of the outgoing-document rows (DataTemplate.LoadTemplate of listVBDi): each row is
        /// the cell that CreateVanBanDiCell builds.
        /// </summary>
        private sealed class VanBanDiTemplate
        {
            internal object[] parentValues;

            internal TimKiemView root;

            internal object LoadDataTemplate()
            {
                return root.CreateVanBanDiCell();
            }
        }
    }
}
