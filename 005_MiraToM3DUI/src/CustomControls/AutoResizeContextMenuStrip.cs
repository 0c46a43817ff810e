/*
 * Keeps a context menu's separators and width in step with which items are visible, redoing both
 * each time the strip's visibility changes. AutoSeparate hides any separator that has no visible
 * item since the previous separator. It then hides the last visible separator if no visible item
 * follows it. AutoResize then either leaves the strip auto-sized or fixes its width to that of a
 * throwaway strip holding the texts of the visible menu items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	public class AutoResizeContextMenuStrip : CustomContextMenuStrip
	{
		public AutoResizeContextMenuStrip(): base()
		{
		}

		public AutoResizeContextMenuStrip(IContainer container) : base(container)
		{
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			AutoSeparate();

			AutoResize();
		}

		private void AutoResize()
		{
			// hidden stays true only when every item is visible; in that case the strip just keeps
			// AutoSize and nothing is measured.
			bool hidden = true;

			foreach (ToolStripItem item in this.Items)
			{
				if (!item.Visible)
				{
					hidden = false;
					break;
				}
			}
			this.AutoSize = true;
			if (hidden)
			{
				return;
			}
			using (ContextMenuStrip ccms = new ContextMenuStrip())
			{
				ccms.Font = this.Font;
				ccms.AutoSize = true;
				foreach (ToolStripItem item in this.Items)
				{
					if (item.Visible && item is ToolStripMenuItem)
					{
						ToolStripMenuItem ccmsItem = new ToolStripMenuItem(item.Text);
						ccms.Items.Add(ccmsItem);
					}
				}
				ccms.Items.Add(new ToolStripMenuItem(""));
				this.AutoSize = false;
				this.Width = ccms.Width;
			}

		}

		private void AutoSeparate()
		{
			// prevHidden is true once a visible non-separator item has appeared since the last
			// separator; e.g. A, separator, separator, B shows the first separator and hides the
			// second.
			bool prevHidden = false;

			for (int i = 0; i < this.Items.Count; i++)
			{
				ToolStripItem item = this.Items[i];
				if (item is ToolStripSeparator)
				{
					if (!prevHidden)
					{
						item.Visible = false;
					}
					else
					{
						item.Visible = true;
					}
					prevHidden = false; /// セパレータのひとつ前の要素は処理済みなので待機
				}
				else if (item.Visible)
				{
					prevHidden = true; /// このあとにセパレータがきたら、そのセパレータは表示
				}
			}

			bool prevShown = false;
			// Walking backwards, only the last visible separator is examined: with A, separator,
			// hidden B, nothing visible follows it, so it is hidden.
			for (int i = this.Items.Count - 1; i >= 0; i--)
			{
				ToolStripItem item = this.Items[i];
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
	}
}
