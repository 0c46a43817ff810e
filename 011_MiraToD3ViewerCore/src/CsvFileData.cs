/*
 * Abstract base for CSV-derived height data. It keeps the file name, image size, empty-point flag,
 * Z range, XY and Z calibration and XY bounds in private fields, which only code in this assembly
 * can change, through the internal setters. Image sizing and height-image creation are left to
 * derived classes. Callers read the values through the ID3CsvFileData properties, and
 * CalculateZCalibration reuses the stored Z range to rescale when empty points are given a manual
 * height. XSize and YSize are computed on every read from the XY bounds, so they follow any later
 * change to XMin through YMax.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    public abstract partial class CsvFileData : ID3CsvFileData
    {
        private string m_fileName;
        private Size m_imageSize;
        private bool m_hasEmptyPoint;
        private double m_zMin;
        private double m_zMax;
        private double m_xyCalib;
        private double m_zCalib;

        /// <summary>
        /// Bounds of the held height data in X and Y; they start at zero and are filled through the
        /// internal XMin..YMax properties.
        /// </summary>
        private double m_xMin;
        private double m_xMax;
        private double m_yMin;
        private double m_yMax;

        /// <summary>
        /// Log data attached by assembly code through the internal BinFormatLogData property; it
        /// stays null until something assigns it.
        /// </summary>
        private BinFormatLogData m_binFormatLogData;

        public CsvFileData()
        {
            // Only the log data is set here; every other field keeps its default of zero, false or
            // null until an internal setter fills it.
            m_binFormatLogData = null;
        }

        #region ID3CsvFileData の実装

        /// <summary>
        /// データのファイル名を取得します。
        /// </summary>
        public virtual String FileName
        {
            get { return m_fileName; }
            // The setter is internal, so code outside this assembly sees the metadata as
            // read-only.
            internal set { m_fileName = value; }
        }

        /// <summary>
        /// データの画像サイズを取得します。
        /// </summary>
        public virtual Size ImageSize
        {
            get { return m_imageSize; }
            internal set { m_imageSize = value; }
        }

        /// <summary>
        /// データが空点を含んすかを示す値を取得します。
        /// </summary>
        public virtual Boolean HasEmptyPoint
        {
            get { return m_hasEmptyPoint; }
            internal set { m_hasEmptyPoint = value; }
        }
        /// <summary>
        /// データが含む最小 Z 座標の値を取得します。
        /// </summary>
        public virtual Double ZMin
        {
            get { return m_zMin; }
            internal set { m_zMin = value; }
        }
        /// <summary>
        /// データが含む最大 Z 座標の値を取得します。
        /// </summary>
        public virtual Double ZMax
        {
            get { return m_zMax; }
            internal set { m_zMax = value; }
        }
        /// <summary>
        /// XY 座標系と Z 座標系のキャリブレーション情報を取得します。
        /// </summary>
        public virtual Double XYCalibration
        {
            get { return m_xyCalib; }
            internal set { m_xyCalib = value; }
        }
        /// <summary>
        /// XY 座標系の単位を取得します。
        /// </summary>
        public virtual String XYUnit
        {
            // No unit is recorded here; both unit properties return an empty string unless a
            // derived class overrides them.
            get { return String.Empty; }
        }

        /// <summary>
        /// Z 座標系のキャリブレーション情報を取得します。
        /// </summary>
        public virtual Double ZCalibration
        {
            get { return m_zCalib; }
            internal set { m_zCalib = value; }
        }

        /// <summary>
        /// Z 座標系の単位を取得します。
        /// </summary>
        public virtual String ZUnit
        {
            get { return String.Empty; }
        }

        public virtual Double CalculateZCalibration(HeightDataEmptyValueMethod emptyValueMethod, Double emptyManualValue)
        {
            // With any method other than ManualValue, empty points get no height of their own, so
            // the stored Z calibration already covers the data.
            if (emptyValueMethod != HeightDataEmptyValueMethod.ManualValue)
                return ZCalibration;

            // The manual height is written into the image, so the Z range is widened to include it
            // before the scale is computed.
            Double zMin = (ZMin < emptyManualValue) ? ZMin : emptyManualValue;
            Double zMax = (ZMax > emptyManualValue) ? ZMax : emptyManualValue;
            // The range is spread over the 65535 steps of a 16-bit value; for example, ZMin 10,
            // ZMax 20 and manual value -1 give (20 - (-1)) / 65535 ≈ 0.00032.
            Double zCalib = (zMax - zMin) / (Double)ushort.MaxValue;
            // A flat range, such as ZMin, ZMax and manual value all 5, gives 0, which is replaced
            // by 1.0 so the scale never divides by zero.
            if (zCalib <= 0.0f)
                zCalib = 1.0;
            return zCalib;
        }

        /// <summary>
        /// 指定したキャリブレーション値を使用した場合の画像サイズを取得します。
        /// </summary>
        /// <param name="newCalib">XY 座標系と Z 座標系のキャリブレーション情報([nm/Pixel])。</param>
        /// <returns>画像サイズを返却します。</returns>
        public abstract Size CalculateImageSize(Double newCalib);

        /// <summary>
        /// 高さデータを生成します。
        /// </summary>
        protected abstract unsafe Dib CreateHeightData(CsvD3ViewerDataCreateParameter dataCreateParam, double* xyCalib, double* hMin, double* hMax);

        /// <summary>
        /// このオブジェクトが内部的に保有する高さデータのX座標の最小値
        /// </summary>
        internal virtual double XMin
        {
            get { return m_xMin; }
            set { m_xMin = value; }
        }

        /// <summary>
        /// このオブジェクトが内部的に保有する高さデータのX座標の最大値
        /// </summary>
        internal virtual double XMax
        {
            get { return m_xMax; }
            set { m_xMax = value; }
        }

        /// <summary>
        /// このオブジェクトが内部的に保有する高さデータのY座標の最小値
        /// </summary>
        internal virtual double YMin
        {
            get { return m_yMin; }
            set { m_yMin = value; }
        }

        /// <summary>
        /// このオブジェクトが内部的に保有する高さデータのY座標の最大値
        /// </summary>
        internal virtual double YMax
        {
            get { return m_yMax; }
            set { m_yMax = value; }
        }

        /// <summary>
        /// このオブジェクトが内部的に保有する高さデータのX方向の画像サイズ
        /// </summary>
        internal virtual double XSize
        {
            get
            {
                // Yields the non-negative extent whatever the order of the bounds: XMin 5 and XMax
                // 2 give 3.
                if (XMax == XMin)
                    return 0.0d;

                return Math.Abs(XMax - XMin);
            }
        }

        /// <summary>
        /// このオブジェクトが内部的に保有する高さデータのY方向の画像サイズ
        /// </summary>
        internal virtual double YSize
        {
            get
            {
                if (YMax == YMin)
                    return 0.0d;

                return Math.Abs(YMax - YMin);
            }
        }

        #endregion // ID3CsvFileData の実装

        internal BinFormatLogData BinFormatLogData
        {
            get { return m_binFormatLogData; }
            set { m_binFormatLogData = value; }
        }

        /**
         * <summary>管理しているリソースをすべて解放します。(派生クラスで処理を記述します。)</summary>
         * <remarks>Dispose() から呼ばれます。</remarks>
         */
        protected virtual void Dispose(bool disposing)
        {
            // 派生クラスで Dispose() を実装してください。
            // disposing を判別に使用し、管理しているそれぞれのリソースを開放します。
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) is empty here, so disposal does real work only in a derived class that
            // overrides it.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
