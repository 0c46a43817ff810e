/*
 * Two static overloads call FileDialog.ShowDialog, one with an owner window and one without, and
 * return its result unchanged.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 打开文件对话框帮助类
    /// </summary>
    public static class ShowFileDialogInvoker
    {
        public static DialogResult ShowDialog(FileDialog dlg, IWin32Window ower)
        {
            return dlg.ShowDialog(ower);
        }

        public static DialogResult ShowDialog(FileDialog dlg)
        {
            return dlg.ShowDialog();
        }
    }
}
