/*
 * Code-behind for a content page whose layout is defined and compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WaitingPageView : ContentPage
	{
		public WaitingPageView()
		{
			// Builds the XAML-defined content; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
