using Xamarin.Forms;

namespace CyviRo.Tabbars
{
    /// <summary>
    /// A badge on a page's tab: its text (nothing shown when empty), its margin and its place on
    /// the tab icon; the platform's tab bar draws it.
    /// </summary>
    public static class TabBadge
    {
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.CreateAttached("BadgeText", typeof(string), typeof(TabBadge), default(string));

        public static readonly BindableProperty BadgeMarginProperty =
            BindableProperty.CreateAttached("BadgeMargin", typeof(Thickness), typeof(TabBadge), default(Thickness));

        public static readonly BindableProperty BadgePositionProperty =
            BindableProperty.CreateAttached("BadgePosition", typeof(BadgePosition), typeof(TabBadge), BadgePosition.PositionTopRight);

        public static string GetBadgeText(BindableObject view) => (string)view.GetValue(BadgeTextProperty);

        public static void SetBadgeText(BindableObject view, string value) => view.SetValue(BadgeTextProperty, value);

        public static Thickness GetBadgeMargin(BindableObject view) => (Thickness)view.GetValue(BadgeMarginProperty);

        public static void SetBadgeMargin(BindableObject view, Thickness value) => view.SetValue(BadgeMarginProperty, value);

        public static BadgePosition GetBadgePosition(BindableObject view) => (BadgePosition)view.GetValue(BadgePositionProperty);

        public static void SetBadgePosition(BindableObject view, BadgePosition value) => view.SetValue(BadgePositionProperty, value);
    }
}
