using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// M3D画面用の画像ラジオボタン（RadioButton）
	/// </summary>
	public class CustomImageRadioButton : RadioButton
	{
	}
}
