/*
 * Draws a circular arc whose center, radius and angles are already in drawing (pixel) coordinates,
 * and records the pixel positions where it begins and ends. Angles are kept in radians and
 * converted to degrees only for the chart graphics call. The chart's previous pen is put back even
 * if drawing throws.
 */
using System;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common.Utility;
using Tee = Steema.TeeChart;


namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// プロファイル測定線に表示される円弧のクラス。
    /// </summary>
    class ChartArc : ChartLine
    {
        /// <summary>
        /// Drawing-space state set by the caller before Draw. The center and radius are truncated
        /// to ints for the bounding box, and both angles are in radians.
        /// </summary>
        private PointD drwaingCenter;
        private double drwaingRadius;
        private double drwaingStartAngle;
        private double drwaingSweepAngle;
        /// <summary>
        /// 実際に円弧を描く中心点を取得または設定します。
        /// </summary>
        public PointD DrwaingCenter
        {
            get { return this.drwaingCenter; }
            set { this.drwaingCenter = value; }
        }
        /// <summary>
        /// 実際に円弧を描く半径を取得または設定します。
        /// </summary>
        public double DrwaingRadius
        {
            get { return this.drwaingRadius; }
            set { this.drwaingRadius = value; }
        }
        /// <summary>
        /// 実際に円弧を描く開始時の角度を表す値を取得または設定します。
        /// </summary>
        public double DrwaingStartAngle
        {
            get { return this.drwaingStartAngle; }
            set { this.drwaingStartAngle = value; }
        }
        /// <summary>
        /// 実際に円弧を描く角度を表す値を取得または設定します。
        /// </summary>
        public double DrwaingSweepAngle
        {
            get { return this.drwaingSweepAngle; }
            set { this.drwaingSweepAngle = value; }
        }

        /// <summary>
        /// 図形を描画します。
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(ProfileChartGraphics g)
        {
            Tee.Drawing.ChartPen prevPen = g.Graphics.Pen;

            using (Tee.Drawing.ChartPen pen = new Tee.Drawing.ChartPen(this.Color))
            {
                // Width is the thickness rounded half away from zero, so 1.5 becomes 2 and 2.5
                // becomes 3.
                pen.Width = (int)Math.Round(this.Thickness, MidpointRounding.AwayFromZero);
                pen.Style = this.Style;

                g.Graphics.Pen = pen;
                try
                {
                    // Bounding square of the circle. For example, center (100,50) and radius 20
                    // give (80,30)-(120,70); the casts truncate toward zero.
                    int x0 = (int)(this.drwaingCenter.X - this.drwaingRadius);
                    int y0 = (int)(this.drwaingCenter.Y - this.drwaingRadius);
                    int x1 = (int)(this.drwaingCenter.X + this.drwaingRadius);
                    int y1 = (int)(this.drwaingCenter.Y + this.drwaingRadius);

                    g.Graphics.Arc(x0, y0, x1, y1, (float)MathUtility.RadianToDegree(drwaingStartAngle), (float)MathUtility.RadianToDegree(drwaingSweepAngle));

                    //描画始点
                    {
                        // The start point is the center plus the radius times (cos, sin) of the
                        // start angle. With the numbers above and angle 0 it is (120,50).
                        double tempAngle = drwaingStartAngle;
                      double x = Math.Cos(tempAngle) * drwaingRadius;
                        x += this.drwaingCenter.X;

                        double y = Math.Sin(tempAngle) * drwaingRadius;
                        y += this.drwaingCenter.Y;

                        this.DrawingStartPos = new System.Drawing.Point((int)x, (int)y);
                    }

                    //描画終点
                    {
                    // The end point uses start plus sweep, so it follows the sweep's sign relative
                    // to the start.
                    double tempAngle = drwaingStartAngle + drwaingSweepAngle;
                        double x = Math.Cos(tempAngle) * drwaingRadius;
                        x += this.drwaingCenter.X;

                        double y = Math.Sin(tempAngle) * drwaingRadius;
                        y += this.drwaingCenter.Y;

                        this.DrawingEndPos = new System.Drawing.Point((int)x, (int)y);
                    }
                }
                finally
                {
                    // Restored in finally so that a failure in the arc call does not leave this
                    // pen set on the shared graphics.
                    g.Graphics.Pen = prevPen;
                }
            }
        }
    }
}
