using System;
using Xamarin.Forms.Xaml;
using CyviRo.CustomRenderers;
using Syncfusion.SfCalendar.XForms;
using CyviRo.Converters;
using CyviRo.Extensions;
using Xamarin.Forms;
using CyviRo.ViewModels;

namespace CyviRo.Views.Modal{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarMutiDateView: Xamarin.Forms.ContentPage{
        public CalendarMutiDateView(){
            InitializeComponent();
            var test=BindingContext;
            
        }
        private void Button_Clicked(object sender, EventArgs e){
            // Runs on Pressed, before the Button's bound GoSelectedRange command (Xamarin.Forms
            // executes Command before raising Clicked), so the calendar's handler acts first.
            calendar.GetSelectedDateHandler(this,new EventArgs());
        }


    }
}
