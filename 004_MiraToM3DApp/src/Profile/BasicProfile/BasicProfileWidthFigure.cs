/*
 * Draws the width of a basic profile result as a horizontal double-headed arrow between the X
 * positions of the profile line's two vertical cursors, with a label showing the width value. Draw
 * caches the left and right positions in the chart's X unit and places the label once near the
 * bottom of the plot area, at the middle of the span. It then draws the arrow at the label's Y, so
 * a label dragged up or down carries the arrow with it. label_LocationChanging keeps the label
 * horizontally between the arrow's ends.
 */
using System;
using System.Text;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;
using Logging;

namespace MiraTo.M3DApp.Profile.BasicProfile
{
    /// <summary>
    /// 基本プロファイル計測の横線計測値を描画する図形。
    /// </summary>
    internal class BasicProfileWidthFigure : IMeasurementValueFigure
    {
        /// <summary>ラベル</summary>
        private ChartLabel label;
        /// <summary>幅計測値を持った計測結果</summary>
        private ProfileResult result;
        /// <summary>
        /// Arrow from x1 to x2; its ends bound the label in label_LocationChanging.
        /// </summary>
        private ChartArrowLine measurementLine;
        private bool visible = true;
        /// <summary>
        /// X axis unit of x1 and x2; a change of unit forces recomputation in Draw.
        /// </summary>
        private CalibrationUnit xUnit;
        /// <summary>
        /// Left and right cursor positions in xUnit; x1 is never greater than x2.
        /// </summary>
        private double x1;
        private double x2;
        private bool isPointed = false;
        /// <summary>
        /// Set after the first draw, after which the label position is not recalculated.
        /// </summary>
        private bool labelDrew = false;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BasicProfileWidthFigure(ProfileResult _result)
        {
            this.label = new ChartLabel();
            // The text sits above its location, which is placed a margin up from the plot area's
            // bottom edge.
            this.label.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label.LocationChanging +=
                new EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);

            this.measurementLine = new ChartArrowLine();
            this.measurementLine.StartCapVisible = true;
            this.measurementLine.EndCapVisible = true;
            this.result = _result;
        }
        /// <summary>
        /// 表示されるか。
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }
        /// <summary>
        /// 値のラベル
        /// </summary>
        public ChartLabel Label { get { return this.label; } }
        /// <summary>
        /// ポイントされているか。
        /// </summary>
        public bool IsPointed
        {
            get { return isPointed; }
            set { isPointed = value; }
        }
        /// <summary>
        /// 線の太さ。
        /// </summary>
        public float Thickness
        {
            get { return this.measurementLine.Thickness; }
            set { this.measurementLine.Thickness = value; }
        }
        /// <summary>
        /// 色
        /// </summary>
        public Color Color
        {
            get { return this.measurementLine.Color; }
            set { this.measurementLine.Color = value; }
        }
        /// <summary>
        /// 描画する。
        /// </summary>
        public void Draw(ProfileChartGraphics g)
        {
            //計測線情報を計算する。
            if (!this.label.Visible)
            {
                // Only the label's visibility is checked; Draw does not read the Visible property.
                return;
            }
            if (!labelDrew || g.XAxisUnit != this.xUnit)
            {
                //描画中の単位を記憶しておく。

                //カーソルの座標値
                int cursor1 = result.ProfileLine.VerticalCursor1;
                // The cursors are indices that IndexToX maps to positions in the XY calibration
                // unit. For example, values 12 and 4 become x1 = 4 and x2 = 12.
                int cursor2 = result.ProfileLine.VerticalCursor2;
                //カーソルの座標値に対応する計測結果画像上の表示軸の値
                double value1 = result.IndexToX(cursor1);
                double value2 = result.IndexToX(cursor2);

                x1 = Math.Min(value1, value2);
                x2 = Math.Max(value1, value2);
                //単位の異なる場合は変換する。
                if (g.XAxisUnit != this.result.XYCalibration.Unit)
                {
                    // Converted from the XY calibration unit into the unit shown on the X axis.
                    x1 = Calibration.Convert(x1, this.result.XYCalibration.Unit, g.XAxisUnit);
                    x2 = Calibration.Convert(x2, this.result.XYCalibration.Unit, g.XAxisUnit);
                }
                this.xUnit = g.XAxisUnit;
            }

            //ラベルを描画する --------------------------------------

            //値の文字列
            MeasurementValue value = result.Width;
            string valueString = MeasurementValueStringMaker.GetMeasurementValueString(value.Value);
            this.label.Text = string.Format("{0}{1}", valueString, value.Unit);

            if (!labelDrew)
            {
                // The label's height in pixels decides how far up from the bottom it must sit in
                // order to fit.
                Size labelDrawSize = this.label.MeasureDrawSize(g);

                // Screen Y pixel: the bottom of the plot area minus the label height minus a 10
                // pixel margin; CalcYPosPoint then turns it into a Y axis value.
                int bottomDrawPosY = g.DisplayChartBounds.Bottom - labelDrawSize.Height - 10;
                //labelPosは線の範囲の真ん中とする。
                double labelPosX = (x2 - x1) / 2 + x1;
                //labelPosは下から10の位置として考える。(10はとりあえず、将来の拡張性を担保に設計しました。)
                double bottomValuePosX = g.CalcYPosPoint(bottomDrawPosY);

                //表示位置の自動計算時はイベントを飛ばさない。
                this.label.LocationChanging -= new EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);
                // With x1 = 4 and x2 = 12 the label goes to X = 8. The handler is detached so the
                // clamp does not touch this placement.
                this.label.Location = new PointD(labelPosX, bottomValuePosX);
                this.label.LocationChanging +=
                    new EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);
                // The label's units match the axis units its location was computed in.
                this.label.XUnit = g.XAxisUnit;
                this.label.YUnit = g.YAxisUnit;
            }
            else
            {
                //描画する。
                this.label.Draw(g);
            }
            
            //ここまできて、Locationが確定しているので、このタイミングで線を描く。
            PointD start = new PointD(this.x1, this.label.Location.Y);
            PointD end = new PointD(this.x2, this.label.Location.Y);
            // The arrow spans x1 to x2 at the label's current Y.
            this.measurementLine.Line = new MiraTo.D2Model.Roi.LineRoiD(start, end);
            this.measurementLine.XUnit = g.XAxisUnit;
            this.measurementLine.YUnit = g.YAxisUnit;
            this.measurementLine.Draw(g);

            // Drawn after the arrow so the label lies on top.
            this.label.Draw(g);

            labelDrew = true;
        }
        /// <summary>
        /// ラベル座標変更中イベント。
        /// </summary>
        void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            //YにはUIからのイベントなので座標移動は指定しない。
            PointD location = e.NewLocation;
            //Xには端点間以外への移動させない。
            location.X = Math.Min(this.measurementLine.Line.End.X, location.X);
            // Clamps X to [Start.X, End.X], which is [x1, x2]. For example, a drag to X = 15 with
            // a span of 4 to 12 stops at 12.
            location.X = Math.Max(this.measurementLine.Line.Start.X, location.X);
            e.NewLocation = location;
        }
    }
}
