/*
 * Six Show overloads take the same parameters as the matching MessageBox.Show overloads, each
 * returning the DialogResult, so callers depend on this interface instead of the static class.
 */
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.Forms
{
	public interface IMessageBoxWrapper
	{
		DialogResult Show(string text);

		DialogResult Show(string text, string caption);

		DialogResult Show(IWin32Window owner, string text);

		DialogResult Show(IWin32Window owner, string text, string caption);

		DialogResult Show(string text, string caption, MessageBoxButtons buttons);

		DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton);
	}
}
