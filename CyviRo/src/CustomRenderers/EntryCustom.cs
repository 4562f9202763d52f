/*
 * Adds two bindable properties that the platform renderer reads to draw or hide the entry's bottom
 * line and to choose its colour.
 */
using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Entry whose bottom line the platform renderer can hide or colour.
    /// </summary>
    public class EntryCustom : Entry
    {
        /// <summary>
        /// Defaults to true, so the line shows unless a page turns it off.
        /// </summary>
        public static readonly BindableProperty IsLineBottomProperty =
            BindableProperty.Create(nameof(IsLineBottom), typeof(bool), typeof(EntryCustom), true);

        /// <summary>
        /// Color.Default leaves the line colour to the renderer's own choice.
        /// </summary>
        public static readonly BindableProperty LineColorProperty =
            BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(EntryCustom), Color.Default);

        public bool IsLineBottom
        {
            get { return (bool)GetValue(IsLineBottomProperty); }
            set { SetValue(IsLineBottomProperty, value); }
        }

        public Color LineColor
        {
            get { return (Color)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }
    }
}
