using System.Windows.Forms;


namespace MiraTo.M3DApp.Common.Forms
{
    /// <summary>
    /// アプリケーション内で使用するメッセージボックス
    /// </summary>
    public static class M3DMessageBox
    {
        /// <summary>
        /// メッセージボックスクラス
        /// </summary>
        private static IMessageBoxWrapper messagebox = new MessageBoxWrapper();

        /// <summary>
        /// メッセージボックスを使用するクラス
        /// </summary>
        public static IMessageBoxWrapper MessageBox
        {
            // This exposes the current implementation, so it reflects whatever Initialize set most
            // recently.
            get { return messagebox; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="ownMessagebox">メッセージボックスを出力する部品</param>
        public static void Initialize(IMessageBoxWrapper ownMessagebox)
        {
            // This replaces the implementation for the whole application. Calls made before it use
            // the default, and a later call replaces it again.
            messagebox = ownMessagebox;
        }

        #region 静的メソッド

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="text">表示するメッセージ</param>
        /// <returns>選択したボタンのダイアログ結果</returns>
        public static DialogResult Show(string text)
        {
            // All the static overloads simply forward to the current implementation, so its
            // behaviour alone decides what the user sees.
            return messagebox.Show(text);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="text">表示するメッセージ</param>
        /// <param name="caption">タイトル文字列</param>
        /// <returns>選択したボタンのダイアログ結果</returns>
        public static DialogResult Show(string text, string caption)
        {
            return messagebox.Show(text, caption);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="owner">所有者となるIWin32Window インターフェイスを実装するオブジェクト。</param>
        /// <param name="text">表示するメッセージ</param>
        /// <returns>選択したボタンのダイアログ結果</returns>
        public static DialogResult Show(IWin32Window owner, string text)
        {
            return messagebox.Show(owner, text);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="owner">所有者となるIWin32Window インターフェイスを実装するオブジェクト。</param>
        /// <param name="text">表示するメッセージ</param>
        /// <param name="caption">タイトル文字列</param>
        /// <returns>選択したボタンのダイアログ結果</returns>
        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return messagebox.Show(owner, text, caption);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="text">表示するメッセージ</param>
        /// <param name="caption">タイトル文字列</param>
        /// <param name="buttons">表示するボタンを指定する列挙型の MessageBoxButtons 値のひとつ。</param>
        /// <returns>選択したボタンのダイアログ結果</returns>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            // This is the overload used by the save dialog's overwrite question, with Yes and No
            // buttons.
            return messagebox.Show(text, caption, buttons);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="text">表示するメッセージ</param>
        /// <param name="caption">タイトル文字列</param>
        /// <param name="buttons">表示するボタンを指定する列挙型の MessageBoxButtons 値のひとつ</param>
        /// <param name="defaultButton">デフォルトとなるボタンを指定する列挙型の MessageBoxDefaultButton 値のひとつ。</param>
        /// <returns>選択したボタンのダイアログ結果</returns>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            return messagebox.Show(text, caption, buttons, defaultButton);
        }

        #endregion
    }
}
