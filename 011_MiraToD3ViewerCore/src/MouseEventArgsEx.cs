/*
 * Mouse event arguments that also carry a Keys value passed in by the creator.
 */
using Dip;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
	public class MouseEventArgsEx : MouseEventArgs
	{
		public MouseEventArgsEx(MouseButtons button, Keys key, int clicks, int x, int y, int delta)
			: base(button, clicks, x, y, delta)
		{
			m_key = key;
		}

		public Keys Key { get { return m_key; } }

		Keys m_key;
	}
}
