/*
 * Contract for a 2D viewer operation object, bracketed by Initialize and Uninitialize. It receives
 * mouse down, up, move and wheel with D2MouseEventArgs, and mouse enter and leave with plain
 * EventArgs.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// Parallels ID3ViewerControlOperation, but takes D2MouseEventArgs and adds enter and leave
    /// notifications.
    /// </summary>
    public interface ID2ViewerControlOperation : IDisposable
    {
        /// <summary>初期化</summary>
        void Initialize();

        /// <summary>後処理</summary>
        void Uninitialize();

        /// <summary>マウスダウンイベント</summary>
        void MouseDownOnModel(object sender, D2MouseEventArgs e);

        /// <summary>マウスアップイベント</summary>
        void MouseUpOnModel(object sender, D2MouseEventArgs e);

        /// <summary>マウス移動イベント</summary>
        void MouseMoveOnModel(object sender, D2MouseEventArgs e);

        /// <summary>マウスホイールイベント</summary>
        void MouseWheelOnModel(object sender, D2MouseEventArgs e);

        /// <summary>マウスが入るイベント</summary>
        void MouseEnterOnModel(object sender, EventArgs e);

        /// <summary>マウスが出るイベント</summary>
        void MouseLeaveOnModel(object sender, EventArgs e);
    }
}
