/*
 * Gives an area result only as its ROI and a clipping rectangle, both read-only.
 */
using System.Drawing;
using MiraTo.D2Model.Roi;
namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	internal interface IAreaResult
    {
		IRoi Roi { get; }
		Rectangle ClippingArea { get; }

    }
}
