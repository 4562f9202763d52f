/*
 * Builds an entry and a button in code and binds both back to this view's own properties. A page
 * sets only PlaceholderText, Text and TappedTimKiem, and the search runs from either the
 * keyboard's search key or the button.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CyviRo.Extensions
{
    /// <summary>
    /// Search box: an entry and a search button; both run TappedTimKiem with the entered text.
    /// </summary>
    public class TimKiem_InputView : ContentView
    {
        /// <summary>
        /// Defaults to "Tìm kiếm" when a page sets no placeholder.
        /// </summary>
        public static readonly BindableProperty PlaceholderTextProperty =
            BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(TimKiem_InputView), "Tìm kiếm");

        /// <summary>
        /// Two-way by default, so text typed in the entry reaches the page's bound property.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TimKiem_InputView), null, BindingMode.TwoWay);

        /// <summary>
        /// Null until bound; both handlers call it with ?., so a search with no command does
        /// nothing.
        /// </summary>
        public static readonly BindableProperty TappedTimKiemProperty =
            BindableProperty.Create(nameof(TappedTimKiem), typeof(ICommand), typeof(TimKiem_InputView));

        public string PlaceholderText
        {
            get { return (string)GetValue(PlaceholderTextProperty); }
            set { SetValue(PlaceholderTextProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ICommand TappedTimKiem
        {
            get { return (ICommand)GetValue(TappedTimKiemProperty); }
            set { SetValue(TappedTimKiemProperty, value); }
        }

        public TimKiem_InputView()
        {
            var entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, ReturnType = ReturnType.Search };
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(PlaceholderText), source: this));
            // A two-way binding with this view as source links the entry and Text both ways, so
            // the page can also fill or clear the box.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            var button = new Button { Text = "Tìm" };
            // Completed fires on the keyboard's search key. The command gets the entry's current
            // text, which may be null or empty.
            entry.Completed += (s, e) => TappedTimKiem?.Execute(entry.Text);
            button.Clicked += (s, e) => TappedTimKiem?.Execute(entry.Text);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, button } };
        }
    }
}
