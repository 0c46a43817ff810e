/*
 * Converts a size given in screen pixels into the matching span in chart data units. It maps three
 * screen points through the chart control, and comes in a float version and a double version.
 */
using System;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.Profile
{
    // 断面対応のGUI向けのいろいろな補助処理
    internal static class ProfileChartUtility
    {
        // チャートコントロール上の表示物の仕様を、チャートデータの値に変換
        public static System.Drawing.SizeF ConvertToChartValue(MiraTo.M3DUI.Profile.ChartControlSet chartControl, System.Drawing.Size sizeOnScreen)
        {
            System.Drawing.Size scrSize = sizeOnScreen;
            // Maps the origin, (width, 0) and (0, height) to chart values. The X span comes from
            // the first two points and the Y span from the origin and the third point. Math.Abs
            // keeps both spans positive whichever way the axes run. For example, if 100 px maps
            // from 0.0 to 2.5 on X, the width is 2.5.
            System.Drawing.Point p0 = new System.Drawing.Point(0, 0);
            System.Drawing.Point p1 = new System.Drawing.Point(scrSize.Width, 0);
            System.Drawing.Point p2 = new System.Drawing.Point(0, scrSize.Height);
            System.Drawing.PointF v0 = chartControl.PositionToValue(p0);
            System.Drawing.PointF v1 = chartControl.PositionToValue(p1);
            System.Drawing.PointF v2 = chartControl.PositionToValue(p2);
            return new System.Drawing.SizeF(Math.Abs(v0.X - v1.X), Math.Abs(v0.Y - v2.Y));
        }
        /// <summary>
        /// Takes the same three steps through PositionToValueD, so the spans stay in double
        /// precision.
        /// </summary>
        public static SizeD ConvertToChartValueD(MiraTo.M3DUI.Profile.ChartControlSet chartControl, System.Drawing.Size sizeOnScreen)
        {
            System.Drawing.Size scrSize = sizeOnScreen;
            System.Drawing.Point p0 = new System.Drawing.Point(0, 0);
            System.Drawing.Point p1 = new System.Drawing.Point(scrSize.Width, 0);
            System.Drawing.Point p2 = new System.Drawing.Point(0, scrSize.Height);
            PointD v0 = chartControl.PositionToValueD(p0);
            PointD v1 = chartControl.PositionToValueD(p1);
            PointD v2 = chartControl.PositionToValueD(p2);
            return new SizeD(Math.Abs(v0.X - v1.X), Math.Abs(v0.Y - v2.Y));
        }
    }
}
