using System;
using Xamarin.Forms;

namespace CyviRo.Extensions
{
    /// <summary>
    /// Holds one view that two fingers zoom (from 1x) around the pinch point.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        double currentScale = 1;
        double startScale = 1;

        public PinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;
            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
                Content.AnchorX = e.ScaleOrigin.X;
                Content.AnchorY = e.ScaleOrigin.Y;
            }
            else if (e.Status == GestureStatus.Running)
            {
                currentScale = Math.Max(1, currentScale + (e.Scale - 1) * startScale);
                Content.Scale = currentScale;
            }
        }
    }
}
