using System;
using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Date-range calendar: the first and the last day of the range are picked on it, and
    /// GetSelectedDateHandler hands the range on, the earlier day to SelectedDate and the later to
    /// SelectedDateOld.
    /// </summary>
    public class CustomCalendarView : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate),
            typeof(DateTime?), typeof(CustomCalendarView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => Show(((CustomCalendarView)b).first, (DateTime?)n));

        public static readonly BindableProperty SelectedDateOldProperty = BindableProperty.Create(nameof(SelectedDateOld),
            typeof(DateTime?), typeof(CustomCalendarView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => Show(((CustomCalendarView)b).last, (DateTime?)n));

        readonly DatePicker first = new DatePicker();
        readonly DatePicker last = new DatePicker();

        public CustomCalendarView()
        {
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
            SelectedDate = first.Date <= last.Date ? first.Date : last.Date;
            SelectedDateOld = first.Date <= last.Date ? last.Date : first.Date;
        }

        static void Show(DatePicker picker, DateTime? date)
        {
            if (date >= picker.MinimumDate && date <= picker.MaximumDate)
                picker.Date = date.Value;
        }
    }
}
