using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>ビューアのインターフェイス</summary>
    public interface ID3ViewerControl
    {
        /// <summary>
        /// 現在表示している３次元データ取得プロパティ
        /// </summary>
        D3ViewerData D3ViewerData { get; }
        /// <summary>
        /// 使用している視野情報取得プロパティ
        /// </summary>
        ModelView ModelView { get; }
        /// <summary>
        /// 使用しているレンダラ取得プロパティ
        /// </summary>
        IRenderer Renderer { get; }
        /// <summary>
        /// 表示能力取得プロパティ
        /// </summary>
        bool Ready { [return: MarshalAs(UnmanagedType.U1)] get; }
        /// <summary>
        /// AFMUSのD2ViewerVControl取得プロパティ
        /// </summary>
        [Obsolete] Control D2ViewerControl { get; }
        /// <summary>
        /// AFMUSのD2ViewerManager取得プロパティ
        /// </summary>
        [Obsolete] MiraTo.D2Model.Drawing.D2ModelManager D2ModelManager { get; }
        /// <summary>
        /// 視野の保持フラグプロパティ
        /// </summary>
        bool FixedModelView { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        /// <summary>
        /// 右クリック時に使用する操作を設定
        /// </summary>
        void SetOperation(ID3ViewerControlOperation operation);
        /// <summary>
        /// 現在表示している３次元データをセットするメソッド
        /// </summary>
        void SetData(D3ViewerData data);
        /// <summary>
        /// レンダリング処理を一時停止する
        /// </summary>
        void SuspendRender();
        /// <summary>
        /// レンダリング処理を再開する
        /// </summary>
        void ResumeRender();
        /// <summary>
        /// レンダリング結果をリセットする
        /// </summary>
        void Reset();
    }
}
