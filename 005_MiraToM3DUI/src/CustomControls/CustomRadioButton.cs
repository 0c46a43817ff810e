using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// M3D画面用のラジオボタン（RadioButton）
	/// </summary>
	public class CustomRadioButton : RadioButton
	{
	}
}
