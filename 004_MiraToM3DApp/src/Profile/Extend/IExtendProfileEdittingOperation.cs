using System;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルのチャート上の編集操作です。マウスイベントを処理したとき true を返します。
    /// </summary>
    public interface IExtendProfileEdittingOperation
    {
        /// <summary>断面情報</summary>
        ProfileResult CurrentProfileResult { get; set; }

        /// <summary>編集する図形の種類</summary>
        ExtendProfileFigureType FigureType { get; }

        /// <summary>操作を開始する。</summary>
        void Initialize();

        /// <summary>操作を終了する。</summary>
        void Uninitialize();

        /// <summary>マウスボタンが押された。</summary>
        Boolean MouseDown(Object _sender, MouseEventArgs _e);

        /// <summary>マウスボタンが離された。</summary>
        Boolean MouseUp(Object _sender, MouseEventArgs _e);

        /// <summary>マウスが移動した。</summary>
        Boolean MouseMove(Object _sender, MouseEventArgs _e, ref Cursor _cursor);

        /// <summary>マウスホイールが回された。</summary>
        Boolean MouseWheel(Object _sender, MouseEventArgs _e);

        /// <summary>マウスがチャートに入った。</summary>
        Boolean MouseEnter(Object _sender, EventArgs _e);

        /// <summary>マウスがチャートから出た。</summary>
        Boolean MouseLeave(Object _sender, EventArgs _e);
    }
}
