using System.Drawing;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Profile;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 計測コントローラ: lets the extend profile tools move the profile line and measure profiles
	/// of the current document through its profile controller.
	/// </summary>
	public class MeasurementController
	{
		private readonly DocumentManager documentManager;

		public MeasurementController(DocumentManager _documentManager)
		{
			this.documentManager = _documentManager;
		}

		/// <summary>
		/// Moves the profile line of the current document to the two image points.
		/// </summary>
		public void SetProfileLinePosition(Point pt1, Point pt2)
		{
			this.documentManager.CurrentControllers.ProfileController.SetProfileLinePosition(pt1, pt2, false);
		}

		/// <summary>
		/// Measures the profile between the two image points of the current document without
		/// moving its profile line.
		/// </summary>
		public ProfileResult MeasureProfile(Point pt1, Point pt2, bool fixedDirection)
		{
			return ((ProfileController)this.documentManager.CurrentControllers.ProfileController).MeasureProfile(pt1, pt2, fixedDirection);
		}
	}
}
