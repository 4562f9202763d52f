/*
 * Builds a XAML-compiled view and relays its ClosedFile handler to subscribers of the
 * HideModalFile event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalTapTin : ContentView
    {
        public ModalTapTin()
        {
            InitializeComponent();
        }
        private void ClosedFile(object sender, EventArgs e)
        {
            // Passes the original sender and arguments through unchanged.
            HideModalFile(sender, e);
        }
        public event EventHandler HideModalFile;
    }
}
