/*
 * Implements the message box interface by building an M3DMessageBoxForm on each call and showing
 * it modally, then returning the button the user chose. Because it implements IMessageBoxWrapper,
 * an instance can be passed to M3DMessageBox.Initialize so that every M3DMessageBox.Show call uses
 * this form.
 */
using System.Windows.Forms;
using MiraTo.M3DUI;


namespace MiraTo.M3DApp.Common.Forms
{
    public class M3DMessageBoxFormWrapper : IMessageBoxWrapper
    {
        #region IMessageBoxWrapper メンバ

        public DialogResult Show(string text)
        {
            M3DMessageBoxForm frm = new M3DMessageBoxForm(text);
            // A new form is built for each call, and ShowDialog blocks until the user closes it.
            return frm.ShowDialog();
        }

        public DialogResult Show(string text, string caption)
        {
            M3DMessageBoxForm frm = new M3DMessageBoxForm(text, caption);
            return frm.ShowDialog();
        }

        public DialogResult Show(IWin32Window owner, string text)
        {
            M3DMessageBoxForm frm = new M3DMessageBoxForm(text);
            // The owner overloads pass the owner on to ShowDialog. The overloads that take buttons
            // have no owner parameter, so they show the form without one.
            return frm.ShowDialog(owner);
        }

        public DialogResult Show(IWin32Window owner, string text, string caption)
        {
            M3DMessageBoxForm frm = new M3DMessageBoxForm(text, caption);
            return frm.ShowDialog(owner);
        }

        public DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            M3DMessageBoxForm frm = new M3DMessageBoxForm(text, caption, buttons);
            return frm.ShowDialog();
        }

        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            M3DMessageBoxForm frm = new M3DMessageBoxForm(text, caption, buttons, defaultButton);
            return frm.ShowDialog();
        }

        #endregion
    }
}
