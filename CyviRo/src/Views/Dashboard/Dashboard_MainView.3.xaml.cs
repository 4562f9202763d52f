/*
 * Creates a Xamarin.Forms content page whose constructor loads the layout compiled from its XAML.
 */
using CyviRo.Extensions;
using CyviRo.Extensions.DashBoard;
using CyviRo.ViewModels;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard_MainView : ContentPage
	{
		public Dashboard_MainView ()
		{
			// Named XAML elements stay null until this call runs.
			InitializeComponent();
		}
    }
}
