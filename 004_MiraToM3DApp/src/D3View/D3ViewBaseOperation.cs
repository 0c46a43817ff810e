/*
 * Pans and zooms a 3D viewer's model view from mouse and wheel input. MouseDown records the cursor
 * and starts a pan, and MouseUp ends it. MouseMove turns each step since the previous event into a
 * translation: in X and Y while panning, or along Z when Shift is held and no pan is active.
 * MouseWheel multiplies or divides the viewer's shape ratio by 1.1 and hands the result to
 * AdjustEyeDistance. The last cursor position is shared between MouseDown and MouseMove, and every
 * handler except MouseUp returns early while the control is not Ready.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.D3View
{
    /// <summary>
    /// 平行移動とズームを行うオペレーション。
    /// ホイール操作を含む。
    /// </summary>
    class D3ViewBaseOperation
    {
        /// <summary>
        /// A Shift-drag over the control's full height moves Z by 3.00 times the current Z
        /// translation.
        /// </summary>
        const double MoveScaleRatio = 3.00;             //平行移動の比率
        const double WheelScaleRatio = 0.001;           //拡大縮小の比率
        ID3ViewerControl control;                       //対象コントロール
        bool isTranslate;                               //平行移動中か
        int oldX;                                       //前回のマウスX座標
        int oldY;                                       //前回のマウスY座標
        readonly V2D3ViewerControlOperationSetting setting;

        public D3ViewBaseOperation(ID3ViewerControl control, V2D3ViewerControlOperationSetting setting)
        {
            this.control = control;
            this.setting = setting;
        }

        public void Dispose()
        {
            this.control = null;
        }

        /// <summary>
        /// 平行移動中かを取得。
        /// </summary>
        public bool IsTranslate
        {
            get { return this.isTranslate; }
        }


        public void Initialize()
        {
            this.isTranslate = false;
        }

        public void Uninitialize()
        {
        }

        //コントロールにマウスが押下した時
        public void MouseDown(object sender, MouseEventArgs e)
        {
            if (!this.control.Ready)
                return;
            // These become the baseline for the first MouseMove delta of the drag.
            this.oldX = e.X;
            this.oldY = e.Y;
            this.isTranslate = true;
        }

        //コントロール上でマウスが離された時
        public void MouseUp(object sender, MouseEventArgs e)
        {
            this.isTranslate = false;
        }

        //コントロール上でマウスが移動した時
        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (!control.Ready)
                return;
            Control senderControl = (Control)sender;
            // Deltas are measured from the previous event, not from the press point, so each move
            // applies only its own increment.
            int dx = e.X - oldX;
            int dy = e.Y - oldY;
            if (this.isTranslate)
            {
                //平行移動
                ModelView mv = this.control.ModelView;
                // The pan per control width is tan(perspective angle) times the distance along -Z,
                // so farther models pan more per pixel. For example, with tan 0.5 and a Z
                // translation of -200, moveValue is 100, so a 50 px drag on a 500 px wide control
                // moves X by 10.
                double moveValue = Math.Tan(this.control.D3ViewerData.ApplicationData.PerspectiveAngle) * (-mv.TranslateMatrix.Value(2, 3));
                double x = (double)dx * moveValue / senderControl.Width;
                // dy is negated because screen Y grows downward while the model's Y is moved the
                // opposite way.
                double y = (double)(-dy) * moveValue / senderControl.Height;
                mv.Translate(x, y, 0.0);
            }
            else if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                //拡大縮小（カーソルを下に移動させる＝縮小）
                //拡大縮小率を一定にするためスケール移動
                ModelView mv = this.control.ModelView;
                // dz scales with the current Z translation, so each pixel changes the distance by
                // a fixed fraction. With dy 10, height 500 and Z -200, dz = 10*3*(-200)/500 = -12.
                double dz = (double)dy * MoveScaleRatio * mv.TranslateMatrix.Value(2, 3) /
                    senderControl.Height;
                mv.Translate(0.0, 0.0, dz);
            }
            // The baseline is updated even when neither branch ran, so a later pan or Shift-zoom
            // doesn't jump by the movement made in between.
            oldX = e.X;
            oldY = e.Y;
        }

        //コントロール上でマウスのホイールが動いた時
        public void MouseWheel(object sender, MouseEventArgs e)
        {
            if (!this.control.Ready)
                return;
            //拡縮率変更
            D3ViewerControl d3ViewerControl = (D3ViewerControl)this.control;
            // Each wheel event scales the ratio by 1.1 regardless of how large e.Delta is. For
            // example, 2.0 becomes 2.2 or about 1.818.
            double ratio = d3ViewerControl.GetShapeRatio(0);
            bool minus;
            // Ctrl is read from the extended event's Key flags rather than the live modifier
            // state. Both this case and the setting case zoom out on Delta <= 0, whereas the
            // default zooms out on Delta > 0.
            if (e is MouseEventArgsEx && (((MouseEventArgsEx)e).Key & Keys.Control) != 0)
            {
                //Ctrlキーが押されていたら仕様と逆
                minus = (e.Delta <= 0);
            }
            else if (setting != null && setting.WheelZoomDirection)
            {
                //上下方向をF100風にする設定
                minus = (e.Delta <= 0);
            }
            else
            {
                //普通の挙動
                minus = (e.Delta > 0);
            }

            if(minus)//-
                ratio /= 1.1;
            else//+
                ratio *= 1.1;

            // The second argument 0 matches the 0 passed to GetShapeRatio above.
            d3ViewerControl.AdjustEyeDistance(ratio, 0);
        }
    }
}
