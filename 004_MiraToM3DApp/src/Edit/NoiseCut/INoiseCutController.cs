/*
 * An edit controller with an Initialize overload for the noise cut form and a setter for its
 * setting.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
	public interface INoiseCutController : IEditController
	{
		bool Initialize(INoiseCutForm form, DataEditController dataEditController);

		void SetSetting(NoiseCutSetting setting);
	}
}
