/*
 * Holds the 3D view state of a document: display method, Z ratio and range, view angles, zoom and
 * position, resolution, colors, lighting, XY clipping and color guide, written out through Write.
 */
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D3View;

namespace MiraTo.M3DApp.DocumentCondition
{
	public interface ID3ViewCondition
	{
		/// <summary>
		/// Nullable, so an unset value can be told apart from a chosen one; Resolution,
		/// BackgroundColor, AxisColor, SurfacePseudoColor and ColorGuideBounds are nullable as
		/// well.
		/// </summary>
		DisplayMethods? DisplayMethod { get; set; }

		bool ZRatioOption { get; set; }
		double ZRatio { get; set; }

		double ZRangeLow { get; set; }
		double ZRangeHi { get; set; }
		CalibrationUnit ZRangeUnit { get; set; }

		double AngleX { get; set; }
		double AngleY { get; set; }
		double AngleZ { get; set; }
		double Zoom { get; set; }

		int AngleZoomId { get; set; }

		bool FixedModelView { get; set; }
		double PositionX { get; set; }
		double PositionY { get; set; }

		ResolutionIndex? Resolution { get; set; }
		bool DisplayAxis { get; set; }
		Color? BackgroundColor { get; set; }
		Color? AxisColor { get; set; }

		PseudoColorIndex? SurfacePseudoColor { get; set; }
		double SurfaceRealColorMixRatio { get; set; }

		bool LightEnable { get; set; }
		double LightX { get; set; }
		double LightY { get; set; }
		double LightZ { get; set; }

		/// <summary>
		/// Clipping edges are ints, unlike the double angles, positions and light coordinates.
		/// </summary>
		bool XYClipping { get; set; }
		int XYClippingLeft { get; set; }
		int XYClippingRight { get; set; }
		int XYClippingTop { get; set; }
		int XYClippingBottom { get; set; }

		Rectangle? ColorGuideBounds { get; set; }
		Size ColorGuideViewingSize { get; set; }

		void Write(SettingsWrapper settings);
	}
}
