/*
 * Lets the user drag an angle arc figure on the profile chart with the left button. A press sets
 * IsEditing and calls BeginEditing. While editing, each move inside the displayed chart bounds
 * converts the pointer's chart values to um and assigns them as the arc's MeasurementPoint inside
 * an update scope, then requests a redraw. The release is handed entirely to the base editor.
 */
using System.Windows.Forms;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor {
    /// <summary>
    /// 角度弧エディタクラスです。
    /// </summary>
    class SimpleProfileAngleArcEditor : SimpleProfileFigureEditor<SimpleProfileAngleArc> {

        const int Near = 1;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="owner">プロファイルアプリケーションオブジェクト</param>
        /// <param name="drawingFigures">描画図形</param>
        public SimpleProfileAngleArcEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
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

            // 左マウスなら編集, それ以外は何もしない
            if (e.MouseEventArgs.Button == MouseButtons.Left) {
                // MouseMove changes the figure only while IsEditing is true, so the flag must be
                // set here. Returning true stops other handlers from also processing this press.
                IsEditing = true;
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
                // チャートは観察領域内のデータを表示するので、観察領域にクランプされます。
                // マウスカーソルの位置がデータ領域の外ならば顕著にクランプされます。
                // データが何も表示されていなければ何もしません。
                if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location)) {
                    // XValueとYValueをum単位に変換する
                    var mx = e.XValue;
                    // Both axes are converted because the chart reports values in its current
                    // XUnit and YUnit, while the point is set in um. For example, 0.25 with a
                    // millimetre unit becomes 250.
                    var my = e.YValue;
                    mx = Calibration.Convert(mx, e.XUnit, CalibrationUnit.um);
                    my = Calibration.Convert(my, e.YUnit, CalibrationUnit.um);
                    // This editor requests a redraw on every move inside the bounds, without
                    // comparing against the old point first.
                    using (e.BeginUpdateChart()) {
                        // 対象オブジェクトのX,Y座標をマウスカーソルの位置に合わせる
                        this.Figure.MeasurementPoint = new PointD(mx, my);
                        // データ表示に影響があった場合、チャートに変更通知
                        e.BeginRedrawChart();
                    }

                }
                // Outside the bounds the arc keeps its last placed point, but the move is still
                // claimed and the cursor is kept.
                Cursor.Current = Cursors.SizeAll;
                return true;
            }
            else {
                // When no drag is active, the SizeAll cursor is still shown and the move is still
                // claimed. MouseMove therefore returns true on every path.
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
            return base.MouseUp(sender, e);
        }
    }
}
