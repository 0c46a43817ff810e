/*
 * Writes one profile measurement result into an Excel report as consecutive rows, one labelled
 * item per row, starting at the given row and column. It returns the next free row so the caller
 * can continue below. Height, width, area, diagonal length and surface length are always written.
 * Three roughness items follow unless the writer was built with roughnessHidden set.
 */
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// The only state is the roughness flag fixed in the constructor, so one instance can write any
    /// number of results.
    /// </summary>
    class ExcelReportProfileResultWriter : IExcelReportMeasurementResultWriter
    {
        // 粗さを表示しない設定かどうか
        private bool roughnessHidden;

        /// <summary>
        /// 書き込み用のインスタンスを作成
        /// </summary>
        /// <param name="roughnessHidden">粗さを表示しないかどうか</param>
        public ExcelReportProfileResultWriter(bool roughnessHidden)
        {
            this.roughnessHidden = roughnessHidden;
        }

        // 測定結果の断面に関する情報を、書き込みユーティリティに書き込んで行を返す
        // 計算結果は、行の基準単位で記録しているので、行・列を指定して、その領域に書き込む
        public int OutputResult(ExcelReportHelper helper, IMeasurementResult measResult, int row, int col)
        {
            // 値を取り出す
            ProfileResult profileResult = measResult as ProfileResult;

            // row++ passes the current row and then advances it. Starting at row 10, the first
            // five items go to rows 10 to 14.
            helper.OutputMeasurementItem(ExcelReportText.ProfileHeight, profileResult == null ? MeasurementValue.Empty : profileResult.Height, row++, col);
            helper.OutputMeasurementItem(ExcelReportText.ProfileWidth, profileResult == null ? MeasurementValue.Empty : profileResult.Width, row++, col);
            helper.OutputMeasurementItem(ExcelReportText.ProfileArea, profileResult == null ? MeasurementValue.Empty : profileResult.Area, row++, col);
            helper.OutputMeasurementItem(ExcelReportText.ProfileDiagonalLength, profileResult == null ? MeasurementValue.Empty : profileResult.DiagonalLength, row++, col);
            helper.OutputMeasurementItem(ExcelReportText.ProfileSurfaceLength, profileResult == null ? MeasurementValue.Empty : profileResult.SurfaceLength, row++, col);
            // With roughness shown, the extra items take rows 15 to 17 in the example above.
            if (!roughnessHidden)
            {
                helper.OutputMeasurementItem(ExcelReportText.ProfileRoughnessRa, profileResult == null ? MeasurementValue.Empty : profileResult.RoughnessRa, row++, col);
                helper.OutputMeasurementItem(ExcelReportText.ProfileRoughnessRz, profileResult == null ? MeasurementValue.Empty : profileResult.RoughnessRz, row++, col);
                // Post-increment here too, so the returned row is the next free one after this last item.
                helper.OutputMeasurementItem(ExcelReportText.ProfileRoughnessRzjis, profileResult == null ? MeasurementValue.Empty : profileResult.RoughnessRzjis, row++, col);
            }

            // In that example the return value is 15 with roughness hidden and 18 with it shown.
            return row;
        }
    }
}
