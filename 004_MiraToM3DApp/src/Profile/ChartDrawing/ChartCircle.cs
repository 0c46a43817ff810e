/*
 * Draws a circle whose center and radius are given in one calibration unit onto a chart whose axes
 * may use other units, so the result can appear as an ellipse. The circle is rendered as two
 * polylines, the half above and the half below the center, sampled once per pixel column across
 * the part of its width that lies in the plot area. A local function maps a chart X value back to
 * the circle's unit, solves for the half-chord, and returns the two pixel Y values. The point
 * arrays actually drawn are kept in DrawingTopPoints and DrawingBottomPoints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common.Utility;
using Tee = Steema.TeeChart;
namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// 円のクラス。
    /// </summary>
    class ChartCircle : ChartLine
    {
        private PointD center = PointD.Empty;
        private double radius;
        private CalibrationUnit unit = CalibrationUnit.Image;

        /// <summary>
        /// 図形の中心点を取得または設定します。
        /// </summary>
        public PointD Center
        {
            get { return this.center; }
            set { this.center = value; }
        }
        /// <summary>
        /// 図形の半径を取得または設定します。
        /// </summary>
        public double Radius
        {
            get { return this.radius; }
            set { this.radius = value; }
        }

        /// <summary>
        /// 図形の座標情報の単位を取得または設定します。
        /// </summary>
        public CalibrationUnit Unit
        {
            get { return this.unit; }
            set { this.unit = value; }
        }

        /// <summary>
        /// 図形を描画する時の始点の正のY方向に描画している座標を配列で取得します。
        /// </summary>
        public Point[] DrawingTopPoints
        {
            get;
            private set;
        }

        /// <summary>
        /// 図形を描画する時の始点の負のY方向に描画している座標を配列で取得します。
        /// </summary>
        public Point[] DrawingBottomPoints
        {
            get;
            private set;
        }


        /// <summary>
        /// 図形を描画します。
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(ProfileChartGraphics g)
        {
            // Reset first so that an early return, or a half that is not drawn, leaves null
            // instead of the previous draw's points.
            this.DrawingTopPoints = null;
            this.DrawingBottomPoints = null;

            //X,Y単位
            CalibrationUnit unit1 = g.XAxisUnit;
            CalibrationUnit unit2 = g.YAxisUnit;


            //1.円を各辺に対して接する矩形座標群を求めて、グラフの表示領域と比較し、描画するかどうか求める。
            double l1 = Calibration.Convert((this.center.X - this.radius), this.unit, unit1);//変換後のX値
            double l2 = Calibration.Convert((this.center.X + this.radius), this.unit, unit1);
            double t1 = Calibration.Convert((this.center.Y - this.radius), this.unit, unit2);//変換後のY値
            double t2 = Calibration.Convert((this.center.Y + this.radius), this.unit, unit2);

            RectangleD displayRectangle = g.DisplayBoundsValue;

            double displayLeft = displayRectangle.Left;
            double displayRight = displayRectangle.Right;
            double displayTop = displayRectangle.Top;
            double displayBottom = displayRectangle.Bottom;

            if ((l2 < displayLeft) || (l1 > displayRight) ||
                (t2 < displayTop) || (t1 > displayBottom))
            {
                return;
            }

            //円の左右端の描画X座標
            int l1Position = g.CalcXPosValue(l1);
            int rx = g.CalcXPosValue(l2);

            //変換した表示エリアチェック
            Rectangle  displayChartRect = g.DisplayChartBounds;
            int displayChartLeft = displayChartRect.Left;
            int displayChartRight = displayChartRect.Right;

            //円の中心のY値と表示範囲から、上側・下側の円弧を描画するかどうかを判定する
            double y = Calibration.Convert(this.center.Y, this.unit, unit2);
            // The upper half (center Y plus the half-chord) cannot be visible once the center is
            // already past displayBottom, and the lower half cannot once it is before displayTop.
            // A half judged not drawable gets pixel Y 0 and is never drawn.
            bool DrawableTop = (y <= displayBottom);
            bool DrawableBottom = (y >= displayTop);


            double radius2 = Math.Pow(this.radius, 2);

            //円の中心の描画Y座標
            int centerYPosition = g.CalcYPosValue(y);


            // Returns null for an X value outside the circle. Example: center (0,0), radius 5 and
            // X 3 give 25−9=16, half-chord 4, so Y values 4 and −4; X 6 gives a negative value and
            // null.
            var func = new Func<double, int[]>((dXOnChart) =>//値単位
            {
                double x = Calibration.Convert(dXOnChart, unit1, this.unit);//X値
                double i = radius2 - Math.Pow((x - this.center.X), 2);

                if (i < 0)
                {
                    return null;
                }

                var q = Math.Sqrt(i);

                if (double.IsNaN(q))
                {
                    return null;
                }

                var YTop = Calibration.Convert(q + this.center.Y, this.unit, unit2);
                var YBottom = Calibration.Convert(this.center.Y - q, this.unit, unit2);
                var YTopPos = DrawableTop ? g.CalcYPosValue(YTop) : 0;
                var YBottomPos = DrawableBottom ? g.CalcYPosValue(YBottom) : 0;

                return new int[] { YTopPos, YBottomPos };
            });

            List<Point> toplist = new List<Point>();//描画座標
            List<Point> bottomlist = new List<Point>();//描画座標

            // Columns start from the later of the plot's left edge and the circle's left edge.
            var scopeStart = Math.Max(displayChartLeft, l1Position);


            // Left end: if the circle's leftmost point is visible, both halves start there at
            // center height. Otherwise they start at the plot's left edge at the circle's height
            // there, or not at all if that edge misses the circle.
            if (l1 >= displayLeft)
            {
                toplist.Add(new Point(l1Position, centerYPosition));
                bottomlist.Add(new Point(l1Position, centerYPosition));
            }
            else
            {
                var hintValue = displayLeft;

                int[] posistons = func(hintValue);
                if (posistons != null)
                {
                    toplist.Add(new Point(displayChartLeft, posistons[0]));
                    bottomlist.Add(new Point(displayChartLeft, posistons[1]));
                }
            }

            var scopeEnd = Math.Min(displayChartRight, rx);
            // Only interior columns are sampled, since both ends are added separately. The loop
            // stops at the first column that falls outside the circle.
            for (int x = scopeStart + 1; x < scopeEnd; x++)
            {
                double value = g.CalcXPosPoint(x);

                var posisitons = func(value);

                if (posisitons == null)
                {
                    break;
                }

                toplist.Add(new Point(x, posisitons[0]));

                bottomlist.Add(new Point(x, posisitons[1]));
            }

            // The right end mirrors the left end, using the plot's right edge when the circle
            // extends past it.
            if (l2 <= displayRight)
            {
                toplist.Add(new Point(rx, centerYPosition));
                bottomlist.Add(new Point(rx, centerYPosition));
            }

            else
            {
                var hintValue = displayRight;

                int[] posisitons = func(hintValue);
                if (posisitons != null)
                {
                    toplist.Add(new Point(displayChartRight, posisitons[0]));
                    bottomlist.Add(new Point(displayChartRight, posisitons[1]));
                }
            }

            Tee.Drawing.ChartPen prevPen = g.Graphics.Pen;

            Tee.Drawing.ChartPen ChartPen = null;

            try
            {

                ChartPen = new Tee.Drawing.ChartPen(this.Color);
                ChartPen.Width = (int)Math.Round(this.Thickness, MidpointRounding.AwayFromZero);
                ChartPen.Style = this.Style;
                g.Graphics.Pen = ChartPen;

                // A half needs at least two points to form a polyline.
                if (DrawableTop && toplist.Count >= 2)
                {

                    this.DrawingTopPoints = toplist.ToArray();
                    g.Graphics.Polyline(0, toplist.ToArray());
                }

                if (DrawableBottom && bottomlist.Count >= 2)
                {
                    this.DrawingBottomPoints = bottomlist.ToArray();
                    g.Graphics.Polyline(0, bottomlist.ToArray());
                }
            }
            finally
            {
                // The pen is restored and disposed in finally; it is still null if its
                // construction threw.
                g.Graphics.Pen = prevPen;

                if (ChartPen != null)
                {
                    ChartPen.Dispose();
                }

            }
        }
    }
}
