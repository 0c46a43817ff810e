/*
 * Keeps the format-dependent data read from a ZRP file (XY calibration, height data, height range
 * and a lost-data flag) in a struct whose native parts are released through the DLL. Set releases
 * the current data before taking new data, and Dispose releases it. ExtractHeightImageData
 * converts the height data into a ScalingGrayscale image and writes a matching Z calibration into
 * the caller's object.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    /// <summary>
    /// ZRPファイルの読込時にファイル形式依存のデータを読込む機能を提供します。
    /// </summary>
    public class ZrpFileDependentData : IFormatDependentData, IDisposable
    {
        /// <summary>
        /// Starts as a default struct; Get returns a copy of it.
        /// </summary>
        private VsiZrpDependentData data;

        public ZrpFileDependentData()
        {
            data = new VsiZrpDependentData();
        }

        #region private dll functions

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void VsiReleaseZrpDepndentData(ref VsiZrpDependentData pDependentData);

        #endregion        

        public void Dispose()
        {
            VsiReleaseZrpDepndentData(ref data);
        }

        internal VsiZrpDependentData Get() { return data; }
        /// <summary>
        /// The current data is released first, then this object takes over responsibility for
        /// releasing newData.
        /// </summary>
        internal void Set(VsiZrpDependentData newData)
        {
            VsiReleaseZrpDepndentData(ref data);
            data = newData;
        }

        /// <summary>
        /// XY方向の校正情報を取得します。
        /// </summary>
        public VsiSimpleCalibration XYCalibration { get { return data.XYCalibration; } }

        /// <summary>
        /// 高さ情報データの高さ配列の上下限値を取得します。
        /// </summary>
        public VsRangeD HeightDataRange { get { return data.HeightDataRange; } }

        /// <summary>
        /// 失われたデータが存在しているかどうかを取得します。
        /// </summary>
        public bool IsExistsLostData { get { return data.ExistsLostData; } }

        #region internal implecit struct VsiZrpDependentData

        /// <summary>
        /// Field order and 1-byte packing are the layout exchanged with native code.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiZrpDependentData
        {
            public VsiSimpleCalibration XYCalibration;
            public VsiHeightData HeightData;
            public VsRangeD HeightDataRange;
            public bool ExistsLostData;
        }

        #endregion

        /// <summary>
        /// 内部のデータへのポインタを仮定して高さ情報データを画像データへ変換します。
        /// </summary>
        /// <param name="parameter">高さ情報データを画像データへ変換するときのパラメータ</param>
        /// <param name="gClb">Z方向のキャリブレーション設定</param>
        /// <returns>
        /// 変換された画像データ。
        /// データのピクセルフォーマットは<see cref="MiraTo.Imaging.VsiPixelFormat.ScalingGrayscale"/>です。
        /// </returns>
        public VsiImageData ExtractHeightImageData(VsiHeightDataToImageDataParameter parameter, Calibration gClb)
        {
            // The image has the same width and height as the stored height data.
            VsiImageData data = new VsiImageData(this.data.HeightData.Width, this.data.HeightData.Height, VsiPixelFormat.ScalingGrayscale);
            VsiHeightCalibration clb = new VsiHeightCalibration();

            // On failure the new image is disposed and null is returned, leaving gClb unchanged.
            if (!HeightData.VsiHeightDataToImageData(ref this.data.HeightData, data.ImageDataPointer, ref parameter, ref clb))
            {
                data.Dispose();
                return null;
            }

            // Gain and offset come back in meters and are converted to micrometers, e.g. a Min of
            // 0.002 m becomes an offset of 2000 µm. The offset is stored as CoefficientA and the
            // gain as CoefficientB of a linear equation.
            VsiCalibrationUnit destUnit = VsiCalibrationUnit.Um;
            double gain = Calibration.ConvertUnit(clb.Calibration, VsiCalibrationUnit.M, destUnit);
            double offset = Calibration.ConvertUnit(clb.Min, VsiCalibrationUnit.M, destUnit);
            gClb.EquationType = VsiEquationTypes.Linear;
            gClb.EnableMinus = true;
            gClb.CoefficientA = offset;
            gClb.CoefficientB = gain;
            gClb.Unit = destUnit;
            return data;
        }
    }
}
