using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>D3ViewerControlのキーイベント実装インターフェイス</summary>
    public interface IViewerControlKeyOperation
    {
        /// <summary>初期化</summary>
        void Initialize();

        /// <summary>後処理</summary>
        void Uninitialize();

        /// <summary>キーダウンイベント</summary>
        void KeyDown(object sender, KeyEventArgs e);

        /// <summary>キーアップイベント</summary>
        void KeyUp(object sender, KeyEventArgs e);
    }
}
