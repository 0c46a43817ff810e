/*
 * Draws a double-headed vertical arrow that spans the comparison result's measured height range,
 * together with a label showing the height value placed near the right edge of the chart. Both
 * ends are computed in data units and cached in y1 and y2; they are recomputed only on the first
 * draw or when the Y axis unit changes. The label is positioned only on the first Draw, and after
 * that Draw leaves its location alone. The arrow follows the label's X, and label_LocationChanging
 * clamps every later move so that the label's Y stays between the arrow's ends.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.ComparisonProfile
{
    /// <summary>
    /// プロファイル比較 高さ図形
    /// </summary>
    class ProfileComparisonHeightFigure : IMeasurementValueFigure
    {
        #region メンバ変数

        /// <summary>
        /// 表示ラベル
        /// </summary>
        private ChartLabel label;

        /// <summary>
        /// プロファイル結果
        /// </summary>
        private ProfileResult result;

        /// <summary>
        /// 測定線
        /// </summary>
        private ChartArrowLine measurementLine;

        /// <summary>
        /// Y軸単位
        /// </summary>
        private CalibrationUnit yUnit;

        /// <summary>
        /// Y1
        /// </summary>
        private double y1;

        /// <summary>
        /// Y2
        /// </summary>
        private double y2;

        /// <summary>
        /// 表示
        /// </summary>
        private bool visible = true;

        /// <summary>
        /// 指定中
        /// </summary>
        private bool isPointed;

        /// <summary>
        /// ラベルを描画済み
        /// </summary>
        private bool labelDrew;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ProfileComparisonHeightFigure クラスの新しいインスタンスを構築します。
        /// </summary>
        /// <param name="_result">プロファイル結果</param>
        public ProfileComparisonHeightFigure(ProfileResult _result)
        {
            // ラベル初期化
            label = new ChartLabel();
            label.TextAlign = ContentAlignment.MiddleLeft;
            // Moves of the label are clamped to the arrow's vertical span by this handler.
            label.LocationChanging += label_LocationChanging;

            // 測定線初期化
            measurementLine = new ChartArrowLine();
            // Arrowheads at both ends mark the two limits of the measured height.
            measurementLine.StartCapVisible = true;
            measurementLine.EndCapVisible = true;

            // プロファイル結果
            result = _result;

        }

        #endregion

        #region IChartFigure プロパティ

        /// <summary>
        /// 表示状態を取得または設定する
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        #endregion

        #region IMeasurementValueFigure プロパティ

        /// <summary>
        /// ラベルを取得する
        /// </summary>
        public ChartLabel Label
        {
            get
            {
                return label;
            }
        }

        /// <summary>
        /// 指定中を取得または設定する
        /// </summary>
        public bool IsPointed
        {
            get
            {
                return isPointed;
            }
            set
            {
                isPointed = value;
            }
        }

        /// <summary>
        /// 太さを取得または設定する(ピクセル）
        /// </summary>
        public float Thickness
        {
            get
            {
                return measurementLine.Thickness;
            }
            set
            {
                measurementLine.Thickness = value;
            }
        }

        /// <summary>
        /// 図形の色を取得または設定する
        /// </summary>
        public Color Color
        {
            get
            {
                return measurementLine.Color;
            }
            set
            {
                measurementLine.Color = value;
            }
        }

        #endregion

        #region IMeasurementValueFigure メソッド

        /// <summary>
        /// 図形を描画する
        /// </summary>
        /// <param name="g">プロファイルチャートグラフィックス</param>
        public void Draw(ProfileChartGraphics g)
        {
            // Drawing needs both this figure's flag and the label's own Visible flag to be true.
            if (!this.visible || !label.Visible)
            {
                return;
            }

            // 表示単位が異なる場合は再計算
            if (!this.labelDrew || g.YAxisUnit != yUnit)
            {
                // Y1 and Y2 are sorted so that y1 is always the lower value; the clamp in
                // label_LocationChanging depends on this, because the arrow runs from y1 to y2.
                // For example, Y1 = 5 and Y2 = 2 give y1 = 2 and y2 = 5.
                double y1 = result.ComparisonResult.MeasurementHeightY1;
                double y2 = result.ComparisonResult.MeasurementHeightY2;
                this.y1 = Math.Min(y1, y2);
                this.y2 = Math.Max(y1, y2);
                
                // 座標軸単位に合わせる
                if (g.YAxisUnit != result.ZCalibration.Unit)
                {
                    // Both ends are converted from the Z calibration unit to the unit the Y axis
                    // currently shows.
                    this.y1 = Calibration.Convert(this.y1, result.ZCalibration.Unit, g.YAxisUnit);
                    this.y2 = Calibration.Convert(this.y2, result.ZCalibration.Unit, g.YAxisUnit);
                }
                // The unit is cached so that later draws in the same unit skip the recomputation.
                this.yUnit = g.YAxisUnit;
            }
            
            MeasurementValue valWidth = this.result.ComparisonResult.Height;
            
            // The text is rebuilt on every draw: the formatted value followed directly by its
            // unit, with no space between them.
            string valueString = MeasurementValueStringMaker.GetMeasurementValueString(valWidth.Value);

            this.label.Text = string.Format("{0}{1}", valueString, valWidth.Unit);

            // ラベルの位置設定
            if (!this.labelDrew)
            {
                // 描画範囲
                Size labelSize = label.MeasureDrawSize(g);

                // ラベルのX座標
                int labelX = g.DisplayChartBounds.Right - labelSize.Width - 10;
                // The label's left edge is placed 10 pixels plus the label width inside the right
                // edge of the chart, then converted from pixels to an X axis value. For example,
                // Right = 800 and a width of 60 give 730 pixels.
                double labelPoiX = g.CalcXPosPoint(labelX);
                
                // 線の中央
                double centerPoiY = (y2 - y1) / 2 + y1;

                // The handler is detached while the initial position is set, because the clamp
                // reads measurementLine.Line, which is built only later in this Draw.
                label.LocationChanging -= label_LocationChanging;
                label.Location = new PointD(labelPoiX, centerPoiY);
                label.LocationChanging += label_LocationChanging;

                // The label's location is in data units, so its units must match the axes for it
                // to map to the correct pixels.
                label.XUnit = g.XAxisUnit;
                label.YUnit = g.YAxisUnit;
            }
            else
            {
                label.Draw(g);
            }

            // 測定線
            measurementLine.Line = new LineRoiD(label.Location.X, y1, label.Location.X, y2);
            measurementLine.XUnit = g.XAxisUnit;
            measurementLine.YUnit = g.YAxisUnit;

            // 描画
            measurementLine.Draw(g);
            label.Draw(g);


            // From here on, Draw no longer resets the label's location, so a position set by the
            // user is kept.
            this.labelDrew = true;
        }

        #endregion

        #region ラベルイベント処理

        /// <summary>
        /// ラベル表示位置変更イベント処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            // 測定線の縦幅制限
            PointD newValue = e.NewLocation;
            // The label's Y is clamped to the range from Start.Y (y1) to End.Y (y2). With y1 = 2
            // and y2 = 5, a drag to 7 becomes 5 and a drag to 1 becomes 2.
            newValue.Y = Math.Min(this.measurementLine.Line.End.Y, newValue.Y);
            newValue.Y = Math.Max(this.measurementLine.Line.Start.Y, newValue.Y);

            e.NewLocation = newValue;
        }

        #endregion
    }
}
