// Stand-in for SkiaSharp.Views.Forms.SKTouchEventArgs: one touch on a canvas view, its stage and
// where it is (in the canvas' pixels).
using System;

namespace SkiaSharp.Views.Forms
{
    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(long id, SKTouchAction type, SKPoint location, bool inContact)
        {
            Id = id;
            ActionType = type;
            Location = location;
            InContact = inContact;
        }

        public long Id { get; }

        public SKTouchAction ActionType { get; }

        public SKPoint Location { get; }

        public bool InContact { get; }
    }
}
