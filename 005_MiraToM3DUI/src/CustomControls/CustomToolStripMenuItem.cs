using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// M3D画面用のメニュー項目（ToolStripMenuItem）
	/// </summary>
	public class CustomToolStripMenuItem : ToolStripMenuItem
	{
	}
}
