/*
 * Turns the profile cursor collection into orthogonal slicers for the 3D view. Each Render clears
 * and rebuilds an XY slicer for every visible vertical cursor and an XZ cutter for every visible
 * horizontal cursor, so hidden cursors disappear. It then lets the base set draw them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Profile.D3 {
internal class D3ProfileLineSlicerSet : OrthgonalSlicerSet
{
	const int MinCursorLength = 200;
	const double CursorLengthRatio = 1.0/6.0;
	private IProfileLineCursorCollection cursors;
	public D3ProfileLineSlicerSet(IRenderer openGL, D3ViewerData data, IProfileLineCursorCollection _cursors) : base(openGL, data)
	{
		cursors = _cursors;

		// The slicer length is a sixth of the shorter image side, with a minimum of 200. For
		// example, 960x720 gives 120, which is raised to 200, while 3000x2400 gives 400.
		int cursorLength = (int)Math.Round(Math.Min(data.ModelData.ImageWidth, data.ModelData.ImageHeight) * CursorLengthRatio);
		cursorLength = Math.Max(cursorLength, MinCursorLength);
		OrthgonalLength = cursorLength;
	}

	public override void Render()
	{
		/* XY */
		OrthgonalSlicers.Clear();
		var xy = from c in cursors.VerticalCursors where c.Visible select new OrthgonalSlicerXY()
		{
			Color = c.Color,
			GuideColor = c.Color,
			Alpha = BaseSlicer.Alpha,
			DrawGuide = true,
			IntersectionRatio = c.PositionRatio,
		};
		OrthgonalSlicers.AddRange(xy);

		/* XZ */
		OrthgonalCutters.Clear();
		var xz = from c in cursors.HorizontalCursors where c.Visible select new OrthgonalCutter()
		{
			Color = c.Color,
			Alpha = BaseSlicer.Alpha,
			Z = (float)c.HeightOnD3,
		};

		OrthgonalCutters.AddRange(xz);

		base.Render();
	}
}

}
