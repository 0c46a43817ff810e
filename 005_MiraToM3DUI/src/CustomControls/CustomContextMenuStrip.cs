/*
 * Adds no behaviour; the container constructor lets the designer register the menu so that
 * container disposes it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// M3D画面用のコンテキストメニュー
	/// </summary>
	public class CustomContextMenuStrip : ContextMenuStrip
	{
		public CustomContextMenuStrip() : base()
		{
		}

		public CustomContextMenuStrip(IContainer container) : base(container)
		{
		}
	}
}
