/*
 * An edit controller with an Initialize overload for the typed level correction form, and a setter
 * that takes both a level correction setting and a result label setting.
 */
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
	public interface ILevelCorrectionController : IEditController
	{
		bool Initialize(ILevelCorrectionForm form, DataEditController dataEditController);
		void SetSetting(LevelCorrectionSetting setting, MeasurementResultLabelSetting labelSetting);
	}
}
