/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
namespace CyviRo.Views.Dashboard.DanhSachButPhe
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DanhSachButPheView : ContentPage
	{
		public DanhSachButPheView()
		{
			InitializeComponent();
		}
	}
}
