using System;
using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Date-range calendar: the first and the last day of the range are picked on it. A picked day
    /// goes to SelectedDate (first) or SelectedDateOld (last) at once; GetSelectedDateHandler hands
    /// on both again.
    /// </summary>
    public class CustomCalendarView : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate),
            typeof(DateTime?), typeof(CustomCalendarView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CustomCalendarView)b).Show(((CustomCalendarView)b).first, (DateTime?)n));

        public static readonly BindableProperty SelectedDateOldProperty = BindableProperty.Create(nameof(SelectedDateOld),
            typeof(DateTime?), typeof(CustomCalendarView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CustomCalendarView)b).Show(((CustomCalendarView)b).last, (DateTime?)n));

        readonly DatePicker first = new DatePicker();
        readonly DatePicker last = new DatePicker();
        bool showing;

        public CustomCalendarView()
        {
            first.DateSelected += (s, e) => { if (!showing) SelectedDate = e.NewDate; };
            last.DateSelected += (s, e) => { if (!showing) SelectedDateOld = e.NewDate; };
            Content = new StackLayout { Children = { first, last } };
        }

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

        public void GetSelectedDateHandler(object sender, EventArgs e)
        {
            SelectedDate = first.Date;
            SelectedDateOld = last.Date;
        }

        /// <summary>
        /// Shows a range set from outside; an unset day (null, DateTime.MinValue) leaves the picker as it is.
        /// </summary>
        void Show(DatePicker picker, DateTime? date)
        {
            if (date < picker.MinimumDate || date > picker.MaximumDate || date == null)
                return;
            showing = true;
            picker.Date = date.Value;
            showing = false;
        }
    }
}
