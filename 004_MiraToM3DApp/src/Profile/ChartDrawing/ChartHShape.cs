/*
 * Draws an H-shaped marker: two vertical lines at X1 and X2 joined by a horizontal bridge segment
 * at height Y. Each X setter moves one vertical and the matching bridge end. The Y setter rebuilds
 * the whole bridge from both verticals' X values. Unit setters pass the unit on to the parts. Draw
 * copies this figure's color, style and thickness onto the parts before every draw, so the parts
 * always use the current settings.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    class ChartHShape : ChartLine
    {
        ChartSegment bridgeLine = new ChartSegment();
        ChartVerticalLine vLine1 = new ChartVerticalLine();
        ChartVerticalLine vLine2 = new ChartVerticalLine();

        CalibrationUnit xUnit;
        CalibrationUnit yUnit;
        /// <summary>
        /// Null until set; while null the bridge is drawn in the line color.
        /// </summary>
        Color? bridgeLineColor;



        public Color BridgeLineColor
        {
            get { return this.bridgeLineColor.HasValue ? this.bridgeLineColor.Value : this.Color; }
            set { this.bridgeLineColor = value; }
        }

        public double X1
        {
            get { return this.vLine1.X; }
            set
            {
                this.vLine1.X = value;

                LineRoiD line = this.bridgeLine.Line;
                // The bridge start follows the first vertical and keeps its own Y.
                line.Start = new PointD(this.vLine1.X, line.Start.Y);
                this.bridgeLine.Line = line;
            }
        }
        public double X2
        {
            get { return this.vLine2.X; }
            set
            {
                this.vLine2.X = value;

                LineRoiD line = this.bridgeLine.Line;
                // The end takes the start's Y rather than its own, so the bridge stays horizontal
                // whatever Y its end had.
                line.End = new PointD(this.vLine2.X, line.Start.Y);
                this.bridgeLine.Line = line;
            }
        }
        public double Y
        {
            get { return this.bridgeLine.Line.Start.Y; }
            set
            {
                PointD posV1 = new PointD(this.vLine1.X, value);
                PointD posV2 = new PointD(this.vLine2.X, value);
                // Rebuilding from the verticals also realigns both bridge ends to the verticals'
                // current X values.
                this.bridgeLine.Line = new LineRoiD(posV1, posV2);
            }
        }
        public CalibrationUnit XUnit
        {
            get { return this.xUnit; }
            set
            {
                this.xUnit = value;
                this.vLine1.XUnit = value;
                this.vLine2.XUnit = value;
                this.bridgeLine.XUnit = value;
            }
        }
        public CalibrationUnit YUnit
        {
            get { return this.yUnit; }
            set
            {
                this.yUnit = value;
                // The Y unit goes only to the bridge; the verticals are given just an X unit.
                this.bridgeLine.YUnit = value;
            }
        }

        public override void Draw(ProfileChartGraphics g)
        {
            this.vLine1.Color = this.Color;
            this.vLine1.Style = this.Style;
            this.vLine1.Thickness = this.Thickness;

            this.vLine2.Color = this.Color;
            this.vLine2.Style = this.Style;
            this.vLine2.Thickness = this.Thickness;
            
            this.bridgeLine.Color = this.BridgeLineColor;
            this.bridgeLine.Style = this.Style;
            this.bridgeLine.Thickness = this.Thickness;

            // The verticals are drawn first, so the bridge is painted over them where they meet.
            this.vLine1.Draw(g);
            this.vLine2.Draw(g);
            this.bridgeLine.Draw(g);
        }
    }
}
