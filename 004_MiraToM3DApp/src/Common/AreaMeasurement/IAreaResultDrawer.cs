/*
 * Drawing settings and the drawing flag can only be written, while the selected result and the
 * full result array can be read back and replaced.
 */
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;


namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	internal interface IAreaResultDrawer
	{
		bool ResultsDrawingEnable { set; }
		AreaDrawingSetting SelectedDrawing { set; }
		AreaDrawingSetting ResultDrawing { set; }

		IAreaResult Selected { get; set; }
		IAreaResult[] Results { get; set; }
	}
}
