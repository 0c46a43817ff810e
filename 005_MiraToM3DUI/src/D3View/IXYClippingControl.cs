/*
 * Declares an XY clipping control with its 2D viewer and a nullable position setter.
 */
using MiraTo.M3DUI.D2View;
using System.Drawing;

namespace MiraTo.M3DUI.D3View
{
    public interface IXYClippingControl
    {
        D2ViewerCtrl D2ViewerControl { get; }

        void SetPositionValue(Point? position);
    }
}
