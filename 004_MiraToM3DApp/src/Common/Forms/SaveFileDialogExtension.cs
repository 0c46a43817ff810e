/*
 * Wraps a SaveFileDialog so that the chosen file name gets the selected filter's extension before
 * any overwrite question is asked. ShowDialog turns off the dialog's own overwrite prompt,
 * attaches saveDialog_FileOk, shows the dialog, and then restores both settings. The handler
 * checks the name's extension against the save filter and then the open filter, rewrites the name,
 * and asks through M3DMessageBox whether to overwrite an existing file. Both filters are read as
 * description|pattern pairs.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.Forms
{
    /// <summary>
    /// 保存ダイアログ
    /// </summary>
    class SaveFileDialogExtension
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_saveDialog">保存ダイアログ</param>
        /// <param name="_openDialog">開くダイアログ</param>
        public SaveFileDialogExtension(SaveFileDialog _saveDialog, OpenFileDialog _openDialog)
        {
            saveDialog = _saveDialog;

            // The open dialog is only read for its Filter, to recognise extensions that the
            // program can open but not save.
            openDialog = _openDialog;
        }

        /// <summary>
        /// 保存ダイアログを表示
        /// </summary>
        /// <param name="_parent">親ウィンドウ</param>
        /// <returns>ダイアログ表示結果</returns>
        public DialogResult ShowDialog(IWin32Window _parent)
        {
            //
            //上書きメッセージの表示を無効にして、ファイル名のイベント取得で強制的に上書きメッセージを出す
            //
            bool bup = saveDialog.OverwritePrompt;

            // The built-in prompt is switched off so that the only overwrite question is the
            // handler's, which sees the name after its extension has been changed.
            saveDialog.OverwritePrompt = false;
            saveDialog.FileOk += new CancelEventHandler(saveDialog_FileOk);

            try
            {
                //
                //保存ダイアログ表示
                //
                return ShowFileDialogInvoker.ShowDialog(saveDialog, _parent);
            }
            finally
            {
                //
                //後始末
                //
                saveDialog.OverwritePrompt = bup;
                // Removing a new delegate for the same method and instance detaches the earlier
                // one, because delegates compare equal by target and method. Doing this in finally
                // stops repeated calls from stacking handlers, even if showing the dialog throws.
                saveDialog.FileOk -= new CancelEventHandler(saveDialog_FileOk);
            }
        }

        /// <summary>
        /// 保存ダイアログでファイル名が指定された後の処理
        /// </summary>
        /// <param name="sender">呼び出し元オブジェクト</param>
        /// <param name="e">オプション</param>
        private void saveDialog_FileOk(object sender, CancelEventArgs e)
        {
            //選択した拡張子がサポートされているものでＯＫ
            if (IsExtensionSupportedSave(saveDialog.FileName) == false)
            {
                //サポートされているものは単純に現在選択している拡張子に変更
                if (IsExtensionSupportedOpen(saveDialog.FileName))
                {
                    // For example, with "*.bmp" selected and a name "a.csv" whose extension only
                    // the open filter lists, the name becomes "a.bmp".
                    saveDialog.FileName = Path.ChangeExtension(saveDialog.FileName, GetSelectedExtension());
                }
                else //元ファイルの拡張子が統合形式などでサポートされないものの場合は付け足す。
                {
                    //拡張子が統合形式等の場合ファイル名に「．統合形式拡張子」が付いて選択いるものが入ってないので
                    //ファイル名末尾に「．」があれば削除した後に拡張子を連結する
                    string name = saveDialog.FileName.TrimEnd('.');
                    // For example, "a.xyz" with "*.bmp" selected becomes "a.xyz.bmp": an unknown
                    // extension is kept as part of the name rather than replaced.
                    name += GetSelectedExtension();
                    saveDialog.FileName = name;
                }
            }


            //
            //遷移先にファイルがあるか確認して、メッセージ表示
            //
            if (File.Exists(saveDialog.FileName))
            {
                DialogResult resultOk = M3DMessageBox.Show(string.Format(MessageResource.OverwritePromptFormat, saveDialog.FileName)
                                                          , MessageResource.SaveAs, MessageBoxButtons.YesNo);
                // Answering No sets Cancel, which keeps the save dialog open so that another name
                // can be chosen.
                if (resultOk == System.Windows.Forms.DialogResult.No)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// 現在選択している拡張子を取得
        /// </summary>
        /// <returns>拡張子</returns>
        private string GetSelectedExtension()
        {
            if (saveDialog.Filter != null)
            {
                string[] exts = saveDialog.Filter.Split('|');
                // Filter splits into description and pattern pairs, and FilterIndex counts from 1,
                // so the pattern of pair n sits at index 2n-1. For example, with
                // "Bitmap|*.bmp|CSV|*.csv" and FilterIndex 2, index 3 is "*.csv" and the result is
                // ".csv".
                int index = saveDialog.FilterIndex * 2 - 1;
                return Path.GetExtension(exts[index]);
            }

            return null;
        }

        /// <summary>
        /// 指定した拡張子が、保存ダイアログでサポートされたものか確認
        /// </summary>
        /// <param name="_fileName">ファイル名</param>
        /// <returns>true/false</returns>
        private bool IsExtensionSupportedSave(string _fileName)
        {
            string ext = Path.GetExtension(_fileName);
            string[] exts = saveDialog.Filter.Split('|');
            // Patterns sit at the odd indexes. The == comparison is case-sensitive, so ".BMP" does
            // not match "*.bmp".
            for (int i = 1; i < exts.Length; i += 2)
            {
                if (ext == Path.GetExtension(exts[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 指定した拡張子が、開くダイアログでサポートされたものか確認
        /// </summary>
        /// <param name="_fileName">ファイル名</param>
        /// <returns>true/false</returns>
        private bool IsExtensionSupportedOpen(string _fileName)
        {
            string ext = Path.GetExtension(_fileName);
            string[] exts = openDialog.Filter.Split('|');
            // This uses the same pair layout and case-sensitive match as the save check, but reads
            // the open dialog's filter.
            for (int i = 1; i < exts.Length; i += 2)
            {
                if (ext == Path.GetExtension(exts[i]))
                    return true;
            }

            return false;
        }

        private readonly SaveFileDialog saveDialog;//保存ダイアログ

        private readonly OpenFileDialog openDialog;//開くダイアログ
    }
}
