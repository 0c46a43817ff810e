/*
 * An edit controller with an Initialize overload for the smoothing form and a setter for the
 * smoothing setting.
 */
using MiraTo.M3DUI.Edit;


namespace MiraTo.M3DApp.Edit.Smoothing
{
	public interface ISmootingController : IEditController
	{
		bool Initialize(ISmoothingForm form, DataEditController dataEditController);

		void SetSetting(SmoothingSetting setting);
	}
}
