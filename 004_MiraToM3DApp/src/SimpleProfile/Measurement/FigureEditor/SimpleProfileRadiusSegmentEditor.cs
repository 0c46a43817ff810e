/*
 * Drags the measurement point of a radius segment figure. A left-button press starts editing. Each
 * move inside the chart bounds converts the pointer to um and sets it as MeasurementPoint. The
 * chart is redrawn only if the figure's Segment afterwards differs from the Segment it had before
 * the move. Release is handled by the base editor.
 */
using System.Windows.Forms;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor {
    /// <summary>
    /// 半径中心線エディタクラスです。
    /// </summary>
    class SimpleProfileRadiusSegmentEditor : SimpleProfileFigureEditor<SimpleProfileRadiusSegment> {
        const int Near = 1;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="owner">プロファイルアプリケーションオブジェクト</param>
        /// <param name="drawingFigures">描画図形</param>
        public SimpleProfileRadiusSegmentEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
            : base(owner, drawingFigures) {
        }

        /// <summary>
        /// マウスのボタンが押されたことを通知します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">マウスイベント情報</param>
        /// <returns>それ以上ハンドラ処理しないかどうか</returns>
        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e) {
            // With no figure selected, the press is not claimed, so other handlers can act on it.
            if (this.Figure == null)
                return false;

            if (e.MouseEventArgs.Button == MouseButtons.Left) {
                IsEditing = true;
                Cursor.Current = Cursors.SizeAll;
                this.BeginEditing();
                return true;
            }
            return false;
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
                
                if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location)) {
                    // XValueとYValueをum単位に変換する
                    var mx = e.XValue;
                    // Each axis uses its own unit. X and Y may come in different units and are
                    // both brought to um before forming the point.
                    mx = Calibration.Convert(mx, e.XUnit, CalibrationUnit.um);
                    var my = e.YValue;
                    my = Calibration.Convert(my, e.YUnit, CalibrationUnit.um);

                    // 現在の値を保持
                    var prevSegment = this.Figure.Segment;

                    using (e.BeginUpdateChart()) {
                        // 対象オブジェクトのX,Y座標をマウスカーソルの位置に合わせる
                        this.Figure.MeasurementPoint = new PointD(mx, my);

                        // データ表示に影響があった場合、チャートに変更通知
                        if (!object.Equals(this.Figure.Segment, prevSegment)) {
                            // object.Equals handles null on either side. Two nulls count as equal,
                            // a null against a non-null counts as a change, and otherwise the
                            // Segment type's own Equals decides.
                            e.BeginRedrawChart();
                        }
                    }
                }
                // The cursor and return value are the same whether or not the pointer was inside
                // the bounds.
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
            return base.MouseUp(sender, e);
        }
    }
}
