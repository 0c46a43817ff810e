/*
 * Drags a result label in control pixels rather than chart values. A press records the mouse
 * position and the label's current Location. Each later move inside the chart bounds adds the
 * pointer's pixel offset from the press to that saved location, assigns the result, and requests a
 * redraw. Release is handled by the base editor.
 */
using System.Drawing;
using System.Windows.Forms;

using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor {
    /// <summary>
    /// 結果ラベルエディタクラスです。
    /// </summary>
    class SimpleProfileResultLabelEditor : SimpleProfileFigureEditor<SimpleProfileResultLabel> {
        const int Near = 1;
        /// <summary>
        /// Mouse position at press time, in control pixels.
        /// </summary>
        Point mouseDownPos;
        /// <summary>
        /// Label location at press time. Every move offsets from this saved point, so offsets do
        /// not build up across moves.
        /// </summary>
        Point srcLocation;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="owner">プロファイルアプリケーションオブジェクト</param>
        /// <param name="drawingFigures">描画図形</param>
        public SimpleProfileResultLabelEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
            : base(owner, drawingFigures) {
        }

        /// <summary>
        /// マウスのボタンが押されたことを通知します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">マウスイベント情報</param>
        /// <returns>それ以上ハンドラ処理しないかどうか</returns>
        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e) {
            if (this.Figure == null)
                return false;

            if (e.MouseEventArgs.Button == MouseButtons.Left) {
                IsEditing = true;
                this.mouseDownPos = e.MouseEventArgs.Location;
                // Location must hold a value when a drag starts. Reading Value of a null Point?
                // throws InvalidOperationException.
                this.srcLocation = this.Figure.Location.Value;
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
                    // Example: a press at (200,150) with the label at (40,30), then a move to
                    // (215,140), gives dx=15 and dy=-10, so the label goes to (55,20).
                    var dx = e.MouseEventArgs.X - this.mouseDownPos.X;
                    var dy = e.MouseEventArgs.Y - this.mouseDownPos.Y;
                    using (e.BeginUpdateChart()) {
                        // The Location setter raises its change notification only when the new
                        // point differs from the stored one.
                        this.Figure.Location = new Point(this.srcLocation.X + dx, this.srcLocation.Y + dy);
                        // データ表示に影響があった場合、チャートに変更通知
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
            return base.MouseUp(sender, e);
        }
    }
}
