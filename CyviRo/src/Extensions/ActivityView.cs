/*
 * Ties both the view's visibility and its indicator's spinning to one bindable flag, so a page
 * binds only IsRunningActivity.
 */
using Xamarin.Forms;

namespace CyviRo.Extensions
{
    /// <summary>
    /// Spinner shown while a page loads: visible and running only while IsRunningActivity is true.
    /// </summary>
    public class ActivityView : ContentView
    {
        /// <summary>
        /// The change handler sets IsVisible, so while idle the view takes no room in the layout.
        /// </summary>
        public static readonly BindableProperty IsRunningActivityProperty =
            BindableProperty.Create(nameof(IsRunningActivity), typeof(bool), typeof(ActivityView), false,
                propertyChanged: (b, o, n) => ((ActivityView)b).IsVisible = (bool)n);

        public bool IsRunningActivity
        {
            get { return (bool)GetValue(IsRunningActivityProperty); }
            set { SetValue(IsRunningActivityProperty, value); }
        }

        public ActivityView()
        {
            // Hidden from the start, because the handler runs only when the value changes away
            // from its default of false.
            IsVisible = false;
            var indicator = new ActivityIndicator { Color = Color.FromHex("#224C98") };
            // The source is this view, not the BindingContext, so the spinner follows the property
            // whatever the page's context is.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsRunningActivity), source: this));
            Content = indicator;
        }
    }
}
