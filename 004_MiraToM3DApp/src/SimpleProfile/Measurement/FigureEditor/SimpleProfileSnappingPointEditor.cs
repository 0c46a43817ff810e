/*
 * Drags a snapping point along X and shows temporary guide lines during the drag. A left-button
 * press creates a vertical guide, a horizontal guide, both or neither, according to the two
 * visibility flags. Each guide gets the point's section data, and the guides are passed to
 * BeginEditing as extra figures. Each move inside the chart bounds sets the point's X from the
 * pointer in um, then moves the vertical guide to the point's resulting X and the horizontal guide
 * to its resulting Y. The chart is redrawn only if X changed, and release is left to the base
 * editor.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor {

    /// <summary>
    /// スナッピングポイントエディタクラスです。
    /// </summary>
    class SimpleProfileSnappingPointEditor : SimpleProfileFigureEditor<SimpleProfileSnappingPoint> {
        /// <summary>
        /// A guide is assigned on a press when its matching flag is on. MouseMove updates a guide
        /// only when its field is non-null.
        /// </summary>
        SimpleProfileVerticalLine guideLineVertical;
        SimpleProfileHorizontalLine guideLineHorizontal;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="owner">プロファイルアプリケーションオブジェクト</param>
        /// <param name="drawingFigures">描画図形</param>
        public SimpleProfileSnappingPointEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
            : base(owner, drawingFigures) {
        }

        /// <summary>
        /// ガイド線の垂直線を表示するかどうか。
        /// Xが何μm/mmなのか分かりづらいので、明示的に垂直線を引く場合は有効にしている。
        /// </summary>
        public bool GuideLineVerticalVisible { get; set; } = true;

        /// <summary>
        /// ガイド線の水平線を表示するかどうか。
        /// - このオブジェクトは現在の用途では非表示にしていますが指示位置が明示的に指示位置の水平線を表示したい場合もあるかもしれないため実装はしておいてます。
        /// - 垂直線を有効にしており指示位置を明示する必要性が感じられない場合は無効にしてもよいでしょう。
        /// </summary>
        public bool GuideLineHorizontalVisible { get; set; }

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
                IsEditing = true;
                Cursor.Current = Cursors.SizeAll;

                // ガイドの追加
                var addingFigures = new List<ISimpleProfileFigure>();
                // With both flags off, an empty array goes to BeginEditing and no guide figure is
                // created.
                if (GuideLineVerticalVisible) {
                    this.guideLineVertical = new SimpleProfileVerticalLine();
                    this.guideLineVertical.SetSectionData(this.Figure.SectionData);
                    addingFigures.Add(this.guideLineVertical);
                }
                if (GuideLineHorizontalVisible) {
                    this.guideLineHorizontal = new SimpleProfileHorizontalLine();
                    this.guideLineHorizontal.SetSectionData(this.Figure.SectionData);
                    addingFigures.Add(this.guideLineHorizontal);
                }

                // The guides are passed as the second argument, which hands them to the base
                // editor together with the start of the edit.
                this.BeginEditing(null, addingFigures.ToArray());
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

                    // XValueをum単位に変換する
                    var mx = e.XValue;
                    // Only X is taken from the pointer. The point's Y is not set by this editor.
                    mx = Calibration.Convert(mx, e.XUnit, CalibrationUnit.um);

                    // 現在の値を保持
                    var prevX = this.Figure.X;

                    using (e.BeginUpdateChart()) {

                        // 対象オブジェクトのX座標をマウスカーソルの位置に合わせる
                        this.Figure.X = mx; // スナッピングはオブジェクト側で行う

                        // ガイドの描画位置は逐次更新
                        if (this.guideLineVertical != null) {
                            // The guide takes Figure.X read back after the assignment, not mx, so
                            // it follows wherever the figure placed itself after snapping.
                            this.guideLineVertical.X = this.Figure.X;
                        }
                        if (this.guideLineHorizontal != null) {
                            // The horizontal guide follows the point's Y, which the figure
                            // supplies after its X is assigned.
                            this.guideLineHorizontal.Y = this.Figure.Point.Y;
                        }

                        // データ表示に影響があった場合、チャートに変更通知
                        if (this.Figure.X != prevX) {
                            // A move that snaps to the same X as before causes no redraw, even
                            // though the guide assignments above still run.
                            e.BeginRedrawChart();
                        }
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
