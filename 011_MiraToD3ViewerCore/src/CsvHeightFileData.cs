/*
 * Parses a comma- or tab-delimited grid of heights from a TextFileReader into rows of floats and
 * derives the Z range, the empty-point flag and a Z calibration from it. Unparseable tokens become
 * NaN. A value of -1 is treated as an empty point only when the data has no negative values and no
 * unparseable tokens. ImageSize is always derived from the grid, and CalculateImageSize ignores
 * its argument. Dispose empties the grid, after which ImageSize reports Size.Empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    public partial class CsvHeightFileData : ID3CsvFileData
    {
        private String m_fileName;
        private Boolean m_hasEmptyPoint;
        private Double m_zMin;
        private Double m_zMax;
        private Double m_xyCalib;
        private Double m_zCalib;
        /// <summary>
        /// One inner list per file line, in file order; CreateFileData makes all rows the same
        /// length.
        /// </summary>
        private List<List<Single>> m_heightData;

        private BinFormatLogData m_binFormatLogData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CsvHeightFileData()
        {
            m_fileName = null;
            m_hasEmptyPoint = false;
            // NaN marks values not yet loaded; CreateFileData assigns real numbers directly to the
            // fields.
            m_zMin = Double.NaN;
            m_zMax = Double.NaN;
            m_xyCalib = Double.NaN;
            m_zCalib = Double.NaN;
            m_heightData = null;
            m_binFormatLogData = null;
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        private void ReleaseResources()
        {
            // 高さの配列のリソースを解放
            List<List<Single>> arHeightData = m_heightData;
            // The field is copied to a local first; each row is cleared, then the outer list, and
            // the field is nulled so later ImageSize reads return Size.Empty.
            if (arHeightData != null)
            {
                for (Int32 line = 0; line < arHeightData.Count; line++)
                {
                    m_heightData[line].Clear();
                }
                m_heightData.Clear();
                m_heightData = null;
            }
        }

        #region ID3CsvFileData の実装

        /// <summary>
        /// データのファイル名を取得します。
        /// </summary>
        public virtual String FileName
        {
            get { return m_fileName; }
            internal set { m_fileName = value; }
        }

        /// <summary>
        /// データの画像サイズを取得します。
        /// </summary>
        public virtual Size ImageSize
        {
            get
            {
                List<List<Single>> arHeightData = m_heightData;
                // The first row's length stands for every row because CreateFileData rejects rows
                // of differing length; for example, 3 lines of 7 values give width 7 and height 3.
                if (arHeightData != null && arHeightData.Count > 0)
                {
                    Int32 width = m_heightData[0].Count;
                    Int32 height = m_heightData.Count;

                    return new Size(width, height);
                }

                return Size.Empty;
            }
            // Any value given here is ignored; the size always comes from the grid.
            internal set
            {
                // 読み込んだデータから生成するもののため、設定は不可とする
            }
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

        /// <summary>
        /// 指定したキャリブレーション値を使用した場合の画像サイズを取得します。
        /// </summary>
        /// <param name="newCalib">XY 座標系と Z 座標系のキャリブレーション情報([nm/Pixel])。</param>
        /// <returns>画像サイズを返却します。</returns>
        public virtual Size CalculateImageSize(Double newCalib)
        {
            // The grid has a fixed number of samples, so newCalib does not change the result.
            return this.ImageSize;
        }

        public virtual Double CalculateZCalibration(HeightDataEmptyValueMethod emptyValueMethod, Double emptyManualValue)
        {
            // With ManualValue the range is widened to include the manual height; with NaN ZMin
            // and ZMax both comparisons are false, both ends become the manual value, the range is
            // 0 and the result is 1.0.
            if (emptyValueMethod != HeightDataEmptyValueMethod.ManualValue)
                return this.ZCalibration;

            Double zMin = (this.ZMin < emptyManualValue) ? this.ZMin : emptyManualValue;
            Double zMax = (this.ZMax > emptyManualValue) ? this.ZMax : emptyManualValue;
            Double zCalib = (zMax - zMin) / (Double)ushort.MaxValue;
            if (zCalib <= 0.0f)
                zCalib = 1.0;
            return zCalib;
        }

        #endregion // ID3CsvFileData の実装

        internal List<List<Single>> HeightData
        {
            get { return m_heightData; }
            set { m_heightData = value; }
        }

        internal BinFormatLogData BinFormatLogData
        {
            get { return m_binFormatLogData; }
            set { m_binFormatLogData = value; }
        }

        /// <summary>
        /// 高さデータを解析し、データを保持し、ファイルデータを生成します。
        /// </summary>
        /// <param name="fileName">ファイル名。</param>
        /// <param name="reader">解析対象のストリーム。</param>
        /// <returns>新規生成したファイルデータのインスタンス。</returns>
        internal static CsvHeightFileData CreateFileData(String fileName, TextFileReader reader)
        {
            CsvHeightFileData fileData;

            // Starting at the extremes lets the first counted value replace both ends; if nothing
            // is counted, zMin stays above zMax and the method returns null further on.
            Single zMin = Single.MaxValue;
            Single zMax = Single.MinValue;
            Boolean hasEmptyPoint = false;
            // Set when at least one token parses to exactly -1; whether those become empty points
            // is decided after the whole file is read.
            Boolean hasManyValueEmpty = false;
            List<List<Single>> heightData = new List<List<Single>>();

            // Delimiters are tried in this order, so comma wins whenever it alone gives enough
            // fields.
            char[] DELIMITER = { ',', '\t' };

            // まず列数を調べます
            String strLine = reader.ReadLine();
            // An empty file throws, while a file that is too narrow returns null further on.
            if (strLine == null)
            {
                // 高さデータが無い
                throw new InvalidDataException();
            }

            // デリミタを特定します。
            Int32 valCount = 0;
            Char delimiter = (char)0x0;

            Int32 lp;
            // The first delimiter that splits the first line into at least 7 fields is chosen; a
            // tab-separated line of 7 values splits into only 1 field on comma, so tab is then
            // tried.
            for (lp = 0; lp < DELIMITER.Length; ++lp)
            {
                valCount = strLine.Split(DELIMITER[lp]).Length;
                if (valCount >= 7)
                {
                    delimiter = DELIMITER[lp];
                    break;
                }
            }

            if (valCount < 7)
            {
                // If neither delimiter gives 7 fields, valCount holds the tab count and the file
                // is rejected with null.
                return null;
            }

            // ちゃんと読みだせていることを確認できたので、次はファイル先頭に戻る
            reader.SeekToOrigin();

            // ループして、一気に全て読みだす
            while (true)
            {
                // The reader was rewound, so the first line is read again and becomes the first
                // data row.
                strLine = reader.ReadLine();
                // A blank or whitespace-only line ends the data just as end of file does; any
                // lines after it are ignored.
                if (String.IsNullOrWhiteSpace(strLine))
                    break;

                String[] tokens = strLine.Split(delimiter);
                // Each row must split into exactly as many fields as the first; a trailing
                // delimiter adds an empty field and counts toward the total.
                if (tokens.Length != valCount)
                {
                    return null;
                }

                List<Single> heightRecord = new List<Single>(valCount);
                for (Int32 i = 0; i < tokens.Length; ++i)
                {
                    Single value;
                    // Tokens are parsed with the current culture's number format.
                    if (Single.TryParse(tokens[i], out value))
                    {
                        // -1 は空点の可能性があるため、最小値と最大値の算出から除外します
                        if (value == -1.0f)
                        {
                            // -1 is left out of the range for now and only remembered.
                            hasManyValueEmpty = true;
                        }
                        else
                        {
                            // 空値を除外した最小値と最大値を算出します。
                            zMin = Math.Min(zMin, value);
                            zMax = Math.Max(zMax, value);
                        }
                    }
                    else
                    {
                        // An unparseable token, including an empty field, is stored as NaN and
                        // marks the data as having empty points.
                        value = Single.NaN;
                        hasEmptyPoint = true;
                    }

                    heightRecord.Add(value);
                }

                heightData.Add(heightRecord);
            }

            if (hasManyValueEmpty)
            {
                // マイナス値も解析できない値も無い場合は -1 を空点として扱う
                if (!(zMin < 0.0f) && !hasEmptyPoint)
                {
                    hasEmptyPoint = true;
                    // data 全体を loop
                    foreach (List<Single> heightRecord in heightData)
                    {
                        for (Int32 i = 0; i < heightRecord.Count; ++i)
                        {
                            if (heightRecord[i] == -1.0f)
                            {
                                heightRecord[i] = Single.NaN;
                            }
                        }
                    }
                }
                else
                {
                    // -1 を通常の値として最小値と最大値に含めます
                    zMin = Math.Min(zMin, -1.0f);
                    zMax = Math.Max(zMax, -1.0f);
                }
            }

            // No value was counted into the range, so no height data can be produced.
            if (zMin > zMax)
            {
                return null;
            }

            fileData = new CsvHeightFileData();
            fileData.m_fileName = fileName;
            fileData.m_zMin = zMin;
            fileData.m_zMax = zMax;
            // For example, range 0.5..2 gives 1.5 / 65535 ≈ 2.29e-5; flat data gives 0, which is
            // stored as 1.0.
            Double calib = (zMax - zMin) / (Double)ushort.MaxValue;
            fileData.m_zCalib = (calib <= 0.0f) ? 1.0f : calib;
            fileData.m_heightData = heightData;
            fileData.m_hasEmptyPoint = hasEmptyPoint;
            // XY calibration is fixed at 1.0; nothing in the parsed content sets it.
            fileData.m_xyCalib = 1.0d;

            return fileData;
        }

        /**
         * <summary>管理しているリソースをすべて解放します。(派生クラスで処理を記述します。)</summary>
         * <remarks>Dispose() から呼ばれます。</remarks>
         */
        protected virtual void Dispose(bool disposing)
        {
            // 派生クラスで Dispose() を実装してください。
            // disposing を判別に使用し、管理しているそれぞれのリソースを開放します。

            if (disposing)
            {
                // 管理しているリソースの解放
                ReleaseResources();
            }
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) calls ReleaseResources, which empties and drops the height grid.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
