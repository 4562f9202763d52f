/*
 * Page code whose save button gives sig a file path and passes that same path to the view model's
 * GopageUp command, while the refresh button flips sig's ClearPath flag.
 */
using CyviRo.ViewModels.Modal;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Xamarin.Forms.MenuItem;

namespace CyviRo.Views.Model
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CanvesButPheView : ContentPage
    {
        public CanvesButPheView()
        {
            InitializeComponent();


        }

        void Button_Clicked(object sender, System.EventArgs e)
        {
            // The cast throws if BindingContext is another type; a null BindingContext fails later
            // at Execute.
            CanvesButPheViewModel vm = (CanvesButPheViewModel)BindingContext;
            string path = App._common.GetPathFile($"image.png");
            sig.SavedImagePath = path;
            vm.GopageUp.Execute(path);
        }

        void refresh_Clicked(object sender, System.EventArgs e)
        {
            // Inverting rather than setting true means every click changes the value.
            sig.ClearPath = !sig.ClearPath;
        }
    }


}
