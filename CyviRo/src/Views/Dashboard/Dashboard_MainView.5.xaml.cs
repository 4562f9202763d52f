/*
 * Defines a Xamarin.Forms content page whose XAML layout is compiled at build time.
 */
using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using Acr.UserDialogs;
using CyviRo.Extensions.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard_MainView : ContentPage
    {
        public Dashboard_MainView()
        {

            // Builds the controls declared in XAML, so named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
