using System;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// ドラッグする編集操作です。ドラッグ中は他の操作を通さず、すべてのマウスイベントを受けます。
    /// </summary>
    public interface IExtendProfileEdittingDragOperation : IExtendProfileEdittingOperation
    {
        /// <summary>ドラッグを開始した。</summary>
        event EventHandler BeginDrag;

        /// <summary>ドラッグを終了した。</summary>
        event EventHandler EndDrag;
    }
}
