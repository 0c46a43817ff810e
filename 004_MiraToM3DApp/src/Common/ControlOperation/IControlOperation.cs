using MiraTo.D3Viewer.Core;


namespace MiraTo.M3DApp.Common.ControlOperation
{
    /// <summary>
    /// マウス/キーボード操作を行うためのインターフェース。
    /// </summary>
    public interface IControlOperation
    {
        /// <summary>
        /// マウス/キーボードのイベントを設定する場合はInitializeを使用します。
        /// 重ねてクラス内部でイベントを監視すると状態遷移が正しくならない場合があります。
        /// <see cref="IMouseOperation"/>の<see cref="V2D3ViewerControlOperation"/>の
        /// 操作クラスは、共通で<see cref="Initialize"/>を使用します。
        /// </summary>
        void Initialize();

        /// <summary>
        /// マウス/キーボードのイベントを設定する場合はInitializeを使用します。
        /// 重ねてクラス内部でイベントを監視すると状態遷移が正しくならない場合があります。
        /// <see cref="IMouseOperation"/>の<see cref="V2D3ViewerControlOperation"/>の
        /// 操作クラスは、共通で<see cref="Initialize"/>を使用します。
        /// </summary>
        void Uninitialize();
    }
}
