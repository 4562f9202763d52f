using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Editor that the platform renderer draws without a frame and lets grow with its text.
    /// </summary>
    public class ExpandableEditorCustom : Editor
    {
        public static readonly BindableProperty IsLineBottomProperty =
            BindableProperty.Create(nameof(IsLineBottom), typeof(bool), typeof(ExpandableEditorCustom), true);

        /// <summary>
        /// Whether the renderer draws the line under the text.
        /// </summary>
        public bool IsLineBottom
        {
            get { return (bool)GetValue(IsLineBottomProperty); }
            set { SetValue(IsLineBottomProperty, value); }
        }
    }
}
