using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.Serration;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    /// <summary>
    /// サーレーションの操作可能な項目（プロファイル結果一覧カラム）
    /// 幅
    /// </summary>
    public class SerrationWidthColumn : IDisplayProfileColumn
    {
        /// <summary>
        /// カラムの名前
        /// </summary>
        public string ColumnName
        {
            get { return SerrationResource.MeasurementItemNameSerrationWidth; }
        }

        /// <summary>
        /// モードに足して表示する場合はTrue
        /// </summary>
        /// <param name="mode">モード</param>
        /// <returns>表示する場合はTrue</returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            // The width column exists only in profile measurement mode; in every other mode it is
            // hidden.
            switch (mode)
            {
                case D3MeasurementMode.Profile:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 単位(mm等)
        /// </summary>
        /// <param name="calib">スケール</param>
        /// <param name="zCalib">Zスケール</param>
        /// <returns>単位(mm等)</returns>
        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            // The unit text comes from both the XY and Z calibrations, as ExtendSerration decides.
            return ExtendSerration.GetWidthUnitString(calib, zCalib);
        }

        /// <summary>
        /// プロファイル結果を表示する文字列を返します。
        /// </summary>
        /// <param name="result">結果情報</param>
        /// <returns>値</returns>
        public string GetValueString(IMeasurementResult result)
        {
            // Any other result type gets an empty cell, so the column can share a list with other
            // measurements.
            if (result is ExtendSerration)
            {
                // Width.Value is read without a check, so a serration result must carry a width.
                return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendSerration)result).Width.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// 表示モードによる可視性を返します。
        /// </summary>
        /// <param name="profileChartMode">表示モード</param>
        /// <returns>表示するときはTrue</returns>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            // Even in profile mode, the column is shown only while the extended-tool chart mode is
            // active.
            return profileChartMode == ProfileChartModeIndex.Extend;
        }
    }

    /// <summary>
    /// サーレーションの操作可能な項目（プロファイル結果一覧カラム）
    /// 最大深さ
    /// </summary>
    public class SerrationDepthMaxColumn : IDisplayProfileColumn
    {
        /// <summary>
        /// カラムの名前
        /// </summary>
        public string ColumnName
        {
            get { return SerrationResource.MeasurementItemNameSerrationDepthMax; }
        }

        /// <summary>
        /// モードに足して表示する場合はTrue
        /// </summary>
        /// <param name="mode">モード</param>
        /// <returns>表示する場合はTrue</returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            switch (mode)
            {
                case D3MeasurementMode.Profile:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 単位(mm等)
        /// </summary>
        /// <param name="calib">スケール</param>
        /// <param name="zCalib">Zスケール</param>
        /// <returns>単位(mm等)</returns>
        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            // All three depth columns use the depth unit, so their units always match one another.
            return ExtendSerration.GetDepthUnitString(calib, zCalib);
        }

        /// <summary>
        /// プロファイル結果を表示する文字列を返します。
        /// </summary>
        /// <param name="result">結果情報</param>
        /// <returns>値</returns>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is ExtendSerration)
            {
                // DepthMax.Value is read without a check, so a serration result must carry this
                // value.
                return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendSerration)result).DepthMax.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// 表示モードによる可視性を返します。
        /// </summary>
        /// <param name="profileChartMode">表示モード</param>
        /// <returns>表示するときはTrue</returns>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }
    }

    /// <summary>
    /// サーレーションの操作可能な項目（プロファイル結果一覧カラム）
    /// 最小深さ
    /// </summary>
    public class SerrationDepthMinColumn : IDisplayProfileColumn
    {
        /// <summary>
        /// カラムの名前
        /// </summary>
        public string ColumnName
        {
            get { return SerrationResource.MeasurementItemNameSerrationDepthMin; }
        }

        /// <summary>
        /// モードに足して表示する場合はTrue
        /// </summary>
        /// <param name="mode">モード</param>
        /// <returns>表示する場合はTrue</returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            switch (mode)
            {
                case D3MeasurementMode.Profile:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 単位(mm等)
        /// </summary>
        /// <param name="calib">スケール</param>
        /// <param name="zCalib">Zスケール</param>
        /// <returns>単位(mm等)</returns>
        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            return ExtendSerration.GetDepthUnitString(calib, zCalib);
        }

        /// <summary>
        /// プロファイル結果を表示する文字列を返します。
        /// </summary>
        /// <param name="result">結果情報</param>
        /// <returns>値</returns>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is ExtendSerration)
            {
                // DepthMin.Value is read without a check, so a serration result must carry this
                // value.
                return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendSerration)result).DepthMin.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// 表示モードによる可視性を返します。
        /// </summary>
        /// <param name="profileChartMode">表示モード</param>
        /// <returns>表示するときはTrue</returns>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            return profileChartMode == ProfileChartModeIndex.Extend;
        }
    }

    /// <summary>
    /// サーレーションの操作可能な項目（プロファイル結果一覧カラム）
    /// 平均深さ
    /// </summary>
    public class SerrationDepthAvgColumn : IDisplayProfileColumn
    {
        /// <summary>
        /// カラムの名前
        /// </summary>
        public string ColumnName
        {
            get { return SerrationResource.MeasurementItemNameSerrationDepthAvg; }
        }

        /// <summary>
        /// モードに足して表示する場合はTrue
        /// </summary>
        /// <param name="mode">モード</param>
        /// <returns>表示する場合はTrue</returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            switch (mode)
            {
                case D3MeasurementMode.Profile:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 単位(mm等)
        /// </summary>
        /// <param name="calib">スケール</param>
        /// <param name="zCalib">Zスケール</param>
        /// <returns>単位(mm等)</returns>
        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            return ExtendSerration.GetDepthUnitString(calib, zCalib);
        }

        /// <summary>
        /// プロファイル結果を表示する文字列を返します。
        /// </summary>
        /// <param name="result">結果情報</param>
        /// <returns>値</returns>
        public string GetValueString(IMeasurementResult result)
        {
            if (result is ExtendSerration)
            {
                // DepthAvg.Value is read without a check, so a serration result must carry this
                // value.
                return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendSerration)result).DepthAvg.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// 表示モードによる可視性を返します。
        /// </summary>
        /// <param name="profileChartMode">表示モード</param>
        /// <returns>表示するときはTrue</returns>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            // Shown only in the extended-tool chart mode, like the other serration columns.
            return profileChartMode == ProfileChartModeIndex.Extend;
        }
    }
}
