using System;
using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// A floating button the user can drag; the platform renderer moves it and raises Dragging
    /// while it moves and DragEnd when it is let go.
    /// </summary>
    public class DraggableViewCustom : ContentView
    {
        public static readonly BindableProperty DragModeProperty =
            BindableProperty.Create(nameof(DragMode), typeof(DragMode), typeof(DraggableViewCustom), DragMode.LongPress);

        public static readonly BindableProperty DragDirectionProperty =
            BindableProperty.Create(nameof(DragDirection), typeof(DragDirectionType), typeof(DraggableViewCustom), DragDirectionType.All);

        public static readonly BindableProperty RemoveSizeButtonProperty =
            BindableProperty.Create(nameof(RemoveSizeButton), typeof(double), typeof(DraggableViewCustom), 0.0);

        public event EventHandler Dragging;
        public event EventHandler DragEnd;

        public DragMode DragMode
        {
            get { return (DragMode)GetValue(DragModeProperty); }
            set { SetValue(DragModeProperty, value); }
        }

        public DragDirectionType DragDirection
        {
            get { return (DragDirectionType)GetValue(DragDirectionProperty); }
            set { SetValue(DragDirectionProperty, value); }
        }

        public double RemoveSizeButton
        {
            get { return (double)GetValue(RemoveSizeButtonProperty); }
            set { SetValue(RemoveSizeButtonProperty, value); }
        }

        /// <summary>Called by the renderer while the view moves and when it is dropped.</summary>
        public void SendDragging() => Dragging?.Invoke(this, EventArgs.Empty);

        public void SendDragEnd() => DragEnd?.Invoke(this, EventArgs.Empty);
    }
}
