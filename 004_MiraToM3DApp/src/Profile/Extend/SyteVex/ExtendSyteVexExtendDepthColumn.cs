/*
 * Supplies the depth column for the measurement result list and the profile result list: a
 * localized header, a unit string, and the formatted depth value. It is shown only in Profile
 * measurement mode, and in the profile list only while the chart is in Extend mode.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.SyteVex;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex
{
    /// <summary>
    /// 高さをリストに表示するためのクラス。
    /// </summary>
    public class ExtendSyteVexExtendDepthColumn : IDisplayProfileColumn, IDisplayMeasurementColumn
    {
        #region [IDisplayMeasurementColumn]

        /// <summary>
        /// 表で使用する名前を取得します。
        /// </summary>
        public string ColumnName
        {
            get { return SyteVexResource.MeasurementItemNameDepth; }
        }

        /// <summary>
        /// 指定した測定モードの時に表示可能の場合にtrueを返します。
        /// </summary>
        /// <param name="mode">測定モード</param>
        /// <returns>表示可能な場合はtrueを返します。</returns>
        public bool IsVisible(D3MeasurementMode mode)
        {
            // Profile is the only measurement mode that shows the column; every other mode falls
            // through to false.
            switch (mode)
            {
                case D3MeasurementMode.Profile: return true;
                default: return false;
            }
        }

        /// <summary>
        /// 指定したキャリブレーションから測定単位を取得します。
        /// </summary>
        /// <param name="calib">キャリブレーション</param>
        /// <param name="zCalib">検査機のキャリブレーション。</param>
        /// <returns></returns>
        public string GetValueUnit(Calibration calib, Calibration zCalib)
        {
            CalibrationUnit unit;
            string unitString;
            // The unit enum output is discarded; only the display string from ExtendDepth.GetUnit
            // is returned.
            Depth.ExtendDepth.GetUnit(calib, zCalib, out unit, out unitString);
            return unitString;
        }

        /// <summary>
        /// 値を文字列にして返します。
        /// </summary>
        /// <param name="result">測定結果。</param>
        /// <returns></returns>
        public string GetValueString(IMeasurementResult result)
        {
            // Results of any other type give an empty cell instead of an error, so rows that are
            // not depths show blanks.
            Extend.Depth.ExtendDepth ext = result as Extend.Depth.ExtendDepth;
            if (ext != null)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(ext.Depth.Value);
            }
            return string.Empty;
        }

        #endregion

        #region [IDisplayProfileColumn]
        /// <summary>
        /// プロファイルの測定モードに応じて表示できるか判定を行います。
        /// </summary>
        /// <param name="profileChartMode">プロファイルの測定モード</param>
        /// <returns>表示可能な場合に true </returns>
        public bool IsVisible(ProfileChartModeIndex profileChartMode)
        {
            // This overload takes the chart mode; the one above takes the measurement mode, and
            // each interface uses its own.
            return profileChartMode == ProfileChartModeIndex.Extend;
        }
        #endregion
    }
}
