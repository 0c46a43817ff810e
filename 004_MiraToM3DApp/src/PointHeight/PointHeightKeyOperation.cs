/*
 * Turns Ctrl+Z in the viewer into a DoUndo event; the other key-operation members do nothing.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.PointHeight
{
    /// <summary>
    /// 点高度用キー操作(Ctrl+Zによる元に戻す操作)
    /// </summary>
    internal class PointHeightKeyOperation : IViewerControlKeyOperation
    {
        public event EventHandler DoUndo;

        public PointHeightKeyOperation()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // 処理なし
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void Uninitialize()
        {
            // 処理なし
        }

        /// <summary>
        /// キーが押されたときに呼ばれる
        /// </summary>
        public void KeyDown(object sender, KeyEventArgs e)
        {
            // Tested on key down, so auto-repeat while the keys are held can raise DoUndo more
            // than once. Shift and Alt are not tested, so Ctrl+Shift+Z also matches.
            if (e.Control && e.KeyCode == Keys.Z)
            {
                // 元に戻すイベント発行
                if (DoUndo != null)
                {
                    // Raised with this object as sender and no data; the subscriber decides what
                    // to undo.
                    DoUndo(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// キーが解除されたときに呼ばれる
        /// </summary>
        public void KeyUp(object sender, KeyEventArgs e)
        {
            // 処理なし
        }
    }
}
