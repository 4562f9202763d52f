/*
 * A three-segment tab selector that shows three buttons whose labels come from bindable string
 * properties, with the active segment identified by the string "1", "2" or "3". Clicking a button
 * that is not already active repaints all three buttons and then executes TappedCommand with that
 * segment's string. The chosen button gets white text on the app's "ColorPrimary" resource, and
 * the others get ColorPrimary text on a transparent background. TapActive is a one-way input whose
 * change callback only paints the newly active button. The click handlers never write TapActive,
 * so it changes only when the binding source sets it.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Extensions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedView : ContentView
    {
        public TabbedView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Two-way string with a null default. Its change callback copies any non-null value into
        /// the first button's text, so assigning null leaves the previous label in place.
        /// </summary>
        public static BindableProperty TextTap1Property =
    BindableProperty.Create(propertyName: nameof(TextTap1), returnType: typeof(string), declaringType: typeof(TabbedView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: TextTap1PropertyChange);
        public string TextTap1
        {
            get
            {
                return (string)GetValue(TextTap1Property);
            }
            set
            {
                SetValue(TextTap1Property, value);
            }
        }
        public static BindableProperty TextTap2Property =
    BindableProperty.Create(propertyName: nameof(TextTap2), returnType: typeof(string), declaringType: typeof(TabbedView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: TextTap2PropertyChange);
        public string TextTap2
        {
            get
            {
                return (string)GetValue(TextTap2Property);
            }
            set
            {
                SetValue(TextTap2Property, value);
            }
        }
        public static BindableProperty TextTap3Property =
BindableProperty.Create(propertyName: nameof(TextTap3), returnType: typeof(string), declaringType: typeof(TabbedView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: TextTap3PropertyChange);
        public string TextTap3
        {
            get
            {
                return (string)GetValue(TextTap3Property);
            }
            set
            {
                SetValue(TextTap3Property, value);
            }
        }
        /// <summary>
        /// Defaults to "", so no button is highlighted until a value arrives. Being one-way, clicks
        /// never write back to it.
        /// </summary>
        public static readonly BindableProperty TapActiveProperty =
    BindableProperty.Create(
        propertyName: nameof(TapActive),
        returnType: typeof(string),
        declaringType: typeof(TabbedView),
        defaultValue: "", defaultBindingMode: BindingMode.OneWay,
        propertyChanged: TapActivePropertyChanged);
        /// <summary>
        /// Only paints the new active button and never resets the other two. The previous highlight
        /// therefore stays unless a click handler has already repainted the buttons. A value other
        /// than "1" or "2", such as "0" or "x", falls through to the else branch and highlights the
        /// third button.
        /// </summary>
        private static void TapActivePropertyChanged(
        BindableObject bindable,
        object oldValue,
        object newValue)
        {
            var perv = (TabbedView)bindable;
            if (perv != null)
                if (newValue != null)
                {
                    if (newValue.ToString() == "1")
                    {
                        perv.TextTap1_Btn.TextColor = Color.White;
                        // The cast throws if the application resources lack a "ColorPrimary" entry
                        // or hold a non-Color value there. The same applies to every lookup below.
                        perv.TextTap1_Btn.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    }
                    else if (newValue.ToString() == "2")
                    {
                        perv.TextTap2_Btn.TextColor = Color.White;
                        perv.TextTap2_Btn.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    }
                    else
                    {
                        perv.TextTap3_Btn.TextColor = Color.White;
                        perv.TextTap3_Btn.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    }
                }
        }

        public string TapActive
        {
            get
            {
                return (string)GetValue(TapActiveProperty);
            }
            set
            {
                SetValue(TapActiveProperty, value);
            }
        }

        /// <summary>
        /// Receives "1", "2" or "3" from the click handlers. While it is null, every click is
        /// ignored, including the restyling.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty =
    BindableProperty.Create(
        propertyName: nameof(TappedCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(TabbedView),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: null);

        public ICommand TappedCommand
        {
            get
            {
                return (ICommand)GetValue(TappedCommandProperty);
            }
            set
            {
                SetValue(TappedCommandProperty, value);
            }
        }
        /// <summary>
        /// Same pattern for all three labels: the cast uses the bindable that owns the property,
        /// and a null new value is skipped.
        /// </summary>
        private static void TextTap1PropertyChange(BindableObject bindable, object
        oldValue, object newValue)
        {
            var perv = (TabbedView)bindable;
            if (perv != null)
                if (newValue != null)
                {
                    perv.TextTap1_Btn.Text = newValue.ToString();
                }
        }
        private static void TextTap2PropertyChange(BindableObject bindable, object
        oldValue, object newValue)
        {
            var perv = (TabbedView)bindable;
            if (perv != null)
                if (newValue != null)
                {
                    perv.TextTap2_Btn.Text = newValue.ToString();
                }
        }
        private static void TextTap3PropertyChange(BindableObject bindable, object
        oldValue, object newValue)
        {
            var perv = (TabbedView)bindable;
            if (perv != null)
                if (newValue != null)
                {
                    perv.TextTap3_Btn.Text = newValue.ToString();
                    // Unlike the other two labels, setting the third one also makes its button
                    // visible. A three-tab layout therefore depends on TextTap3 receiving a
                    // non-null value.
                    perv.TextTap3_Btn.IsVisible = true;
                }

        }
        /// <summary>
        /// The guard compares against TapActive, which only the binding source updates. With
        /// TapActive left at "", for example, clicking the first button twice calls Execute("1")
        /// twice.
        /// </summary>
        private void TextTap1_Btn_Clicked(object sender, System.EventArgs e)
        {
            if (TappedCommand != null)
                if (TapActive != "1")
                {
                    TextTap1_Btn.TextColor = Color.White;
                    TextTap1_Btn.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];

                    TextTap2_Btn.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    TextTap2_Btn.BackgroundColor = Color.Transparent;

                    TextTap3_Btn.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    TextTap3_Btn.BackgroundColor = Color.Transparent;
                    // Runs after the repaint, so the command sees the buttons already styled for
                    // segment 1. If it then sets TapActive to "1", the change callback reapplies
                    // the same colors.
                    TappedCommand.Execute("1");
                }
        }


        /// <summary>
        /// Mirrors the first handler for segment 2: it highlights the second button, clears the
        /// first and third, then executes with "2".
        /// </summary>
        private void TextTap2_Btn_Clicked(object sender, System.EventArgs e)
        {
            if (TappedCommand != null)
                if (TapActive != "2")
                {
                    TextTap2_Btn.TextColor = Color.White;
                    TextTap2_Btn.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];

                    TextTap1_Btn.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    TextTap1_Btn.BackgroundColor = Color.Transparent;

                    TextTap3_Btn.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    TextTap3_Btn.BackgroundColor = Color.Transparent;
                    TappedCommand.Execute("2");
                }
        }

        /// <summary>
        /// Mirrors the first handler for segment 3. The third button can be clicked only if it was
        /// made visible, which TextTap3's callback does.
        /// </summary>
        private void TextTap3_Btn_Clicked(object sender, System.EventArgs e)
        {
            if (TappedCommand != null)
                if (TapActive != "3")
                {
                    TextTap3_Btn.TextColor = Color.White;
                    TextTap3_Btn.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];

                    TextTap1_Btn.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    TextTap1_Btn.BackgroundColor = Color.Transparent;

                    TextTap2_Btn.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
                    TextTap2_Btn.BackgroundColor = Color.Transparent;

                    // Sends "3", the same value whose TapActive change callback also highlights
                    // the third button.
                    TappedCommand.Execute("3");
                }
        }
    }
}
