/*
 * A Xamarin.Forms view that shows a date as text next to an image, with three bindable properties
 * for the date, the text colour and the image file. Each property's change callback writes the new
 * value into a child element built from the XAML: the label lb_ngay or the image SourceImage. The
 * callbacks run when a value is set, not for the default values.
 */
using System;
using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Extensions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataPickerView : ContentView
    {
        /// <summary>
        /// Registered as two-way by default, so a binding on textColor also flows changes back to
        /// its source.
        /// </summary>
        public static BindableProperty textColorProperty = BindableProperty.Create(propertyName: "textColor",
           returnType: typeof(Color),
           declaringType: typeof(DataPickerView),
           defaultValue: Color.Black,
           defaultBindingMode: BindingMode.TwoWay,
           propertyChanged: textColorPropertyChanged);

        public Color textColor
        {
            get { return (Color)GetValue(textColorProperty); }
            set { SetValue(textColorProperty, value); }
        }
        private static void textColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DataPickerView)bindable;
            if (view != null && newValue != null)
            {
                // The colour is turned into a hex string and parsed back before it is applied to
                // the label.
                var _colorText = ((Color)newValue).ToHex();
                view.lb_ngay.TextColor = Color.FromHex(_colorText);
            }
        }

        /// <summary>
        /// DateTime.Now is read once, when the static field is initialised, so every instance
        /// shares that same default moment.
        /// </summary>
        public static BindableProperty DatetimeProperty = BindableProperty.Create(propertyName: "Datetime",
           returnType: typeof(DateTime),
           declaringType: typeof(DataPickerView),
           defaultValue: DateTime.Now,
           defaultBindingMode: BindingMode.TwoWay,
           propertyChanged: DatetimePropertyChanged);

        public DateTime Datetime
        {
            get { return (DateTime)GetValue(DatetimeProperty); }
            set { SetValue(DatetimeProperty, value); }
        }
        private static void DatetimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DataPickerView)bindable;
            if (view != null && newValue != null)
            {
                var _date =(DateTime) newValue;
                // Day and month are zero-padded and the year has four digits, so day 5 of month 3
                // shows as "05/03/" followed by the year.
                view.lb_ngay.Text = _date.ToString("dd/MM/yyyy");
            }
        }

        public static BindableProperty sourceImageProperty = BindableProperty.Create(propertyName: "sourceImage",
           returnType: typeof(string),
           declaringType: typeof(DataPickerView),
           defaultValue: "ic_calender.png",
           defaultBindingMode: BindingMode.TwoWay,
           propertyChanged: sourceImagePropertyChanged);

        public string sourceImage
        {
            get { return (string)GetValue(sourceImageProperty); }
            set { SetValue(sourceImageProperty, value); }
        }
        private static void sourceImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DataPickerView)bindable;
            if (view != null && newValue != null)
            {
                // The string converts implicitly to an ImageSource, and a plain name such as the
                // default resolves as a file source.
                view.SourceImage.Source = (ImageSource)newValue.ToString();
            }
        }

        public DataPickerView()
        {
            // Creates lb_ngay and SourceImage, which every property callback writes to.
            InitializeComponent();
        }
    }
}
