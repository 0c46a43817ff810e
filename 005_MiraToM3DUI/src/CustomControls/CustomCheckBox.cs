using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// M3D画面用のチェックボックス（CheckBox）
	/// </summary>
	public class CustomCheckBox : CheckBox
	{
	}
}
