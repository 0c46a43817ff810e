/*
 * Middle variant of the abrasion-loss figure, bound to the result's second loss value, line and
 * label data. Its label is anchored by its bottom centre at the line's X and at the larger of the
 * line's two Y ends. A drag may only move it vertically within the line's Y range.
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
    internal class ExtendVsiAbrasionLoss2Figure : ExtendVsiAbrasionLossFigure
    {
        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="result"></param>
        public ExtendVsiAbrasionLoss2Figure(ExtendVsiAbrasionLoss result)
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
                return ContentAlignment.BottomCenter;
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
                // Takes the larger Y, not the start: a line from (5, 8) to (5, 2) still gives (5,
                // 8).
                return new PointD(line.Start.X, System.Math.Max(line.Start.Y, line.End.Y));
            }
        }

        /// <summary>
        /// グラフ用ラベルデータを取得します
        /// </summary>
        protected override ChartLabelData ChartLabelData
        {
            get
            {
                // Read by the base constructor; a non-null value stored on the result overrides
                // the default location.
                return Result.AbrasionLoss2Label;
            }
            set
            {
                Result.AbrasionLoss2Label = value;
            }
        }

        /// <summary>
        /// 測定線を取得します
        /// </summary>
        protected override LineRoiD MeasurementLine
        {
            get
            {
                return Result.AbrasionLoss2Line;
            }
        }

        protected override MiraTo.D3Measurement.MeasurementValue MeasurementValue
        {
            get
            {
                return Result.AbrasionLoss2;
            }
        }

        /// <summary>
        /// ラベルの位置変更要求の通知を受けます
        /// </summary>
        /// <remarks>
        /// Y座標の値は磨耗量線の範囲内に制限し、
        /// X座標の値は Y軸位置と同値に制限します
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            PointD current = e.NewLocation;
            LineRoiD line = DrawingMeasurementLine;
            // Any horizontal move is discarded, so the label stays on the line's X; the base Draw
            // then puts the arrow on that X too, and both connectors shrink to zero length.
            current.X = line.Start.X;
            // Ends may be in either order; with Y ends 2 and 8, a request at 9 becomes 8 and one
            // at 4 stays 4.
            double start = System.Math.Min(line.Start.Y, line.End.Y);
            double end = System.Math.Max(line.Start.Y, line.End.Y);
            current.Y = System.Math.Max(current.Y, start);
            current.Y = System.Math.Min(current.Y, end);
            e.NewLocation = current;
        }
    }
}
