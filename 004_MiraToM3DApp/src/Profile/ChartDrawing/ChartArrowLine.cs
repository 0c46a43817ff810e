/*
 * Draws a line with optional arrowheads at either end. The line itself, in value coordinates with
 * its X and Y units, is held and drawn by an inner ChartSegment, which receives this figure's
 * color, style and thickness on each Draw. The segment's pixel endpoints are then copied and used
 * to place the heads. Heads are drawn only when both the clipped and the full drawn line have
 * positive length and at least one cap is enabled.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.Utility;
using Tee = Steema.TeeChart;
namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// 矢印付きの線を表すクラス。
    /// </summary>
    public class ChartArrowLine : ChartLine
    {
        /// <summary>
        /// Cap length in pixels before it is scaled through the application's figure-size setting.
        /// </summary>
        private const int DefaultArrowSize = 10;        //矢尻の大きさ
        /// <summary>
        /// Each barb is turned 135 degrees from the line direction, which is 45 degrees back from
        /// the reversed direction on either side.
        /// </summary>
        private const double ArrowAngle = ((135 * Math.PI) / 180);//矢尻の矢印部分の角度（ラジアン。X方向からの角度）

        //線に相当。論理図形座標を格納。
        private ChartSegment segment;

        private bool startCapVisible;
        private bool endCapVisible;

        /// <summary>
        /// ChartArrowLineクラスの新しいインスタンスを初期化します。
        /// </summary>
        public ChartArrowLine()
        {
            segment = new ChartSegment();
        }

        /// <summary>
        /// 線図形の座標を取得または設定します。
        /// </summary>
        public LineRoiD Line
        {
            get { return this.segment.Line; }
            set { this.segment.Line = value; }
        }

        /// <summary>
        /// 線の始点の矢尻を表示するかどうかを示す値を取得または設定します。
        /// </summary>
        public bool StartCapVisible
        {
            get { return this.startCapVisible; }
            set { this.startCapVisible = value; }
        }
        /// <summary>
        /// 線の終点の矢尻を表示するかどうかを示す値を取得または設定します。
        /// </summary>
        public bool EndCapVisible
        {
            get { return this.endCapVisible; }
            set { this.endCapVisible = value; }
        }

        /// <summary>
        /// X単位を取得または設定します。
        /// </summary>
        public CalibrationUnit XUnit
        {
            get { return this.segment.XUnit; }
            set { this.segment.XUnit = value; }
        }
        /// <summary>
        /// Y単位を取得または設定します。
        /// </summary>
        public CalibrationUnit YUnit
        {
            get { return this.segment.YUnit; }
            set { this.segment.YUnit = value; }
        }

        public LineRoi DrawingLine
        {
            get
            {
                return this.segment.DrawingLine;
            }
        }

        /// <summary>
        /// 図形を描画します。
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(ProfileChartGraphics g)
        {
            this.segment.Color = this.Color;
            this.segment.Style = this.Style;
            this.segment.Thickness = this.Thickness;
            this.segment.Draw(g);


            //線位置情報の設定
            this.DrawingStartPos = this.segment.DrawingStartPos;
            this.DrawingEndPos = this.segment.DrawingEndPos;

            // With nothing visible after clipping, or a zero-length drawn line, there is no
            // direction for the heads, so only the segment is drawn.
            if (this.segment.ClipDrawingLine.Length <= 0)
            {
                return;
            }

            LineRoi drawingLine = this.segment.DrawingLine;

            if (drawingLine.Length <= 0)
            {
                return;
            }

            if ((!this.startCapVisible) && (!this.endCapVisible))
            {
                return;
            }

            //矢印付き線の属性で矢尻を描画する。
            Point start = drawingLine.Start;
            Point end = drawingLine.End;

            // Cap length is the scaled default but at most half the drawn length, so two heads on
            // a short line do not overlap. Example: a 15-pixel line caps at 7 after integer
            // division.
            int defaultCapSize = M3DApplicationScale.GetProfileChartFigureDrawingSize(ChartArrowLine.DefaultArrowSize);

            int capSize = Math.Min(drawingLine.Length / 2, defaultCapSize);


            Tee.Drawing.ChartPen prevPen = g.Graphics.Pen;
            using (Tee.Drawing.ChartPen pen = new Tee.Drawing.ChartPen(this.Color))
            {
                pen.Width = (int)Math.Round(this.Thickness, MidpointRounding.AwayFromZero);
                pen.Style = this.Style;

                g.Graphics.Pen = pen;
                try
                {
                    if (this.startCapVisible)
                    {
                        // For the start cap the points are swapped so that the head's tip sits at
                        // the start.
                        ChartArrowLine.DrawArrowCap(g.Graphics, end, start, capSize);
                    }
                    if (this.endCapVisible)
                    {
                        ChartArrowLine.DrawArrowCap(g.Graphics, start, end, capSize);
                    }
                }
                finally
                {
                    g.Graphics.Pen = prevPen;
                }
            }
        }
        private static void DrawArrowCap(Tee.Drawing.Graphics3D _g, System.Drawing.Point _start, System.Drawing.Point _end, int _capSize)
        {
            LineRoiD headLine = new LineRoiD(_start, _end);
            LineRoiD workLine = new LineRoiD(new Point(0, 0), new Point(1, 0));
            // Angle between the direction and +X, made negative when the direction points up in
            // pixels (decreasing Y), giving a signed direction angle.
            double angle = LineRoiD.GetAngle(headLine, workLine);

            if (headLine.Start.Y > headLine.End.Y)
            {
                angle *= -1;
            }

            // Barbs are placed at the direction angle minus and plus 135 degrees, each capSize
            // long from the tip. Example: a line heading +X (angle 0) gets barbs at −135 and +135
            // degrees, pointing back and out to either side.
            double a = angle - ChartArrowLine.ArrowAngle;
            double b = angle + ChartArrowLine.ArrowAngle;

            Point p1 = MathUtility.GetArcPosition(_end, a, _capSize);
            Point p2 = MathUtility.GetArcPosition(_end, b, _capSize);

            _g.Line(_end, p1);
            _g.Line(_end, p2);
        }
    }
}
