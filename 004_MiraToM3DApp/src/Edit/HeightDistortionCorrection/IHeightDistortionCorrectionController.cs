/*
 * An edit controller adds an Initialize overload that takes the typed correction form, next to the
 * inherited Form overload, and accepts a correction setting.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.HeightDistortionCorrection
{
	public interface IHeightDistortionCorrectionController : IEditController
	{
		bool Initialize(IHeightDistortionCorrectionForm form, DataEditController dataEditController);
		void SetSetting(HeightDistortionCorrectionSetting setting);
	}
}
