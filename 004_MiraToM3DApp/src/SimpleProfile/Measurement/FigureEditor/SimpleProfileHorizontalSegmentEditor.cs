/*
 * Drags a horizontal segment figure up or down. A left-button press starts editing. Each move
 * inside the chart bounds sets the segment's Y to the pointer's Y converted to um, and requests a
 * redraw only when the stored Y changes. X is never touched, so the segment keeps its horizontal
 * extent. Outside the bounds the segment stays at its last height while the move is still claimed,
 * and release is left to the base editor.
 */
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor {
    /// <summary>
    /// 水平線エディタクラスです。
    /// </summary>
    class SimpleProfileHorizontalSegmentEditor : SimpleProfileFigureEditor<SimpleProfileHorizontalSegment> {
        const int Near = 1;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="owner">プロファイルアプリケーションオブジェクト</param>
        /// <param name="drawingFigures">描画図形</param>
        public SimpleProfileHorizontalSegmentEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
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
                // Returning true claims the press. A right or middle press returns false, so other
                // handlers can use it.
                IsEditing = true;
                Cursor.Current = Cursors.VSplit;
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

                    // YValueをum単位に変換する
                    var my = e.YValue;
                    // Example: a Y of 0.04 with a millimetre unit becomes 40 um.
                    my = Calibration.Convert(my, e.YUnit, CalibrationUnit.um);

                    // 現在の値を保持
                    var prevHeight = this.Figure.Y;

                    using (e.BeginUpdateChart()) {

                        // 対象オブジェクトのY座標をマウスカーソルの位置に合わせる
                        this.Figure.Y = my;

                        // データ表示に影響があった場合、チャートに変更通知
                        if (this.Figure.Y != prevHeight) {
                            // A move that changes only the pointer's X leaves Y equal to
                            // prevHeight, so it causes no redraw.
                            e.BeginRedrawChart();
                        }

                    }
                }

                // Both branches return true, so a move is never passed on to other handlers while
                // this editor receives it.
                Cursor.Current = Cursors.HSplit;
                return true;
            }
            else {
                Cursor.Current = Cursors.HSplit;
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
