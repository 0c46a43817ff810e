/*
 * Draws a valve wear measurement as a green dashed segment, a text label showing the wear value,
 * and leader lines linking the two. The segment and label are placed in the result's calculation
 * unit. If the result has no label yet, one is created at the segment's midpoint and stored back
 * on the result, which uses up the result's single allowed label assignment. Draw refreshes the
 * label text from the result every time. Dragging the label keeps it within the vertical span of
 * the arrow leader line.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using MiraTo.D2Model;
    using MiraTo.M3DApp.Profile.ChartDrawing;
    /// <summary>
    /// バルブ摩耗図形です。
    /// </summary>
    class ExtendValveAbrasionLossFigure : IMeasurementValueFigure
    {
        private ExtendValveAbrasionLoss result;
        private ChartSegment measurementLine;

        /// <summary>
        /// Leader lines that are only styled here; AdditionalLineDrawer.Draw works out their
        /// geometry from the measurement segment and the label.
        /// </summary>
        private ChartArrowLine additionalLine;
        private ChartSegment additionalLine1;
        private ChartSegment additionalLine2;
        private ChartLabel label;

        private bool isPointed = false;
        private bool visible = true;

        private readonly static Color NormalColor = Color.LimeGreen;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result"></param>
        public ExtendValveAbrasionLossFigure(ExtendValveAbrasionLoss result)
        {
            this.result = result;

            this.measurementLine = new ChartSegment();
            this.measurementLine.Color = NormalColor;
            this.measurementLine.XUnit = this.result.CalculateUnit;
            this.measurementLine.YUnit = this.result.CalculateUnit;
            this.measurementLine.Style = DashStyle.Dash;
            // The segment is the result's own LineRoiD, in the unit set just above.
            this.measurementLine.Line = this.result.AbrasionLossLine;
            this.measurementLine.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.measurementLine.Thickness);
            // Only a result without a label gets a new one; a restored result keeps its saved
            // position. For example, a segment from (1, 4) to (3, 0) puts the new label at (2, 2).
            if (result.Label == null)
            {
                result.Label = new ChartLabelData();
                result.Label.XUnit = this.result.CalculateUnit;
                result.Label.YUnit = this.result.CalculateUnit;
                result.Label.Location = new PointD((this.result.AbrasionLossLine.Start.X + this.result.AbrasionLossLine.End.X) / 2,
                    (this.result.AbrasionLossLine.Start.Y + this.result.AbrasionLossLine.End.Y) / 2);
            }
            
            // Dragging this label is routed through label_LocationChanging, which may adjust the
            // requested position.
            this.label = new ChartLabel(result.Label);
            this.label.DisplayEnabled = true;
            this.label.Visible = true;
            this.label.TextAlign = ContentAlignment.MiddleLeft;
            this.label.LocationChanging += new EventHandler<ChartFigureLocationChangingEventArgs>(this.label_LocationChanging);
            
            this.additionalLine = new ChartArrowLine();
            this.additionalLine.Color = NormalColor;
            this.additionalLine.Style = DashStyle.Solid;
            this.additionalLine.StartCapVisible = true;
            this.additionalLine.EndCapVisible = true;
            this.additionalLine.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.additionalLine.Thickness);

            this.additionalLine1 = new ChartSegment();
            this.additionalLine1.Color = NormalColor;
            this.additionalLine1.Style = DashStyle.Solid;
            this.additionalLine1.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.additionalLine1.Thickness);

            this.additionalLine2 = new ChartSegment();
            this.additionalLine2.Color = NormalColor;
            this.additionalLine2.Style = DashStyle.Solid;
            this.additionalLine2.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.additionalLine2.Thickness);
        }

        #region ILabeledChartFigure メンバー


        public ChartLabel Label
        { 
            get { return this.label; }
        }

        #endregion
        #region IChartFigure メンバー

        /// <summary>
        /// ポイントされているか否かを示す値を取得または設定します。
        /// </summary>
        public bool IsPointed
        {
            get { return this.isPointed; }
            set { this.isPointed = value; }
        }

        /// <summary>
        /// 描画するかどうかを示す値を取得または設定します。
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        /// <summary>
        /// 指定された<see cref="ProfileChartGraphics">ProfileChartGraphics</see> 
        /// に図形を描画します。
        /// </summary>
        /// <param name="g"></param>
        public void Draw(ProfileChartGraphics g)
        {
            // pointedがもはや使用されていないので色の変更なし
            this.label.Text = ExtendProfileUtility.GetMeasurementString(this.result.AbrasionLoss);
            // The text was refreshed just above from AbrasionLoss, so a calibration change shows
            // at the next draw; the label and the segment are drawn before the leader lines that
            // depend on both.
            this.label.Draw(g);
            this.measurementLine.Draw(g);
            try
            {
                // The leader lines come last and are drawn from the current positions of the
                // segment and the label.
                AdditionalLineDrawer.Draw(
                    g, this.measurementLine, this.label,
                    this.additionalLine, this.additionalLine1, this.additionalLine2);
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// 対象をラベルの中心位置ではなく左上位置に変更したら
        /// 引出線と水平方向を合わせる必要が有る。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            // 引出線の位置書き換え
            PointD afterPoint = e.NewLocation;

            // Clamps the requested Y between the two ends of the arrow leader line, in either
            // order, leaving X as requested: with ends at y = 6 and y = 2, a drag to y = 8 lands
            // at y = 6.
            double refY1 = this.additionalLine.Line.Start.Y;
            double refY2 = this.additionalLine.Line.End.Y;
            if (refY1 > refY2)
            {
                double temp = refY1;
                refY1 = refY2;
                refY2 = temp;
            }
            afterPoint.Y = System.Math.Max(afterPoint.Y, refY1);
            afterPoint.Y = System.Math.Min(afterPoint.Y, refY2);
            e.NewLocation = afterPoint;
        }
    }
}
