/*
 * Paints the positions of point-height results in the 2D view with one shared position drawer.
 * Draw applies the normal setting, moves the drawer to each non-selected point-height result and
 * paints it. It then switches to the selected setting and paints the selected result last, so the
 * selection lies on top of the others.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.PointHeight
{
    // 曲面高さ結果(2D用)
    internal class D2PointHeightResultDrawer : IMeasurementResultDrawer, ID2Model
    {
        // 描画有効フラグ
        private Boolean enabled;

        // 結果リスト
        private ResultCollection results;

        // 高さ測定位置描画
        private D2HeightMeasurementPosDrawer model;

        // 曲面高さ位置描画設定
        private PointDrawingSetting pointDrawingSettings;
        // 現在選択中曲面高さ位置描画設定
        private PointDrawingSetting selectedPointDrawingSettings;

        #region 初期化関連

        // 曲面高さ結果(2D用)コンストラクタ
        public D2PointHeightResultDrawer(ResultCollection results)
        {
            this.results = results;
            // Drawing stays off until a caller sets Enabled.
            this.enabled = false;

            // 高さ測定位置描画の作成
            this.model = new D2HeightMeasurementPosDrawer();
            // The inner drawer is always on; visibility is governed only by this object's flag.
            this.model.Enabled = true;
        }

        #endregion

        #region IMeasurementResultDrawer メンバ

        // 描画の対象となる測定結果の型
        public Type MeasurementResultType
        {
            get { return typeof(PointHeightResult); }
        }

        // 描画有効フラグ
        public Boolean Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        // 曲面高さ位置描画設定
        public PointDrawingSetting PointDrawingSetting
        {
            get { return this.pointDrawingSettings; }
            set { this.pointDrawingSettings = value; }
        }

        // 現在選択中曲面高さ位置描画設定
        public PointDrawingSetting SelectedPointDrawingSetting
        {
            get { return this.selectedPointDrawingSettings; }
            set { this.selectedPointDrawingSettings = value; }
        }

        // 描画
        public void Draw(Graphics g, Rectangle clipRect)
        {
            // Nothing is drawn while the drawer is disabled or the collection is empty.
            if (!this.Enabled || this.results.Count <= 0)
            {
                return;
            }

            // 曲面高さ
            this.model.SetDrawing(this.PointDrawingSetting);
            foreach (IMeasurementResult result in this.results)
            {
                // Other result types in the shared collection are skipped, and the selected result
                // is held back for the final pass.
                if (result is PointHeightResult && result != results.SelectedResult)
                {
                    PointHeightResult r = (PointHeightResult)result;
                    this.model.SetPoint(r.Location);
                    this.model.Draw(g, clipRect);
                }
            }

            // 最後に描画対象の曲面高さを描画する
            if (results.SelectedResult is PointHeightResult)
            {
                // If nothing is selected or the selection is not a point height, the type test
                // above fails and no highlight is drawn.
                this.model.SetDrawing(this.SelectedPointDrawingSetting);
                this.model.SetPoint(((PointHeightResult)results.SelectedResult).Location);
                this.model.Draw(g, clipRect);
            }
        }
        #endregion
    }
}
