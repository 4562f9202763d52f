using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// A toolbar item that IsVisible takes off its page's toolbar and puts back.
    /// </summary>
    public class ToolbarItemEx : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(ToolbarItemEx), true, propertyChanged: (b, o, n) => ((ToolbarItemEx)b).Show());

        private Page page;

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            page = page ?? Parent as Page;
            Show();
        }

        /// <summary>
        /// Runs after the current change, as the page may be walking its toolbar (binding it) now.
        /// </summary>
        private void Show()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (page == null)
                    return;
                bool shown = page.ToolbarItems.Contains(this);
                if (IsVisible && !shown)
                    page.ToolbarItems.Add(this);
                else if (!IsVisible && shown)
                    page.ToolbarItems.Remove(this);
            });
        }
    }
}
