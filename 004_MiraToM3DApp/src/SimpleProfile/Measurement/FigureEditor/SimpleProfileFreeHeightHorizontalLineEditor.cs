/*
 * Drags a free-height horizontal line up and down on the profile chart. A left-button press starts
 * editing. Each move inside the chart bounds copies the editor's WithinSectionData choice onto the
 * line if it differs, sets the line's Y to the pointer's Y in um, and requests a redraw only when
 * Y actually changed. On release during a drag, the line's WithinSectionData is reset to false
 * before the base editor runs, so the editor's setting applies only while dragging.
 */
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor {
    /// <summary>
    /// 自由高さの水平線エディタクラスです。
    /// </summary>
    class SimpleProfileFreeHeightHorizontalLineEditor : SimpleProfileFigureEditor<SimpleProfileFreeHeightHorizontalLine> {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="owner">プロファイルアプリケーションオブジェクト</param>
        /// <param name="drawingFigures">描画図形</param>
        public SimpleProfileFreeHeightHorizontalLineEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
            : base(owner, drawingFigures) {
        }
        
        /// <summary>
        /// 箱図断面範囲内のデータを取得するかどうか
        /// </summary>
        public bool WithinSectionData { get; set; }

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
                // The HSplit cursor shows up-and-down movement, which matches a line that only
                // changes Y.
                IsEditing = true;
                Cursor.Current = Cursors.HSplit;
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
                    // The flag is synced before Y is assigned, so the new height is set with the
                    // editor's section-data choice already in effect.
                    using (e.BeginUpdateChart()) {
                        // 現在の値を保持
                        var prevBulindValue = this.Figure.Y;

                        // データ領域内のデータを取得していなければ取得するように変更する
                        if (this.Figure.WithinSectionData != this.WithinSectionData) {
                            this.Figure.WithinSectionData = this.WithinSectionData;
                        }

                        // 対象ラインのY座標をマウスカーソルの位置に合わせる
                        var yValue = e.YValue;
                        yValue = Calibration.Convert(yValue, e.YUnit, CalibrationUnit.um);
                        // The comparison below reads Figure.Y back after this assignment, so it
                        // tests whatever value the figure actually kept.
                        this.Figure.Y = yValue;

                        // データ表示に影響があった場合、チャートに変更通知
                        if (this.Figure.Y != prevBulindValue) {
                            // When a move leaves Y unchanged, for example a purely sideways drag,
                            // no repaint is requested.
                            e.BeginRedrawChart();
                        }

                    }
                }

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
            // 箱図断面範囲内のデータ取得を元の状態(既定では箱図断面範囲内のデータ非取得)にもどす
            if (IsEditing) {
                // The reset runs only when a drag was in progress and only before base.MouseUp,
                // while IsEditing is still true. A release without a prior press leaves the flag
                // alone.
                this.Figure.WithinSectionData = false;
            }

            return base.MouseUp(sender, e);
        }
    }
}
