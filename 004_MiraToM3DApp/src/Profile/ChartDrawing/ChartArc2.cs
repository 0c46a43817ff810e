/*
 * Draws an arc marking an angle whose center, end location and two angles are defined in value
 * space in one calibration unit. The chart scales X and Y separately, so the angles cannot be used
 * on screen as they are. For each angle a distant point is projected from the center and converted
 * to axis units and pixels, and CalcurateDrawArcAngle reads the on-screen start and sweep from the
 * two pixel rays. The pixel distance to Location becomes the radius, and an inner ChartArc,
 * clipped to the plot area, draws the arc and supplies the recorded start and end positions.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.Utility;
namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// 角度の表示を行う円弧を描画します。
    /// </summary>
    class ChartArc2 : ChartLine
    {
        /// <summary>
        /// Reused for every draw. The Drwaing* properties read their values from it, so they
        /// reflect the last successful Draw and hold defaults before one.
        /// </summary>
        private ChartArc arc = new ChartArc();

        /// <summary>
        /// 中心点を取得または設定します。
        /// </summary>
        public PointD Center
        {
            get;
            set;
        }
        /// <summary>
        /// 円弧の位置を取得または設定します。
        /// </summary>
        public PointD Location
        {
            get;
            set;
        }

        /// <summary>
        /// 位置・座標の単位を取得または設定します。
        /// </summary>
        public CalibrationUnit Unit
        {
            get;
            set;
        }

        /// <summary>
        /// 円弧の描画開始角度を取得または設定します。
        /// </summary>
        public double StartAngle
        {
            get;
            set;
        }
        /// <summary>
        /// 円弧の描画終了角度を取得または設定します。
        /// </summary>
        public double EndAngle
        {
            get;
            set;
        }

        /// <summary>
        /// 実際に円弧を描く開始時の角度を表す値を取得します。
        /// </summary>
        public double DrwaingStartAngle
        {
            get { return this.arc.DrwaingStartAngle; }
        }
        /// <summary>
        /// 実際に円弧を描く角度を表す値を取得します。
        /// </summary>
        public double DrwaingSweepAngle
        {
            get { return this.arc.DrwaingSweepAngle; }
        }
        /// <summary>
        /// 実際に円弧を描く中心点を取得します。
        /// </summary>
        public PointD DrwaingCenter
        {
            get { return this.arc.DrwaingCenter; }
        }
        /// <summary>
        /// 実際に円弧を描く半径を取得します。
        /// </summary>
        public double DrwaingRadius
        {
            get { return this.arc.DrwaingRadius; }
        }

        /// <summary>
        /// オブジェクトを描画します。
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(ProfileChartGraphics g)
        {
            // The pixel center needs axis units, so the center is converted when either axis unit
            // differs from Unit.
            PointD center = this.Center;
            //定義した単位と違う場合はここで変換する
            if (g.XAxisUnit != this.Unit || g.YAxisUnit != this.Unit)
            {
                center = CalibrationUtility.Convert(center, this.Unit, this.Unit, g.XAxisUnit, g.YAxisUnit);
            }
            Point p0 = g.ValueToPosition(center); //中心点描画座標
            double startAngle, sweepAngle;    //描画用開始角度と角度

            RectangleD rect = g.DisplayBoundsValue;
            double width = Calibration.Convert(rect.Width, g.XAxisUnit, this.Unit);
            double height = Calibration.Convert(rect.Height, g.YAxisUnit, this.Unit);
            // Projection length is the longer visible side expressed in Unit, so the projected
            // points lie far from the center and whole-pixel rounding barely moves the ray
            // direction.
            double l = Math.Max(width, height);    //表示範囲の幅と高さのうち長い方の長さ。

            // The point is taken along StartAngle from the unconverted Center, because the angle
            // is defined in Unit. Only afterwards is it converted and mapped to pixels.
            double angle = this.StartAngle;
            double x = Math.Cos(angle) * l;
            x += this.Center.X;

            double y = Math.Sin(angle) * l;
            y += this.Center.Y;

            PointD p = CalibrationUtility.Convert(new PointD(x, y), this.Unit, this.Unit, g.XAxisUnit, g.YAxisUnit);
            Point p1 = g.ValueToPosition(p);

            angle = this.EndAngle;
            x = Math.Cos(angle) * l;
            x += this.Center.X;


            y = Math.Sin(angle) * l;
            y += this.Center.Y;

            PointD p2 = CalibrationUtility.Convert(new PointD(x, y), this.Unit, this.Unit, g.XAxisUnit, g.YAxisUnit);
            Point p3 = g.ValueToPosition(p2);


            //弧に相当する2線を作る
            LineRoiD l1 = new LineRoiD(p0, p1);
            LineRoiD l2 = new LineRoiD(p0, p3);

            // If the angles cannot be computed the method returns without drawing, and
            // DrawingStartPos and DrawingEndPos stay as they were.
            try
            {
                CalcurateDrawArcAngle(l1, l2, out startAngle, out sweepAngle);
            }
            catch
            {
                return;
            }
            {
                double radius;//半径(描画座標系)
                // The radius is the pixel distance from the center to Location, so the arc passes
                // through that point on screen.
                PointD q = CalibrationUtility.Convert(this.Location, this.Unit, this.Unit, g.XAxisUnit, g.YAxisUnit);//端点。
                Point p4 = g.ValueToPosition(q);
                radius = Geometrical.CalculateDistance(new PointD(p4.X, p4.Y), new PointD(p0.X, p0.Y));//定義点までの距離

                //円弧を描画する
                arc.Color = this.Color;
                arc.Thickness = this.Thickness;
                arc.DrwaingStartAngle = startAngle;
                arc.DrwaingSweepAngle = sweepAngle;
                arc.DrwaingCenter = new PointD(p0.X, p0.Y);
                arc.DrwaingRadius = radius;


                // チャートの表示部分のみクリッピングする
                g.Graphics.ClearClipRegions();
                try
                {
                    g.Graphics.ClipRectangle(g.DisplayChartBounds);

                    arc.Draw(g);
                }
                finally
                {
                    g.Graphics.UnClip();
                }

                // Copied only after the inner arc has drawn and computed its end positions.
                this.DrawingStartPos = arc.DrawingStartPos;
                this.DrawingEndPos = arc.DrawingEndPos;
            }
        }

        /// <summary>
        /// 2直線がなす角度を求めます。
        /// </summary>
        /// <param name="l1">描画上の図形座標系でないといけない。</param>
        /// <param name="l2"></param>
        /// <param name="startAngle"></param>
        /// <param name="sweepAngle"></param>
        private static void CalcurateDrawArcAngle(LineRoiD l1, LineRoiD l2, out double startAngle, out double sweepAngle)
        {
            double d1 = GetLineAngle(l1);
            double d2 = GetLineAngle(l2);

            // The smaller angle is taken as the start. If the gap exceeds π, the shorter way round
            // passes through 0, so the larger angle becomes the start instead. Example: d1=0.2 and
            // d2=6.0 give a gap of 5.8, so start 6.0 and sweep 2π−5.8≈0.48. The sweep thus never
            // exceeds π.
            startAngle = Math.Min(d1, d2);
            sweepAngle = Math.Abs(d1 - d2);

            if (sweepAngle > Math.PI)
            {
                startAngle = Math.Max(d1, d2);
                sweepAngle = 2 * Math.PI - sweepAngle;
            }
        }

        /// <summary>
        /// 線の角度を取得します。(ラジアン）
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private static double GetLineAngle(LineRoiD line)
        {
            // Angle measured from the +X unit vector. A line pointing to negative Y is mapped to
            // 2π minus that angle, so if GetAngle gives π/4 for direction (1,−1), the result is
            // 7π/4; angles then cover a full turn.
            double angle = LineRoiD.GetAngle(new LineRoiD(0, 0, 1, 0), line);
            if (line.Vector.Y < 0)
            {
                angle = 2 * Math.PI - angle;
            }
            return angle;
        }
    }
}
