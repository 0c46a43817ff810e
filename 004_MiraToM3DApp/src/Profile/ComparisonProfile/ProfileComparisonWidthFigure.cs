/*
 * Draws a double-headed horizontal arrow between the profile line's two vertical cursors, together
 * with a label showing the comparison result's width placed near the bottom of the chart. The
 * cursor indices are converted to X values, sorted into x1 and x2, and cached; they are recomputed
 * only on the first draw or when the X axis unit changes. The label is positioned only on the
 * first Draw, centred over the arrow, and after that Draw leaves its location alone. The arrow
 * follows the label's Y, and label_LocationChanging clamps every later move so that the label's X
 * stays between the arrow's ends.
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
    /// プロファイル比較　幅図形
    /// </summary>
    class ProfileComparisonWidthFigure : IMeasurementValueFigure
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
        /// X軸単位
        /// </summary>
        private CalibrationUnit xUnit;

        /// <summary>
        /// X1
        /// </summary>
        private double x1;

        /// <summary>
        /// X2
        /// </summary>
        private double x2;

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
        /// ProfileComparisonWidthFigure クラスの新しいインスタンスを構築します。
        /// </summary>
        /// <param name="_result">プロファイル結果</param>
        public ProfileComparisonWidthFigure(ProfileResult _result)
        {
            // ラベル初期化
            label = new ChartLabel();
            label.TextAlign = ContentAlignment.BottomCenter;
            // Moves of the label are clamped to the arrow's horizontal span by this handler.
            label.LocationChanging += label_LocationChanging;

            // 測定線初期化
            measurementLine = new ChartArrowLine();
            // Arrowheads at both ends mark the two cursor positions.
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
            if (!this.labelDrew || g.XAxisUnit != xUnit)
            {
                // The arrow's ends come from the profile line's vertical cursor indices, not from
                // a value stored on the comparison result.
                int x1 = this.result.ProfileLine.VerticalCursor1;
                int x2 = this.result.ProfileLine.VerticalCursor2;

                // 位置を求める
                double X1 = this.result.IndexToX(x1);
                double X2 = this.result.IndexToX(x2);
                // The ends are sorted so that x1 is always the smaller value, which the clamp
                // relies on. For example, X values of 8 and 3 give x1 = 3 and x2 = 8.
                this.x1 = Math.Min(X1, X2);
                this.x2 = Math.Max(X1, X2);
                
                // 座標軸単位に合わせる
                if (g.XAxisUnit != result.XYCalibration.Unit)
                {
                    // The X values are treated as being in the XY calibration unit and are
                    // converted to the unit the X axis currently shows.
                    this.x1 = Calibration.Convert(this.x1, result.XYCalibration.Unit, g.XAxisUnit);
                    this.x2 = Calibration.Convert(this.x2, result.XYCalibration.Unit, g.XAxisUnit);
                }
                // The unit is cached so that later draws in the same unit skip the recomputation.
                this.xUnit = g.XAxisUnit;
            }
            
            MeasurementValue valWidth = this.result.ComparisonResult.Width;
            
            string valueString = MeasurementValueStringMaker.GetMeasurementValueString(valWidth.Value);

            //表示テキスト
            this.label.Text = string.Format("{0}{1}", valueString, valWidth.Unit);

            // ラベルの位置設定
            if (!this.labelDrew)
            {
                // 描画範囲
                Size labelSize = label.MeasureDrawSize(g);
                // ラベルのY座標
                int labelY = g.DisplayChartBounds.Bottom - labelSize.Height - 10;
                // 線の中央
                double centerPoiX = (x2 - x1) / 2 + x1;

                // The label's bottom edge sits 10 pixels above the chart's bottom edge and its X
                // is the arrow's midpoint. For example, Bottom = 500 and a label height of 20 give
                // 470 pixels, and x1 = 1 with x2 = 4 gives a centre of 2.5.
                double labelPoiY = g.CalcYPosPoint(labelY);

                // The handler is detached while the initial position is set, because the clamp
                // reads measurementLine.Line, which is built only later in this Draw.
                label.LocationChanging -= label_LocationChanging;
                label.Location = new PointD(centerPoiX, labelPoiY);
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
            measurementLine.Line = new LineRoiD(x1, label.Location.Y, x2, label.Location.Y);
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
            // 測定線の横幅制限
            PointD newValue = e.NewLocation;
            // The label's X is clamped to the range from Start.X (x1) to End.X (x2). With x1 = 3
            // and x2 = 8, a drag to 10 becomes 8 and a drag to 1 becomes 3.
            newValue.X = Math.Min(this.measurementLine.Line.End.X, newValue.X);
            newValue.X = Math.Max(this.measurementLine.Line.Start.X, newValue.X);

            e.NewLocation = newValue;
        }

        #endregion
    }
}
