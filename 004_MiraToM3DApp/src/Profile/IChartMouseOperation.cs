using System.Windows.Forms;
using MiraTo.M3DApp.Common.ControlOperation;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイルチャート上のマウス操作です。チャートのマウスイベントを受け（<see cref="IMouseOperation"/>）、
    /// 移動のときは表示するマウスカーソルも返します。
    /// </summary>
    public interface IChartMouseOperation : IMouseOperation
    {
        /// <summary>マウスが移動した。表示するカーソルを <paramref name="_cursor"/> に返す。</summary>
        void MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor);
    }
}
