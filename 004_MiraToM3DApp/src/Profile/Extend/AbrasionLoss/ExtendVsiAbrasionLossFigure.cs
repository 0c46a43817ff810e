/*
 * Shared template for the three abrasion-loss figures. Each draws a dashed measurement line, a
 * value label, a double-headed arrow at the label's X spanning the line's Y range, and two
 * horizontal connectors from the arrow ends back to the measurement line. Subclasses choose the
 * loss value, line and label data, the text alignment, the default label point and the drag
 * limits. The constructor calls these abstract members, so they run before any subclass
 * constructor body; the shown overrides only read Result, which is assigned first. Draw rebuilds
 * the arrow and connectors from the label's current location each time.
 */
namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using MiraTo.D2Model;
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Measurement;
    using MiraTo.M3DApp.Profile.ChartDrawing;

    /// <summary>
	/// 磨耗損Figureを提供します
	/// </summary>
    internal abstract class ExtendVsiAbrasionLossFigure : IMeasurementValueFigure
    {
        /// <summary>
        /// 通常色
        /// </summary>
        private static readonly Color NormalColor = Color.LimeGreen;

        /// <summary>
        /// 測定結果を格納
        /// </summary>
        private ExtendVsiAbrasionLoss result;

        /// <summary>
        /// 測定線
        /// </summary>
        private ChartSegment measurementLine;

        /// <summary>
        /// 追加線
        /// </summary>
        private ChartArrowLine additionalLine;

        /// <summary>
        /// 追加線1
        /// </summary>
        private ChartSegment additionalLine1;

        /// <summary>
        /// 追加線2
        /// </summary>
        private ChartSegment additionalLine2;

        /// <summary>
        /// ラベル
        /// </summary>
        private ChartLabel label;

        /// <summary>
        /// カーソルがポイントされているか否かを示す値を格納
        /// </summary>
        private bool isPointed;

        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="result"></param>
        public ExtendVsiAbrasionLossFigure(ExtendVsiAbrasionLoss result)
        {
            // Assigned before anything else because the MeasurementLine, ChartLabelData and
            // LabelDefaultLocation overrides called below all read it through Result.
            this.result = result;
            this.measurementLine = new ChartSegment();
            this.measurementLine.Color = NormalColor;
            this.measurementLine.XUnit = this.result.CalculateUnit;
            this.measurementLine.YUnit = this.result.CalculateUnit;
            this.measurementLine.Style = DashStyle.Dash;
            // Each thickness is the segment's own default width passed through the application
            // scale.
            this.measurementLine.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.measurementLine.Thickness);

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

            // Must come before the label setup below: LabelDefaultLocation reads
            // DrawingMeasurementLine, which returns this segment's Line.
            this.measurementLine.Line = this.MeasurementLine;

            // New label data is made only when the result holds none, so a placement already
            // stored on the result is kept instead of the default.
            if (this.ChartLabelData == null)
            {
                ChartLabelData chartLabelData = new ChartLabelData();
                chartLabelData.Location = this.LabelDefaultLocation;
                chartLabelData.XUnit = this.result.CalculateUnit;
                chartLabelData.YUnit = this.result.CalculateUnit;
                // Stored through the subclass setter onto the result, so a later figure built for
                // the same result finds it and skips this branch.
                this.ChartLabelData = chartLabelData;
            }

            this.label = new ChartLabel(this.ChartLabelData);
            this.label.DisplayEnabled = true;
            this.label.Visible = true;
            this.label.TextAlign = this.LabelTextAlign;
            // Every drag of the label passes through the subclass handler, which clamps the
            // proposed location before it is used.
            this.label.LocationChanging += new System.EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);
        }

        /// <summary>
        /// 結果テキストを取得します
        /// </summary>
        public ChartLabel Label
        {
            get
            {
                return label;
            }
        }

        /// <summary>
        /// マウスがポイントされているか否かを示す値を取得または設定します
        /// </summary>
        /// <value></value>
        public bool IsPointed
        {
            get
            {
                return this.isPointed;
            }

            set
            {
                this.isPointed = value;
            }
        }

        /// <summary>
        /// Visible
        /// </summary>
        private bool visible = true;

        /// <summary>
        /// 文字列の表示位置を取得します
        /// </summary>
        protected abstract ContentAlignment LabelTextAlign
        {
            get;
        }

        /// <summary>
        /// 文字列の表示位置を取得します
        /// </summary>
        protected abstract PointD LabelDefaultLocation
        {
            get;
        }

        /// <summary>
        /// グラフ用ラベルデータを取得します
        /// </summary>
        protected abstract ChartLabelData ChartLabelData
        {
            // The setter writes to the result's label slot; the constructor relies on it to keep
            // newly created label data.
            get;
            set;
        }

        /// <summary>
        /// 測定線を取得します
        /// </summary>
        protected abstract LineRoiD MeasurementLine
        {
            get;
        }

        /// <summary>
        /// Value whose formatted text is put on the label at each draw.
        /// </summary>
        protected abstract MeasurementValue MeasurementValue
        {
            get;
        }

        /// <summary>
        /// 表示状態
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                this.visible = value;
            }
        }

        /// <summary>
        /// 測定結果を格納します
        /// </summary>
        protected ExtendVsiAbrasionLoss Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// 描画中の測定線を取得します
        /// </summary>
        protected LineRoiD DrawingMeasurementLine
        {
            get
            {
                // Returns the line given to the segment in the constructor, so subclass placement
                // and drag limits follow what is drawn.
                return measurementLine.Line;
            }
        }

        /// <summary>
        /// ラベルの内容を変更しようとしていることを通知を受けます
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected abstract void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e);

        /// <summary>
        /// 測定結果を描画します
        /// </summary>
        /// <param name="g">描画先</param>
        public void Draw(ProfileChartGraphics g)
        {
            // Text is refreshed from the value on every draw, so a changed measurement shows
            // without rebuilding the figure.
            this.label.Text = ExtendProfileUtility.GetMeasurementString(MeasurementValue);

            // The guide lines below are placed from label.Location, so a dragged label pulls the
            // arrow and connectors with it.
            this.label.Draw(g);
            this.measurementLine.Draw(g);

            // Vertical arrow at the label's X between the measurement line's Y ends: with the
            // label at X 3 and a line from (5, 2) to (5, 8), the arrow runs from (3, 2) to (3, 8).
            this.additionalLine.Line = new LineRoiD(this.label.Location.X, this.measurementLine.Line.Start.Y, this.label.Location.X, this.measurementLine.Line.End.Y);
            // Guide lines take their units from the chart axes at draw time, while the measurement
            // line and label use the result's calculation unit.
            this.additionalLine.XUnit = g.XAxisUnit;
            this.additionalLine.YUnit = g.YAxisUnit;
            this.additionalLine.Draw(g);

            // First connector joins the arrow's start to the measurement line at the start Y: (3,
            // 2) to (5, 2) in the example above.
            this.additionalLine1.Line = new LineRoiD(this.additionalLine.Line.Start.X, this.measurementLine.Line.Start.Y, this.measurementLine.Line.Start.X, this.measurementLine.Line.Start.Y);
            this.additionalLine1.XUnit = g.XAxisUnit;
            this.additionalLine1.YUnit = g.YAxisUnit;
            this.additionalLine1.Draw(g);

            // Second connector does the same at the end Y, giving (3, 8) to (5, 8).
            this.additionalLine2.Line = new LineRoiD(this.additionalLine.Line.Start.X, this.measurementLine.Line.End.Y, this.measurementLine.Line.Start.X, this.measurementLine.Line.End.Y);
            this.additionalLine2.XUnit = g.XAxisUnit;
            this.additionalLine2.YUnit = g.YAxisUnit;
            this.additionalLine2.Draw(g);
        }
    }
}
