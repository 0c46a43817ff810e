/*
 * Left-hand variant of the abrasion-loss figure, bound to the result's first loss value, line and
 * label data. It gives the base class a right-aligned label, placed by default at the vertical
 * middle of the drawn measurement line. While the label is dragged, it keeps X at or left of the
 * line and Y between the line's two ends.
 */
namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using System.Drawing;
    using MiraTo.D2Model;
    using MiraTo.D2Model.Roi;
    using MiraTo.M3DApp.Profile.ChartDrawing;

    /// <summary>
	/// 磨耗損Figureを提供します
	/// </summary>
    internal class ExtendVsiAbrasionLoss1Figure : ExtendVsiAbrasionLossFigure
    {
        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="result"></param>
        public ExtendVsiAbrasionLoss1Figure(ExtendVsiAbrasionLoss result)
            : base(result)
        {
        }

        /// <summary>
        /// 文字列の表示位置を取得します
        /// </summary>
        protected override ContentAlignment LabelTextAlign
        {
            get
            {
                return ContentAlignment.MiddleRight;
            }
        }

        /// <summary>
        /// 文字列の表示位置を取得します
        /// </summary>
        protected override PointD LabelDefaultLocation
        {
            get
            {
                LineRoiD line = DrawingMeasurementLine;
                // Default is the midpoint of the Y ends: a line from (5, 2) to (5, 8) gives (5,
                // 5).
                return new PointD(line.Start.X, (line.Start.Y + line.End.Y) / 2d);
            }
        }

        /// <summary>
        /// グラフ用ラベルデータを取得します
        /// </summary>
        protected override ChartLabelData ChartLabelData
        {
            get
            {
                // Label data lives on the result, so the base constructor reuses a stored
                // placement instead of the default whenever this is non-null.
                return Result.AbrasionLoss1Label;
            }
            set
            {
                Result.AbrasionLoss1Label = value;
            }
        }

        /// <summary>
        /// 測定線を取得します
        /// </summary>
        protected override LineRoiD MeasurementLine
        {
            get
            {
                return Result.AbrasionLoss1Line;
            }
        }

        protected override MiraTo.D3Measurement.MeasurementValue MeasurementValue
        {
            get
            {
                return Result.AbrasionLoss1;
            }
        }

        /// <summary>
        /// ラベルの位置変更要求の通知を受けます
        /// </summary>
        /// <remarks>
        /// Y座標の値は磨耗量線の範囲内に制限し、
        /// X座標の値は ( Y軸位置と同値、または、Y軸より左の位置 ) に制限します
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            PointD current = e.NewLocation;
            LineRoiD line = DrawingMeasurementLine;
            // Only leftward moves are kept: against a line at X 5, a request at 7 becomes 5 while
            // 3 stays 3.
            current.X = System.Math.Min(line.Start.X, current.X);
            // Start and End can come in either order, so the range is rebuilt from min and max;
            // with ends 8 and 2, Y 10 clamps to 8 and Y 1 to 2.
            double start = System.Math.Min(line.Start.Y, line.End.Y);
            double end = System.Math.Max(line.Start.Y, line.End.Y);
            current.Y = System.Math.Max(current.Y, start);
            current.Y = System.Math.Min(current.Y, end);
            e.NewLocation = current;
        }

    }
}
