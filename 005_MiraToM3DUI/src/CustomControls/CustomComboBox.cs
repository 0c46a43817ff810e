using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// M3D画面用のコンボボックス（ComboBox）
	/// </summary>
	public class CustomComboBox : ComboBox
	{
	}
}
