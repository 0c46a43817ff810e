using System;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイルチャート上のマウス操作です。チャートのマウスイベントが順に渡されます。
    /// </summary>
    public interface IChartMouseOperation
    {
        /// <summary>操作を開始する。</summary>
        void Initialize();

        /// <summary>操作を終了する。</summary>
        void Uninitialize();

        /// <summary>マウスボタンが押された。</summary>
        void MouseDown(object _sender, MouseEventArgs _e);

        /// <summary>マウスボタンが離された。</summary>
        void MouseUp(object _sender, MouseEventArgs _e);

        /// <summary>マウスが移動した。表示するカーソルを <paramref name="_cursor"/> に返す。</summary>
        void MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor);

        /// <summary>マウスホイールが回された。</summary>
        void MouseWheel(object _sender, MouseEventArgs _e);

        /// <summary>マウスがチャートに入った。</summary>
        void MouseEnter(object _sender, EventArgs _e);

        /// <summary>マウスがチャートから出た。</summary>
        void MouseLeave(object _sender, EventArgs _e);
    }
}
