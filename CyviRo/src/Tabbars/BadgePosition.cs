/*
 * Nine badge placements: the four corners, the center, and the midpoint of each edge.
 */
using Xamarin.Forms;

namespace CyviRo.Tabbars
{
    public enum BadgePosition
    {
        PositionTopRight,
        PositionTopLeft,
        PositionBottomRight,
        PositionBottomLeft,
        PositionCenter,
        PositionTopCenter,
        PositionBottomCenter,
        PositionLeftCenter,
        PositionRightCenter,
    }
}
