/*
 * Draws the height of a basic profile result as a vertical double-headed arrow between the two
 * measured heights, with a label showing the height value. Draw caches the lower and upper heights
 * in the chart's Y unit and places the label once near the chart's right edge at mid-height. It
 * then draws the arrow at the label's X, so dragging the label sideways moves the arrow with it.
 * label_LocationChanging keeps a dragged label vertically between the arrow's ends.
 */
using System;
using System.Text;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.Profile.BasicProfile
{
    /// <summary>
    /// 基本プロファイル計測の縦線計測値を描画する図形。
    /// </summary>
    internal class BasicProfileHeightFigure : IMeasurementValueFigure
    {
        /// <summary>ラベル</summary>
        private ChartLabel label;
        /// <summary>高さ計測値を持った計測結果</summary>
        private ProfileResult result;
        /// <summary>
        /// Arrow that starts at y1 and ends at y2; label_LocationChanging reads these ends to clamp
        /// the label.
        /// </summary>
        private ChartArrowLine measurementLine;
        private bool visible = true;
        /// <summary>
        /// Y axis unit that y1 and y2 were converted into; a different unit on the next Draw forces
        /// recomputation.
        /// </summary>
        private CalibrationUnit yUnit;
        /// <summary>
        /// Lower and upper measured heights in yUnit; y1 is never above y2.
        /// </summary>
        private double y1;
        private double y2;
        private bool isPointed = false;
        /// <summary>
        /// Set after the first draw; from then on the label keeps its position instead of being
        /// placed automatically.
        /// </summary>
        private bool labelDrew = false;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BasicProfileHeightFigure(ProfileResult _result)
        {
            this.label = new ChartLabel();
            // The text extends to the right of the location, which sits left of the chart's right
            // edge by the label's own width plus a margin.
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
        public ChartLabel Label { get{ return this.label; } }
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
                // Only the label's visibility is checked here; Draw does not read the figure's own
                // Visible property.
                return;
            }
            // Recomputes on the first draw or after the Y axis unit changed. For example, heights
            // 6 and 2 give y1 = 2 and y2 = 6 before conversion.
            if (!labelDrew || g.YAxisUnit != this.yUnit)
            {
                //描画中の単位を記憶しておく。
                double _y1 = this.result.MeasurementHeightY1;
                double _y2 = this.result.MeasurementHeightY2;
                y1 = Math.Min(_y1,_y2);
                y2 = Math.Max(_y1,_y2);
                //単位の異なる場合は変換する。
                if (g.YAxisUnit != this.result.ZCalibration.Unit)
                {
                    // Heights are held in the Z calibration unit and are converted into the unit
                    // the Y axis shows.
                    y1 = Calibration.Convert(y1, this.result.ZCalibration.Unit, g.YAxisUnit);
                    y2 = Calibration.Convert(y2, this.result.ZCalibration.Unit, g.YAxisUnit);
                }
                this.yUnit = g.YAxisUnit;
            }

            //ラベルを描画する --------------------------------------

            //値の文字列
            MeasurementValue value = result.Height;
            string valueString = MeasurementValueStringMaker.GetMeasurementValueString(value.Value);
            this.label.Text = string.Format("{0}{1}", valueString, value.Unit);

            if (!labelDrew)
            {
                // The label's pixel size decides how far left of the right edge the label must
                // start in order to fit.
                Size labelDrawSize = this.label.MeasureDrawSize(g);
                
                // Screen X pixel: the right edge of the plot area minus the label width minus a 10
                // pixel margin, then converted to an X axis value.
                int leftDrawPosY = g.DisplayChartBounds.Right - labelDrawSize.Width - 10;
                //labelPosは右端から10の位置として考える。(10はとりあえず、将来の拡張性を担保に設計しました。)
                double leftValuePosX = g.CalcXPosPoint(leftDrawPosY);
                //高さラインは上下範囲の真ん中とする。
                double labelPosY = (y2 - y1) / 2 + y1;

                //表示位置の自動計算時はイベントを飛ばさない。
                this.label.LocationChanging -= new EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);
                // Placed while the handler is detached, so the clamp does not act on the automatic
                // position. For example, y1 = 2 and y2 = 6 put the label at Y = 4.
                this.label.Location = new PointD(leftValuePosX, labelPosY);
                this.label.LocationChanging +=
                    new EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);
                // The label is told which units its location is in, matching the axis units used
                // to compute it.
                this.label.XUnit = g.XAxisUnit;
                this.label.YUnit = g.YAxisUnit;
            }
            else
            {
                //描画する。
                this.label.Draw(g);
            }

            //ここまできて、Locationが確定しているので、このタイミングで線を描く。
            PointD start = new PointD(this.label.Location.X, this.y1);
            PointD end = new PointD(this.label.Location.X, this.y2);
            // The arrow runs vertically at the label's current X from y1 to y2, so it follows a
            // label dragged sideways.
            this.measurementLine.Line = new MiraTo.D2Model.Roi.LineRoiD(start, end);
            this.measurementLine.XUnit = g.XAxisUnit;
            this.measurementLine.YUnit = g.YAxisUnit;
            this.measurementLine.Draw(g);

            // Drawn last so the label lies over the arrow.
            this.label.Draw(g);
            labelDrew = true;
        }
        /// <summary>
        /// ラベル座標変更中イベント。
        /// </summary>
        void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            //XにはUIからのイベントなので座標移動は指定しない。
            PointD location = e.NewLocation;
            //Yには端点間以外への移動させない。
            location.Y = Math.Min(this.measurementLine.Line.End.Y, location.Y);
            // Clamps Y to [Start.Y, End.Y], which is [y1, y2]. For example, a drag to 7.5 with
            // heights 2 and 6 stops at 6. X is left as proposed.
            location.Y = Math.Max(this.measurementLine.Line.Start.Y, location.Y);
            e.NewLocation = location;
        }
    }
}
