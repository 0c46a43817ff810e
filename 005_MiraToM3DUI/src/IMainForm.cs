using System.Windows.Forms;
using MiraTo.M3DUI.D3View;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Lets other parts reach the main window's dialogs and menus without depending on the concrete
    /// form.
    /// </summary>
    public interface IMainForm
    {
        #region プロパティ

        /// <summary>
        /// コマンドセットを取得します。
        /// </summary>
        ICommandSet CommandSet { get; }

        /// <summary>
        /// ファイルを開くダイアログを取得します。
        /// </summary>
        OpenFileDialog OpenFileDialog { get; }

        /// <summary>
        /// ファイル保存ダイアログを取得します。
        /// </summary>
        SaveFileDialog SaveFileDialog { get; }

        /// <summary>
        /// 画像保存ダイアログを取得します。
        /// </summary>
        SaveFileDialog SaveImageDialog { get; }

        /// <summary>
        /// CSV保存ダイアログを取得します。
        /// </summary>
        SaveFileDialog SaveCsvDialog { get; }

        /// <summary>
        /// 3D表示パレットを取得します。
        /// </summary>
        ID3ViewControl D3ViewControl { get; }

        /// <summary>
        /// パレットの幅を取得します。
        /// </summary>
        int PaletteWidth { get; }

        #endregion

        #region メソッド

        /// <summary>
        /// 最近使ったファイルのメニューを設定します。
        /// </summary>
        /// <param name="_items">メニュー項目の配列です。</param>
        void SetRecentFileMenu(ToolStripMenuItem[] _items);

        /// <summary>
        /// ドキュメントのメニューを追加します。
        /// </summary>
        /// <param name="_item">追加するメニュー項目です。</param>
        void AddDocumentMenu(ToolStripMenuItem _item);

        /// <summary>
        /// ドキュメントのメニューを削除します。
        /// </summary>
        /// <param name="_item">削除するメニュー項目です。</param>
        void RemoveDocumentMenu(ToolStripMenuItem _item);

        /// <summary>
        /// ドキュメントのメニューの有効状態を設定します。
        /// </summary>
        /// <param name="enabled">有効にする場合はtrueです。</param>
        void SetDocumentMenusEnabled(bool enabled);

        #endregion
    }
}
