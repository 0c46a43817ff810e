/*
 * A main measure controller that positions, updates and hides a profile line and sets up the chart
 * view.
 */
using System.Drawing;

namespace MiraTo.M3DApp
{
	public interface IProfileController : IMainMeasureController
	{
		void SetProfileLinePosition(Point pt1, Point pt2, bool fixedDirection);
		void UpdateProfileLine();
		void HideProfileLine();
		void InitializeChartView();
	}
}
