using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 計測結果のラベルをドラッグで移動する操作です。
    /// </summary>
    public interface IExtendProfileLabelEdittingOperation
    {
        /// <summary>ドラッグを開始した。</summary>
        event EventHandler BeginDrag;

        /// <summary>ドラッグを終了した。</summary>
        event EventHandler EndDrag;

        /// <summary>断面情報</summary>
        ProfileResult CurrentProfileResult { set; }

        /// <summary>ラベルに使用するフォント</summary>
        Font LabelFont { set; }

        /// <summary>操作を開始する。</summary>
        void Initialize();

        /// <summary>操作を終了する。</summary>
        void Uninitialize();

        /// <summary>この操作が扱う計測結果かどうか。</summary>
        bool IsOperateTarget(IMeasurementResult result);

        /// <summary>計測結果のラベル上でマウスボタンが押された。</summary>
        bool MouseDown(IMeasurementResult _result, MouseEventArgs _e);

        /// <summary>マウスボタンが離された。</summary>
        bool MouseUp(object _sender, MouseEventArgs _e);

        /// <summary>ドラッグ中にマウスが移動した。</summary>
        bool MouseMoveOnDragging(MouseEventArgs _e, ref Cursor _cursor);

        /// <summary>計測結果の上をマウスが移動した。</summary>
        bool MouseMove(IMeasurementResult _result, MouseEventArgs _e, ref Cursor _cursor);
    }
}
