using System;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>ユーザーが操作する際に使う操作オブジェクトが実装するインターフェイス</summary>
    public interface ID3ViewerControlOperation : IDisposable
    {
        /// <summary>初期化</summary>
        /// <remarks>Attachイベントで呼ばれる</remarks>
        void Initialize();

        /// <summary>後処理</summary>
        /// <remarks>Detachイベント、またはDisposeで呼ばれる</remarks>
        void Uninitialize();

        /// <summary>マウスダウンイベント</summary>
        void MouseDown(object sender, MouseEventArgs e);

        /// <summary>マウスアップイベント</summary>
        void MouseUp(object sender, MouseEventArgs e);

        /// <summary>マウスムーブイベント</summary>
        void MouseMove(object sender, MouseEventArgs e);

        /// <summary>マウスホイールイベント</summary>
        void MouseWheel(object sender, MouseEventArgs e);
    }
}
