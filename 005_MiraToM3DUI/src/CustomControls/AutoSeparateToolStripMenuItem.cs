/*
 * Recomputes separator visibility each time this item's dropdown opens. A forward pass hides
 * separators that have no visible item since the previous separator. A backward pass then hides
 * the last visible separator when nothing visible follows it.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
    internal class AutoSeparateToolStripMenuItem : ToolStripMenuItem
	{
		protected override void OnDropDownOpened(EventArgs e)
		{
			base.OnDropDownOpened(e);

			

			bool prevHidden = false;

			for (int i = 0; i < this.DropDownItems.Count; i++)
			{
				ToolStripItem item = this.DropDownItems[i];

				// An AutoToolStripSeparetor with linked items is shown exactly when one of those
				// items is visible, whatever its neighbours are; when shown it also resets
				// prevHidden, so a plain separator right after it stays hidden.
				if ((item as AutoToolStripSeparetor)?.ToolStripItems?.Length > 0)
				{
					var exist = ((AutoToolStripSeparetor)item).ToolStripItems.Any(t => t.Visible);
					item.Visible = exist;
					if (item.Visible)
					{
						prevHidden = false;
					}
				}
				else if (item is ToolStripSeparator)
				{
					item.Visible = prevHidden;
					prevHidden = false; /// セパレータのひとつ前の要素は処理済みなので待機
				}
				else if (item.Visible)
				{
					prevHidden = true; /// このあとにセパレータがきたら、そのセパレータは表示
				}
			}

			bool prevShown = false;
			for (int i = this.DropDownItems.Count - 1; i >= 0; i--)
			{
                ToolStripItem item = this.DropDownItems[i];
				/// 最後のセパレータは一つだけ次の処理
				if (item is ToolStripSeparator)
				{
					if (item.Visible)
					{
						if (prevShown)
						{
							break;
						}
						item.Visible = false;
						return;
					}
				}
				else if (item.Visible)
				{
					prevShown = true; /// それより前に表示があったら、最後のセパレータは消さない
				}
			}
		}


		public AutoSeparateToolStripMenuItem() : base()
		{
		}
	}
}
