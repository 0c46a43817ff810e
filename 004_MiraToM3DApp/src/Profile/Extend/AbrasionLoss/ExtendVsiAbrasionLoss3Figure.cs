/*
 * Right-hand variant of the abrasion-loss figure, bound to the result's third loss value, line and
 * label data. By default its label is left-aligned at the vertical middle of the drawn measurement
 * line. A drag keeps it at or right of the line's X and within the line's Y range, mirroring the
 * first variant.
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
    internal class ExtendVsiAbrasionLoss3Figure : ExtendVsiAbrasionLossFigure
    {
        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="result"></param>
        public ExtendVsiAbrasionLoss3Figure(ExtendVsiAbrasionLoss result)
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
                return ContentAlignment.MiddleLeft;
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
                // With a line from (5, 2) to (5, 8) the default is (5, 5), the same point the
                // first variant uses; only the alignment differs.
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
                // Each variant has its own label slot on the result, so the three labels are
                // placed and stored independently.
                return Result.AbrasionLoss3Label;
            }
            set
            {
                Result.AbrasionLoss3Label = value;
            }
        }

        /// <summary>
        /// 測定線を取得します
        /// </summary>
        protected override LineRoiD MeasurementLine
        {
            get
            {
                return Result.AbrasionLoss3Line;
            }
        }

        protected override MiraTo.D3Measurement.MeasurementValue MeasurementValue
        {
            get
            {
                return Result.AbrasionLoss3;
            }
        }

        /// <summary>
        /// ラベルの位置変更要求の通知を受けます
        /// </summary>
        /// <remarks>
        /// Y座標の値は磨耗量線の範囲内に制限し、
        /// X座標の値は Y軸位置、または、Y軸より右の位置 に制限します
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            PointD current = e.NewLocation;
            LineRoiD line = DrawingMeasurementLine;
            // Only rightward moves are kept: against a line at X 5, a request at 3 becomes 5 and 7
            // stays 7.
            current.X = System.Math.Max(line.Start.X, current.X);
            // Building the range from min and max copes with reversed ends; Y 10 against ends 2
            // and 8 clamps to 8.
            double start = System.Math.Min(line.Start.Y, line.End.Y);
            double end = System.Math.Max(line.Start.Y, line.End.Y);
            current.Y = System.Math.Max(current.Y, start);
            current.Y = System.Math.Min(current.Y, end);
            e.NewLocation = current;
        }
    }
}
