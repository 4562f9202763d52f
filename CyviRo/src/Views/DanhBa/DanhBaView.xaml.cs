/*
 * Contacts page code-behind: a static handler, raised with a letter group, scrolls the list to
 * that group's first contact, and tapping a cell's grid re-measures the cell.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyviRo.Models.Setting;
using CyviRo.Models.Member;

namespace CyviRo.Views.DanhBa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhBaView : ContentPage
    {
        public static EventHandler GorollDanhBa;
        uint animationSpeed = 500;
        public DanhBaView()
        {
            InitializeComponent();
            // Assigned, not added: only the newest contacts page is kept and scrolled.
            GorollDanhBa = (obj, e) =>
            {
                // Scrolling touches the list view, so it is queued on the UI thread whichever
                // thread raised the handler.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The sender must be a group of contacts, or the cast throws.
                    var chacracter = (Grouping<string, DanhBaObject>)obj;
                    listviewdanhba.ScrollTo(chacracter.FirstOrDefault(), (Grouping<string, DanhBaObject>)obj, ScrollToPosition.Start, true);

                });
            };
        }
        /// <summary>
        /// Assumes the tapped grid sits two levels below its ViewCell; ForceUpdateSize re-measures
        /// the row so a changed height shows.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            (((sender as Grid).Parent.Parent as ViewCell)).ForceUpdateSize();
        }
    }
}
