/*
 * Draws an ExtendSerrationCircle on the profile chart. It draws the circle itself, an arrow whose
 * length equals the radius pointing from the center toward the label point, and the radius text at
 * the label point. Draw converts every circle value into one common unit taken from the profile's
 * XY and Z units and does the geometry in that unit. It then converts X back to the XY unit and Y
 * to the Z unit before mapping to screen positions. CurrentProfileResult must be set before Draw,
 * which reads its calibrations.
 */
using System;
using System.Drawing;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Tools;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extend.SyteVex;
using MiraTo.M3DUI;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.Profile;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    class ExtendSerrationCircleDrawer
    {
        private ProfileResult currentProfileResult;
        private readonly ChartControlSet chartControl;
        private readonly ExtendProfileSetting setting;
        private readonly ExtendSerrationCircle circle;

        public ExtendSerrationCircleDrawer(ExtendProfileSetting _setting, ChartControlSet _chartControl, ExtendSerrationCircle _circle)
        {
            this.setting = _setting;
            this.chartControl = _chartControl;
            this.circle = _circle;
        }

        public ProfileResult CurrentProfileResult
        {
            set { currentProfileResult = value; }
        }

        public void Draw(Graphics3D g)
        {
            CalibrationUnit xyUnit = currentProfileResult.XYCalibration.Unit;
            CalibrationUnit zUnit = currentProfileResult.ZCalibration.Unit;
            // The two units are compared as enum values, and whichever has the lower value becomes
            // the common unit for all the geometry below, so X and Y distances share one scale.
            CalibrationUnit minUnit = xyUnit <= zUnit ? xyUnit : zUnit;

            #region 座標位置等の計算を行う

            //半径の計算
            double rad = Calibration.Convert((double)circle.Radius, circle.RadiusUnit, minUnit);

            //円の中心計算
            double centerX = Calibration.Convert(circle.Center.X, circle.XUnit, minUnit);
            double centerY = Calibration.Convert(circle.Center.Y, circle.YUnit, minUnit);
            PointF center = new PointF((float)centerX, (float)centerY);

            //半径表示線の終点
            double pointX = Calibration.Convert(circle.RadiusLabelLocation.X, circle.XUnit, minUnit);
            double pointY = Calibration.Convert(circle.RadiusLabelLocation.Y, circle.YUnit, minUnit);
            // The label location is stored as an offset from the center, so the end point is the
            // center plus that offset.
            PointF point = new PointF((float)(pointX + centerX), (float)(pointY + centerY));

            #endregion

            // The caller's pen is restored in finally before the using block disposes the
            // temporary one, so the graphics object is not left holding the disposed pen.
            ChartPen oldPen = g.Pen;
            using (ChartPen pen = new ChartPen(oldPen.Color))
            {
                g.Pen = pen;
                try
                {
                    #region 円の描画
                    g.Pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(setting.Circle.Width);
                    g.Pen.Style = setting.Circle.Style;
                    //ポイント状態であればポイント色を、そうでなければ通常状態の色で描画する
                    if (circle.IsMousePoint) g.Pen.Color = setting.PointedColor;
                    else g.Pen.Color = setting.Circle.Color;

                    //円を描く
                    ProfileUtility.DrawCircle(chartControl, g, center, rad, minUnit, xyUnit, zUnit);
                    #endregion

                    #region 半径表示線を描く

                    //中心とターゲット地点が違う場合だけ描く
                    if (center != point)
                    {

                        //カーソルの線
                        LineRoiF line = new LineRoiF(center, point);


                        // The center-equals-point check above keeps line.Length from being zero
                        // here. p2 lies on the line from the center toward the label point, at
                        // distance rad from the center. For example, center (0,0), label point
                        // (6,8) and rad 5 give length 10, scale 0.5 and p2 (3,4), so the arrow
                        // ends on the circle.
                        double scale = Math.Abs(rad / line.Length); //カーソルの線と半径の割合を求める
                        //カーソルの線を半径で 割った座標を求める
                        PointF p2 = new PointF((float)(line.Start.X - (line.Start.X - line.End.X) * scale),
                                                (float)(line.Start.Y - (line.Start.Y - line.End.Y) * scale));

                        // Converts back from the common unit to axis units, X in the XY unit and Y
                        // in the Z unit, because ValueToPosition takes chart values.
                        float sX = (float)Calibration.Convert(line.Start.X, minUnit, xyUnit);
                        float sY = (float)Calibration.Convert(line.Start.Y, minUnit, zUnit);
                        float eX = (float)Calibration.Convert(p2.X, minUnit, xyUnit);
                        float eY = (float)Calibration.Convert(p2.Y, minUnit, zUnit);

                        //矢印を描く
                        ExtendProfileUtility.DrawLine(g, chartControl.ValueToPosition(new PointF(sX, sY)), chartControl.ValueToPosition(new PointF(eX, eY)),
                            System.Drawing.Drawing2D.LineCap.NoAnchor, System.Drawing.Drawing2D.LineCap.ArrowAnchor, setting.CircleArrowSize);
                    }
                    #endregion

                    #region 半径の数値を描く
                    // The offset is added to the center in the circle's own units before
                    // conversion, which relies on both points using XUnit for X and YUnit for Y.
                    double x = Calibration.Convert(circle.RadiusLabelLocation.X + circle.Center.X, circle.XUnit, xyUnit);
                    double y = Calibration.Convert(circle.RadiusLabelLocation.Y + circle.Center.Y, circle.YUnit, zUnit);

                    Point pos = chartControl.ValueToPosition(new PointF((float)x, (float)y));
                    //文字列と位置を直接指定して文字列を描画する
                    ProfileUtility.TextOut(g, circle.RadiusLabelText, pos, M3DApplicationScale.ScaleFont(setting.LabelFont));

                    #endregion
                }
                finally
                {
                    g.Pen = oldPen;
                }
            }
        }
    }
}
