/*
 * Moves a whole curve figure by dragging. On a left-button press it records the pointer position
 * in um and keeps the curve's X and Y value arrays as they were at that moment. Each later move
 * inside the chart bounds shifts every saved value by the pointer's offset from the press point
 * and writes the shifted arrays back with SetValues. Each move is computed from the saved values,
 * not from the previous move, so offsets do not pile up. Release clears the saved arrays before
 * handing over to the base editor.
 */
using System.Linq;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor {
    /// <summary>
    /// 曲線エディタクラスです。
    /// </summary>
    class SimpleProfileCurveEditor : SimpleProfileFigureEditor<ISimpleProfileCurve> {

        const int Near = 1;

        /// <summary>
        /// Pointer position at press time, in um. This is the reference point for the drag offset.
        /// </summary>
        double mouseDownPosX;
        double mouseDownPosY;
        /// <summary>
        /// Curve values captured at press time. They are read on every move and set to null on
        /// release.
        /// </summary>
        double[] srcXValues;
        double[] srcYValues;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="owner">プロファイルアプリケーションオブジェクト</param>
        /// <param name="drawingFigures">描画図形</param>
        public SimpleProfileCurveEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
            : base(owner, drawingFigures) {
        }

        /// <summary>
        /// マウスのボタンが押されたことを通知します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">マウスイベント情報</param>
        /// <returns>それ以上ハンドラ処理しないかどうか</returns>
        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e) {
            // オブジェクトを選択していなければ何もしない
            if (this.Figure == null)
                return false;

            //左マウスなら編集, それ以外は何もしない
            if (e.MouseEventArgs.Button == MouseButtons.Left) {
                IsEditing = true;

                // 曲線全体を移動できるように挙動にする。
                this.mouseDownPosX = Calibration.Convert(e.XValue, e.XUnit, CalibrationUnit.um);
                this.mouseDownPosY = Calibration.Convert(e.YValue, e.YUnit, CalibrationUnit.um);
                // The move step only reads these arrays and never writes into them. It builds new
                // arrays each time, so the captured values stay the base for the whole drag.
                this.srcXValues = this.Figure.XValues;
                this.srcYValues = this.Figure.YValues;
                Cursor.Current = Cursors.SizeAll;
                this.BeginEditing();
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// マウスが移動したことを通知します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">マウスイベント情報</param>
        /// <returns>それ以上ハンドラ処理しないかどうか</returns>
        public override bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e) {
            // マウスドラッグ中に編集処理を行う
            if (IsEditing) {
                // オブジェクトの座標を逐次マウスの位置に合わせて描画
                if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location)) {
                    var x = Calibration.Convert(e.XValue, e.XUnit, CalibrationUnit.um);
                    var y = Calibration.Convert(e.YValue, e.YUnit, CalibrationUnit.um);

                    // move value
                    var moveX = x - this.mouseDownPosX;
                    var moveY = y - this.mouseDownPosY;

                    // These are deferred LINQ queries. They run when ToArray is called below,
                    // inside the update scope.
                    var newXValues = from val in this.srcXValues select (val + moveX);
                    var newYValues = from val in this.srcYValues select (val + moveY);

                    using (e.BeginUpdateChart()) {
                        // Each new array has the same length as its source, so X and Y stay paired
                        // index by index.
                        this.Figure.SetValues(newXValues.ToArray(), newYValues.ToArray());
                        e.BeginRedrawChart();
                    }
                }
                Cursor.Current = Cursors.SizeAll;
                return true;
            }
            else {
                Cursor.Current = Cursors.SizeAll;
                return true;
            }
        }

        /// <summary>
        /// マウスのボタンが離されたことを通知します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">マウスイベント情報</param>
        /// <returns>それ以上ハンドラ処理しないかどうか</returns>
        public override bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e) {
            // The captured arrays are released once the drag ends. The next press captures fresh
            // ones from the figure.
            this.srcXValues = null;
            this.srcYValues = null;
            return base.MouseUp(sender, e);
        }
    }
}
