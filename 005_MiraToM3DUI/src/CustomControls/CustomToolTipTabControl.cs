/*
 * Shows each tab header's ToolTipText in its own CustomToolTip: mouse moves find the tab under the
 * pointer, the tip changes only when that tab changes, and leaving the control clears it.
 */
using System;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// タブ見出しのToolTipTextをCustomToolTipで表示するタブコントロール
	/// </summary>
	public class CustomToolTipTabControl : TabControl
	{
		private readonly CustomToolTip toolTip = new CustomToolTip();

		/// <summary>
		/// ツールチップを表示中のタブ（なければ-1）
		/// </summary>
		private int toolTipIndex = -1;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int index = -1;
			for (int i = 0; i < this.TabCount; i++)
			{
				if (this.GetTabRect(i).Contains(e.Location))
				{
					index = i;
					break;
				}
			}
			// Skipping an unchanged tab keeps the tip from being reset on every mouse move.
			if (index == toolTipIndex)
				return;
			toolTipIndex = index;
			toolTip.SetToolTip(this, index < 0 ? null : this.TabPages[index].ToolTipText);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			toolTipIndex = -1;
			toolTip.SetToolTip(this, null);
		}

		protected override void Dispose(bool disposing)
		{
			// The tool tip is created by this control, so it is disposed with it.
			if (disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
