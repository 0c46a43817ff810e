/*
 * Wraps the static MessageBox behind IMessageBoxWrapper so that callers depend on the interface;
 * each overload passes its arguments through unchanged and returns the button the user chose.
 */
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.Forms
{
	internal class MessageBoxWrapper : IMessageBoxWrapper
	{
		public DialogResult Show(string text)
		{
			return MessageBox.Show(text);
		}

		public DialogResult Show(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}

		public DialogResult Show(IWin32Window owner, string text)
		{
			return MessageBox.Show(owner, text);
		}

		public DialogResult Show(IWin32Window owner, string text, string caption)
		{
			return MessageBox.Show(owner, text, caption);
		}

		public DialogResult Show(string text, string caption, MessageBoxButtons buttons)
		{
			return MessageBox.Show(text, caption, buttons);
		}

		public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
		{
			// No icon is supplied here, so MessageBoxIcon.None fills that slot in the MessageBox
			// overload that takes a default button.
			return MessageBox.Show(text, caption, buttons, MessageBoxIcon.None, defaultButton);
		}
	}
}
