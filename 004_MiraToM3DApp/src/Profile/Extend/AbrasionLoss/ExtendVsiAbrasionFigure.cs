/*
 * Draws a VSI wear measurement as an orange-red dashed segment, a value label and leader lines. It
 * is built the same way as the valve wear figure, but reads the result's AbrasionLine,
 * AbrasionLabel and Abrasion members. A result without a label gets one at the segment's midpoint,
 * stored back on the result. Draw sets the label text from the current wear value each time.
 * Dragging the label keeps it over the horizontal span of the segment and at or below the
 * segment's mid height in value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using MiraTo.D2Model;
    using MiraTo.M3DApp.Profile.ChartDrawing;
    /// <summary>
    /// VSI摩耗図形です。
    /// </summary>
    class ExtendVsiAbrasionFigure : IMeasurementValueFigure
    {
        private ExtendVsiAbrasionLoss result;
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

        private readonly static Color NormalColor = Color.OrangeRed;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result"></param>
        public ExtendVsiAbrasionFigure(ExtendVsiAbrasionLoss result)
        {
            this.result = result;

            this.measurementLine = new ChartSegment();
            this.measurementLine.Color = NormalColor;
            this.measurementLine.XUnit = this.result.CalculateUnit;
            this.measurementLine.YUnit = this.result.CalculateUnit;
            // The segment is the result's own AbrasionLine, placed in the calculation unit set
            // just above.
            this.measurementLine.Line = this.result.AbrasionLine;
            this.measurementLine.Style = DashStyle.Dash;
            this.measurementLine.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.measurementLine.Thickness);

            // Only a result without a label gets a new one; a restored result keeps its saved
            // position. For example, a segment from (2, 8) to (6, 2) puts the new label at (4, 5).
            if (result.AbrasionLabel == null)
            {
                result.AbrasionLabel = new ChartLabelData();
                result.AbrasionLabel.XUnit = this.result.CalculateUnit;
                result.AbrasionLabel.YUnit = this.result.CalculateUnit;
                result.AbrasionLabel.Location = new PointD((this.result.AbrasionLine.Start.X + this.result.AbrasionLine.End.X) / 2,
                    (this.result.AbrasionLine.Start.Y + this.result.AbrasionLine.End.Y) / 2);
            }
            
            // The label is top-centred over its location, unlike the valve figure's middle-left
            // alignment, and drags pass through label_LocationChanging.
            this.label = new ChartLabel(result.AbrasionLabel);
            this.label.DisplayEnabled = true;
            this.label.Visible = true;
            this.label.TextAlign = ContentAlignment.TopCenter;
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
            this.label.Text = ExtendProfileUtility.GetMeasurementString(this.result.Abrasion);
            // The text was refreshed just above from Abrasion, so a calibration change shows at
            // the next draw; the label and the segment are drawn before the leader lines that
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

            // X is clamped into the segment's X span, whichever end comes first.
            double refX1 = this.measurementLine.Line.Start.X;
            double refX2 = this.measurementLine.Line.End.X;
            if (refX1 > refX2)
            {
                double temp = refX1;
                refX1 = refX2;
                refX2 = temp;
            }

            afterPoint.X = System.Math.Max(afterPoint.X, refX1);
            afterPoint.X = System.Math.Min(afterPoint.X, refX2);

            // Y is capped at the segment's mid height: for a segment from (3, 10) to (7, 2), a
            // drag to (9, 8) lands at (7, 6), while a drag to (5, 4) is kept as requested.
            double refY = (this.measurementLine.Line.Start.Y + this.measurementLine.Line.End.Y) / 2;
            afterPoint.Y = System.Math.Min(afterPoint.Y, refY);
            
            
            e.NewLocation = afterPoint;
        }
    }
}
