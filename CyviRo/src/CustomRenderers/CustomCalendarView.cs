using System;
using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Range calendar: the first and the last day of a range. Each pick is handed on at once, and
    /// again by GetSelectedDateHandler: SelectedDate gets the first day, SelectedDateOld the last.
    /// </summary>
    public class CustomCalendarView : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(CustomCalendarView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectedDateOldProperty =
            BindableProperty.Create(nameof(SelectedDateOld), typeof(DateTime?), typeof(CustomCalendarView), null, BindingMode.TwoWay);

        private readonly DatePicker start = new DatePicker { Format = "dd/MM/yyyy" };
        private readonly DatePicker end = new DatePicker { Format = "dd/MM/yyyy" };

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public DateTime? SelectedDateOld
        {
            get { return (DateTime?)GetValue(SelectedDateOldProperty); }
            set { SetValue(SelectedDateOldProperty, value); }
        }

        public CustomCalendarView()
        {
            start.DateSelected += GetSelectedDateHandler;
            end.DateSelected += GetSelectedDateHandler;
            Content = new StackLayout { Children = { start, end } };
        }

        public void GetSelectedDateHandler(object sender, EventArgs e)
        {
            SelectedDate = start.Date;
            SelectedDateOld = end.Date;
        }
    }
}
