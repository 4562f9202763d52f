/*
 * Wraps an entry and a label so that the label shows the placeholder text only while the field
 * holds text. LbText is kept in step with the entry in both directions: typing writes LbText, and
 * setting LbText writes the entry. Setting LbPlaceholder puts the text on both the hidden label
 * and the entry's own placeholder. A text-changed handler fades and moves the label in or out,
 * depending on whether the entry is empty.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Extensions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryHidenPlaceholderView : Grid
    {
        /// <summary>
        /// Duration in milliseconds of each fade and each translate. The two steps run one after
        /// the other, so showing or hiding the label takes about 1000 ms.
        /// </summary>
        uint timeHidden = 500;
        public static BindableProperty LbTextProperty = BindableProperty.Create("LbText", typeof(string), typeof(EntryHidenPlaceholderView), string.Empty, BindingMode.TwoWay, propertyChanged: LbTextPropertyChanged);

        public EntryHidenPlaceholderView ()
		{
			InitializeComponent ();
            entry_Text.TextChanged += Entry_Text_TextChanged;
		}

        private void Entry_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Pushes typed text into LbText so that two-way bindings see it.
            this.LbText = entry_Text.Text;
        }

        public string LbText
        {
            get { return (string)GetValue(LbTextProperty); }
            set { SetValue(LbTextProperty, value); }
        }
        private static void LbTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            
            EntryHidenPlaceholderView obj = (EntryHidenPlaceholderView)bindable;
            // A null value is ignored, so the entry keeps its previous text.
            if(obj!=null && newValue != null)
            {
                obj.entry_Text.Text = (string)newValue;
            }
        }
        public static BindableProperty LbPlaceholderProperty = BindableProperty.Create("LbPlaceholder", typeof(string), typeof(EntryHidenPlaceholderView), "", BindingMode.TwoWay, propertyChanged: LbPlaceholderPropertyChanged);
        public string LbPlaceholder
        {
            get { return (string)GetValue(LbPlaceholderProperty); }
            set { SetValue(LbPlaceholderProperty, value); }
        }
        private static void LbPlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            EntryHidenPlaceholderView obj = (EntryHidenPlaceholderView)bindable;
            if (obj != null && newValue != null)
            {
                obj.lb_Placeholder.Text = (string)newValue;
                // The label starts hidden and transparent, and the entry's own placeholder shows
                // while the entry is empty.
                obj.lb_Placeholder.Opacity = 0;
                obj.lb_Placeholder.IsVisible = false;
                obj.entry_Text.Placeholder = (string)newValue;
            }
        }
        private async void entry_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // One character or more shows the label; an empty entry hides it.
            if (entry_Text.Text.Length >= 1)
            {
                lb_Placeholder.IsVisible = true;
                await lb_Placeholder.FadeTo(1, timeHidden);                
                await lb_Placeholder.TranslateTo(0, 0, timeHidden, Easing.SinIn);
            }
            else
            {
                await lb_Placeholder.FadeTo(0, timeHidden);
                await lb_Placeholder.TranslateTo(1, 1, timeHidden, Easing.SinIn);         
                // The label is hidden only after both animations have finished.
                lb_Placeholder.IsVisible = false;
            }
        }
    }
}
