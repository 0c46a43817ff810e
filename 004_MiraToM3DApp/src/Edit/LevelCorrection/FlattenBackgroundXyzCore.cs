/*
 * Levels a 16-bit height image by rotating its surface, first along X with slope c1 and offset i1
 * and then along Y with c2 and i2, and writes the result back onto a pixel grid. Each pass
 * computes, for every sample, a rotated height and a target column or row. It then walks each row
 * or column, joins neighbouring samples by linear interpolation, and keeps the higher value
 * wherever several samples land on one pixel. Two full-image work arrays, with NaN for an empty
 * height and Int32.MinValue for no location, carry the data from the X pass into the Y pass and
 * then into a final quantisation step, which picks a new calibration so the values fit the image's
 * grey range. Attached color images follow the same location indices, and their pixels without a
 * direct source are filled per channel along the line. MemorySizeChecker lets a caller test in
 * advance whether buffers of comparable sizes can be allocated.
 */
using System;
using System.Collections.Generic;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.ArrayData;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
    /// <summary>
    /// Holds no data between calls; each call to XyzPlaneFlattenBackground allocates its own work
    /// arrays and disposes them before returning.
    /// </summary>
    class FlattenBackgroundXyzCore : IFlattenBackgroundXyzCore
    {
        #region ローカルクラス

        // 線形補間のクラス
        private class LinearInterpolation
        {
            /// <summary>
            /// The span x2 - x1 is kept as a double, so GetValue divides in floating point even
            /// though both end positions are integers.
            /// </summary>
            private double length;
            private int x1, x2;
            private double value1, value2;

            /// <summary>
            /// Sets the two end points of one segment. The callers in this class always pass the
            /// smaller position first, so x1 &lt;= x2 and length is never negative.
            /// </summary>
            public void Initilaize(int x1, double value1, int x2, double value2)
            {
                this.length = x2 - x1;
                this.x1 = x1;
                this.x2 = x2;
                this.value1 = value1;
                this.value2 = value2;
            }

            /// <summary>
            /// Returns the value at i on the straight line through (x1, value1) and (x2, value2).
            /// Here i may lie outside x1..x2, and the outside-sample checks rely on that
            /// extrapolation. For x1 = 2, value1 = 10, x2 = 6, value2 = 30 and i = 3, length is 4,
            /// so 3/4 * 10 + 1/4 * 30 = 15.
            /// </summary>
            public double GetValue(int i)
            {
                // A single-point segment would divide by a zero length, so value1 is returned for
                // every i. The callers set value1 and value2 to the same height in that case.
                if (x1 == x2)
                {
                    return this.value1;
                }
                double d = ((double)(i - x1) / length);
                return (x2 - i) / length * value1 + d * value2;
            }
        }

        #endregion

        #region - private field -

        // 無効な高さ値
        private const double InvalidHeightValue = double.NaN;

        #region - public constoructor -

        /// <summary>
        /// 高さ画像の背景以外の領域を平面に当てはめるクラス
        /// </summary>
        public FlattenBackgroundXyzCore()
        { }

        #endregion

        #region - inner class -

        /// <summary>
        /// Trial allocator: AllocMemory takes buffers sized like the work arrays of
        /// XyzPlaneFlattenBackground and FreeMemory releases them, so a shortage of memory shows up
        /// as false rather than as an exception during processing.
        /// </summary>
        private class MemorySizeChecker : IMemorySizeChecker
        {
            private int imageWidth;
            private int imageHeight;
            /// <summary>
            /// When true, one extra color line buffer is part of the trial.
            /// </summary>
            private bool hasAttatchImages;
            private bool hasMaskData;

            /// <summary>
            /// Keeps every buffer allocated so far, so both the failure path and FreeMemory can
            /// dispose all of them.
            /// </summary>
            private List<IDisposable> memory = new List<IDisposable>();

            public MemorySizeChecker(int imageWidth, int imageHeight, bool hasAttatchImages, bool hasMaskData)
            {
                this.imageWidth = imageWidth;
                this.imageHeight = imageHeight;
                this.hasAttatchImages = hasAttatchImages;
                this.hasMaskData = hasMaskData;
            }

            /// <summary>
            /// メモリの確保を試みる
            /// </summary>
            /// <returns>メモリの確保に失敗した場合はfalse</returns>
            public bool AllocMemory()
            {
                // Buffers are created one after another; if any constructor throws, the catch
                // disposes the ones already made.
                try
                {
                    // Line buffers only need the longer image side, because the X pass walks rows
                    // of imageWidth and the Y pass walks columns of imageHeight.
                    int maxSize = Math.Max(this.imageWidth, this.imageHeight);

                    // Matches the two full-image work arrays: one of doubles for heights and one
                    // of integers for locations.
                    this.memory.Add(new DoubleArray(this.imageWidth * this.imageHeight));
                    this.memory.Add(new IntegerArray(this.imageWidth * this.imageHeight));
                    this.memory.Add(new DoubleArray(maxSize));
                    this.memory.Add(new IntegerArray(maxSize));
                    if (this.hasAttatchImages)
                    {
                        int maxSize2 = Math.Max(this.imageWidth, this.imageHeight);
                        this.memory.Add(new ColorArray(maxSize2));
                    }
                    // A full-size MaskData is included only when the caller reports that it has
                    // none.
                    if (!this.hasMaskData)
                    {
                        this.memory.Add(new MaskData(this.imageWidth, this.imageHeight, false));
                    }
                }
                catch
                {
                    // Disposes the partial set and empties the list, so a later FreeMemory call
                    // does not dispose these buffers a second time.
                    foreach (var item in this.memory)
                    {
                        item.Dispose();
                    }
                    memory.Clear();
                    return false;
                }

                // On success, the buffers stay allocated until FreeMemory is called.
                return true;
            }

            /// <summary>
            /// 確保したメモリを開放
            /// </summary>
            public void FreeMemory()
            {
                // After a failed AllocMemory the list is already empty, so this loop disposes
                // nothing.
                foreach (var item in this.memory)
                {
                    item.Dispose();
                }
                memory.Clear();
            }
        }

        #endregion

        #endregion

        #region - public method -

        /// <summary>
        /// メモリ容量をチェック
        /// </summary>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <param name="hasAttatchImages"></param>
        /// <param name="hasMaskData"></param>
        /// <returns></returns>
        public IMemorySizeChecker GetMemorySize(int imageWidth, int imageHeight, bool hasAttatchImages, bool hasMaskData)
        {
            // Only builds the checker; nothing is allocated until its AllocMemory is called.
            return new MemorySizeChecker(imageWidth, imageHeight, hasAttatchImages, hasMaskData);
        }

        /// <summary>
        /// 高さ画像の背景以外の領域を平面に当てはめて写像
        /// </summary>
        /// <param name="srcHeightImage"></param>
        /// <param name="destHeightImage"></param>
        /// <param name="destMaskData"></param>
        /// <param name="srcAttatchImages"></param>
        /// <param name="destAttatchImages"></param>
        /// <param name="clb"></param>
        /// <param name="gClb"></param>
        /// <param name="c1"></param>
        /// <param name="i1"></param>
        /// <param name="c2"></param>
        /// <param name="i2"></param>
        /// <param name="newGClb"></param>
        public unsafe void XyzPlaneFlattenBackground(Dib srcHeightImage,
                Dib destHeightImage, MaskData destMaskData,
                Dib[] srcAttatchImages, Dib[] destAttatchImages,
                Calibration clb, Calibration gClb,
                double c1, double i1,
                double c2, double i2,
                out Calibration newGClb)
        {
            // The output calibration starts as a copy of gClb. Its slope and intercept are
            // overwritten at the end so that they map the new grey levels back to heights.
            newGClb = (Calibration)gClb.Clone();

            // 元の高さ画像のサイズを取得
            int srcWidth = srcHeightImage.Width;
            int srcHeight = srcHeightImage.Height;
            // Pixel count. Both full-image work arrays are indexed as y * srcWidth + x in top-down
            // row order.
            int surfaceSize = srcWidth * srcHeight;
            // 高さ値の最大値
            int heightMaxValue = srcHeightImage.MaxValue;

            // 回転後の最小値と最大値
            double maxGlobalHeightValue = double.MinValue;
            // Only the Y line pass updates these, from the heights it writes. They start at
            // opposite extremes so that the first written value sets both.
            double minGlobalHeightValue = double.MaxValue;

            // 平面に回転させた配列
            DoubleArray workRotatedData = null;

            // 平面に回転させた配列元座標
            IntegerArray workRotatedLocationData = null;

            try
            {
                // ワーク領域を確保
                workRotatedData = new DoubleArray(surfaceSize);
                // After the X rotation this holds each sample's target column. After each line
                // rebuild it holds the flat source index of the pixel that landed in each cell,
                // and Int32.MinValue marks a cell with no direct source.
                workRotatedLocationData = new IntegerArray(surfaceSize);

                // 初期値を設定
                workRotatedData.SetAll(InvalidHeightValue);
                // Throughout both passes, NaN marks an empty height and Int32.MinValue marks an
                // empty location.
                workRotatedLocationData.SetAll(Int32.MinValue);

                #region X方向に回転

                {
                    // ワーク領域を確保
                    DoubleArray workLineData = null;
                    IntegerArray workLineLocationData = null;
                    // Scratch buffers for one row, reused for every row and disposed in the
                    // finally block below.
                    ColorArray workLineColoreData = null;

                    try
                    {
                        #region X方向に回転

                        {
                            // The X rotation pivots at mid-width. intercept1 is the value of the
                            // line c1 * x + i1 at that point, and rotating by -atan(c1) turns a
                            // line of slope c1 level; for example, c1 = 0.1 gives about -0.0997
                            // radians.
                            double axisX = srcWidth / 2.0;
                            double intercept1 = c1 * axisX + i1;
                            double rotate1 = -Math.Atan(c1);
                            double rotsin1 = Math.Sin(rotate1);
                            double rotcos1 = Math.Cos(rotate1);
                            // Range of target columns over all pixels. It is used afterwards to
                            // shift the whole map back toward the image when it drifts off one
                            // side.
                            int minUnCalibValue = Int32.MaxValue;
                            int maxUnCalibValue = Int32.MinValue;

                            #region X方向に回転とローカル補正の逆補正データの生成

                            unsafe
                            {
                                // Reads raw grey levels straight from DIB memory as 16-bit values,
                                // with srcWidth values per row.
                                ushort* p = (ushort*)srcHeightImage.DibBits.ToPointer();
                                for (int x = 0; x < srcWidth; x++)
                                {
                                    // 回転状態の校正値を取得
                                    double xCalibValue = clb.GetCalibValue(x);

                                    // Runs down the column, so each work-array write lands
                                    // srcWidth cells apart.
                                    for (int y = 0; y < srcHeight; y++)
                                    {
                                        int resultIndex = y * srcWidth + x;
                                        // 元の高さ画像を上下反転(Dibの場合は上下反転している)
                                        ushort v = p[(srcHeight - y - 1) * srcWidth + x];

                                        // 残留背景補正済み高さ画像を回転状態の校正値に変換
                                        double calibValue = gClb.GetCalibValue(v);

                                        #region 回転データを生成

                                        {
                                            // 回転用計算式を適用する
                                            double yv = (xCalibValue - axisX) * rotsin1 + (calibValue - intercept1) * rotcos1 + intercept1;
                                            // Rotated height: the point (X - axisX, Z -
                                            // intercept1) is turned by rotate1, and its vertical
                                            // part is put back above intercept1.
                                            workRotatedData.SetValue(resultIndex, yv);
                                        }
                                        #endregion

                                        #region 回転データの逆補正データを生成

                                        {
                                            // X方向に戻すための座標変換計算を行う
                                            double sourceXclib = (xCalibValue - axisX) * rotcos1 - (calibValue - intercept1) * rotsin1 + axisX;

                                            // 座標位置を取得する
                                            int sourceXindex = clb.CalcOriginalValue(sourceXclib);
                                            // Target column in pixels, from clb.CalcOriginalValue.
                                            // It can be negative or past srcWidth - 1 when the
                                            // rotation moves a point off the image.
                                            workRotatedLocationData.SetValue(resultIndex, sourceXindex);

                                            // 座標位置の最大最小値を取得する
                                            minUnCalibValue = Math.Min(minUnCalibValue, sourceXindex);
                                            maxUnCalibValue = Math.Max(maxUnCalibValue, sourceXindex);
                                        }
                                        #endregion

                                    }
                                }

                                #region 回転座標が X軸方向に画像範囲外の場合に補正する

                                // A shift happens only when one end of the target range is outside
                                // the image and the other end is strictly inside; a map that
                                // overflows both edges, or neither, is left as it is.
                                int srcMin = 0;
                                int srcMax = srcWidth - 1;
                                // The targets overflow on the left while the right end still has
                                // room, so the whole map moves right by the smaller gap. With
                                // srcWidth 100, min -5 and max 90, the shift is Math.Min(5, 9) =
                                // 5, giving 0..95.
                                if (minUnCalibValue < srcMin && maxUnCalibValue < srcMax)
                                {
                                    int maxShift = Math.Min(srcMin - minUnCalibValue, srcMax - maxUnCalibValue);
                                    for (int i = 0; i < surfaceSize; i++)
                                    {
                                        workRotatedLocationData.SetValue(i, workRotatedLocationData.GetValue(i) + maxShift);
                                    }
                                }
                                else if (maxUnCalibValue > srcMax && minUnCalibValue > srcMin)
                                {
                                    // Mirror case for a map pushed right, with a negative shift
                                    // bounded by both edges. With min 3, max 104 and srcMax 99,
                                    // the shift is Math.Max(-5, -3) = -3, giving 0..101, so some
                                    // columns can stay outside and are then treated as outside
                                    // samples.
                                    int minShift = Math.Max(srcMax - maxUnCalibValue, srcMin - minUnCalibValue);
                                    for (int i = 0; i < surfaceSize; i++)
                                    {
                                        workRotatedLocationData.SetValue(i, workRotatedLocationData.GetValue(i) + minShift);
                                    }
                                }

                                #endregion
                            }

                            #endregion
                        }

                        #endregion

                        #region 横線（ライン）毎に線形補間を行いながら補正

                        {
                            // Row buffers, each one row long; the color buffer is passed to the
                            // attached-image step.
                            workLineData = new DoubleArray(srcWidth);
                            workLineLocationData = new IntegerArray(srcWidth);
                            workLineColoreData = new ColorArray(srcWidth);

                            // One interpolator is reused for the whole pass; Initilaize resets it
                            // for each pair of neighbouring samples.
                            LinearInterpolation li = new LinearInterpolation();

                            // Each row is rebuilt on its own: its samples are read out, the row is
                            // cleared, and the samples are written back at their target columns
                            // with the gaps between them interpolated.
                            for (int y = 0; y < srcHeight; y++)
                            {
                                // 一列インデックス
                                int lineStart = y * srcWidth;
                                // ライン（横1行）の高さ値／元の座標を取り出し
                                for (int x = 0; x < srcWidth; x++)
                                {
                                    // Flat index of cell x in row y of the work arrays.
                                    int i = lineStart + x;

                                    // ライン（横1行）の高さ値を取り出しながら初期化しておく
                                    double hValue = workRotatedData.GetValue(i);
                                    workLineData.SetValue(x, hValue);
                                    // Clearing the row while reading it makes the rebuild compare
                                    // new values against empty cells rather than against heights
                                    // from before the rotation.
                                    workRotatedData.SetValue(i, InvalidHeightValue);

                                    // 対応する元の高さ画像のX座標位置を取り出す
                                    int lValue = workRotatedLocationData.GetValue(i);
                                    // Target column of the sample that came from source column x
                                    // of this row.
                                    workLineLocationData.SetValue(x, lValue);

                                    // 処理済みの高さ値／元の座標を初期値に戻しておく
                                    workRotatedLocationData.SetValue(i, Int32.MinValue);
                                }

                                // Outside samples: leftWork and rightWork hold the source column
                                // of the chosen sample that lands left of 0 or right of srcWidth -
                                // 1. The Location variables hold its target column and the Value
                                // variables its height. Int32.MinValue in leftWork or rightWork
                                // means no such sample was found.
                                int leftWork = Int32.MinValue;
                                int rightWork = Int32.MinValue;
                                double leftValueWork = InvalidHeightValue;
                                int leftLocationWork = Int32.MinValue;
                                int rightLocationWork = Int32.MinValue;
                                double rightValueWork = InvalidHeightValue;

                                // 補正ラインの左端に隣接するラインに座標がある場合は補正
                                var v = workLineLocationData.GetValue(0);
                                var vh = workLineData.GetValue(0);
                                if ((v >= 0) && (v < srcWidth))
                                {
                                    int index = lineStart + v;
                                    workRotatedData.SetValue(index, vh);
                                    // The location stores the flat source index (row start plus
                                    // source column 0), which the attached-image step turns back
                                    // into a column.
                                    workRotatedLocationData.SetValue(index, lineStart + 0);
                                }

                                // 左右より外側となった座標位置の保存
                                else if (v < 0)
                                {
                                    leftWork = 0;
                                    leftLocationWork = v;
                                    leftValueWork = vh;
                                }
                                else if (v >= srcWidth)
                                {
                                    rightWork = 0;
                                    rightLocationWork = v;
                                    rightValueWork = vh;
                                }

                                // pr and phValue hold the previous sample's target column and
                                // height; each new segment starts from them.
                                int pr = v;
                                double phValue = vh;
                                // ライン走査中で座標位置が変わっていたら補正
                                for (int x = 1; x < srcWidth; x++)
                                {
                                    // r is the target column and hv the height of the sample from
                                    // source column x.
                                    var r = workLineLocationData.GetValue(x);
                                    var hv = workLineData.GetValue(x);
                                    // The finally block moves pr and phValue forward to this
                                    // sample even when the body leaves through continue.
                                    try
                                    {
                                        int minS, maxS;
                                        double minSValue, maxSValue;
                                        // Orders the pair so that minS <= maxS for the
                                        // interpolator, and each end keeps its own height.
                                        if (r < pr)
                                        {
                                            minS = r;
                                            minSValue = hv;
                                            maxS = pr;
                                            maxSValue = phValue;
                                        }
                                        else if (r > pr)
                                        {
                                            minS = pr;
                                            minSValue = phValue;
                                            maxS = r;
                                            maxSValue = hv;
                                        }
                                        else
                                        {
                                            // Both samples land on one column, so the higher
                                            // height is used, matching the rule of the fill loop
                                            // below.
                                            minS = pr;
                                            maxSValue = minSValue = Math.Max(hv, phValue);
                                            maxS = minS;
                                        }

                                        li.Initilaize(minS, minSValue, maxS, maxSValue);

                                        // 外側となった座標位置の保存
                                        if (r < 0)
                                        {
                                            // An outside sample replaces the stored one when none
                                            // is stored yet, or when the current segment,
                                            // evaluated at the stored sample's target column, is
                                            // not below that sample's height.
                                            if ((IsInvalidHeightValue(leftValueWork)) || (li.GetValue(leftLocationWork) >= leftValueWork))
                                            {
                                                leftWork = x;
                                                leftLocationWork = r;
                                                leftValueWork = hv;
                                            }
                                        }
                                        else if (r >= srcWidth)
                                        {
                                            // Same replacement rule for samples beyond the right
                                            // edge.
                                            if ((IsInvalidHeightValue(rightValueWork)) || (li.GetValue(rightLocationWork) >= rightValueWork))
                                            {
                                                rightWork = x;
                                                rightLocationWork = r;
                                                rightValueWork = hv;
                                            }
                                        }

                                        // A segment that lies fully off one side touches no pixel
                                        // of the row; only its outside sample was recorded above.
                                        if ((r < 0 && pr < 0) || (r >= srcWidth && pr >= srcWidth))
                                        {
                                            // 両今外側は無視
                                            continue;
                                        }

                                        // Fills every column the segment covers, clipped to
                                        // 0..srcWidth - 1. Where segments overlap, a cell keeps
                                        // the higher height.
                                        for (int i = Math.Max(minS, 0); i <= Math.Min(maxS, srcWidth - 1); i++)
                                        {
                                            int m = lineStart + i;
                                            double p = workRotatedData.GetValue(m);
                                            double v1 = li.GetValue(i);
                                            // An empty cell always takes the new value. Otherwise
                                            // the new value must be strictly higher, so on a tie
                                            // the earlier writer keeps the cell.
                                            if ((IsInvalidHeightValue(p)) || (v1 > p))
                                            {
                                                workRotatedData.SetValue(m, v1);

                                                // The cell at the new sample's own target column
                                                // records its source. Cells strictly inside the
                                                // segment are marked as having no direct source. The
                                                // cell at pr keeps the location it already holds.
                                                if (i == r)
                                                {
                                                    int k = lineStart + x;
                                                    workRotatedLocationData.SetValue(m, k);
                                                }
                                                else if (i != pr)
                                                {
                                                    // 元の座標位置を初期化しておく
                                                    workRotatedLocationData.SetValue(m, Int32.MinValue);
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        // Runs for every sample, including those skipped by
                                        // continue, so the next segment always starts at the
                                        // sample just read.
                                        pr = r;
                                        phValue = hv;
                                    }
                                }

                                //欠損があったら横線の座標情報をコピーする
                                if (srcAttatchImages != null)
                                {
                                    // Attached images are remapped right after each row, while
                                    // workRotatedLocationData holds this row's final source
                                    // indices.
                                    for (int i = 0; i < srcAttatchImages.Length; i++)
                                    {
                                        XyzPlaneFlattenAttachImageX(
                                            workRotatedLocationData,
                                            srcAttatchImages[i],
                                            destAttatchImages[i],
                                            srcWidth, srcHeight,
                                            y,
                                            leftWork, leftLocationWork, rightWork, rightLocationWork,
                                            workLineColoreData);
                                    }
                                }
                            }
                            // 添付画像の結果をコピーする
                            if (srcAttatchImages != null)
                            {
                                // Runs once after all rows are done; the Y pass below reads its
                                // colors from srcAttatchImages.
                                for (int i = 0; i < srcAttatchImages.Length; i++)
                                {
                                    srcAttatchImages[i].CopyDibBits(destAttatchImages[i].DibBits);
                                }
                            }
                        }

                        #endregion
                    }
                    finally
                    {
                        // Releases the row buffers even if the pass throws; the two full-image
                        // arrays stay alive for the Y pass.
                        if (workLineData != null)
                        {
                            workLineData.Dispose();
                            workLineData = null;
                        }
                        if (workLineLocationData != null)
                        {
                            workLineLocationData.Dispose();
                            workLineLocationData = null;
                        }
                        if (workLineColoreData != null)
                        {
                            workLineColoreData.Dispose();
                            workLineColoreData = null;
                        }
                    }
                }

                #endregion

                #region Y方向に回転

                {
                    // ワーク領域を確保
                    DoubleArray workLineData = null;
                    IntegerArray workLineLocationData = null;
                    ColorArray workLineColoreData = null;

                    try
                    {
                        // 処理済みの高さ値／元の座標を初期値に戻しておく
                        workRotatedLocationData.SetAll(Int32.MinValue);

                        #region Y方向に回転

                        {
                            // Same rotation as in the X pass, now pivoting at mid-height with
                            // slope c2 and applied to the X-levelled heights instead of the raw
                            // image.
                            double axisY = srcHeight / 2.0;
                            double intercept2 = c2 * axisY + i2;
                            double rotate2 = -Math.Atan(c2);
                            double rotsin2 = Math.Sin(rotate2);
                            double rotcos2 = Math.Cos(rotate2);
                            int minUnCahhValue = Int32.MaxValue;
                            int maxUnCahhValue = Int32.MinValue;

                            #region Y方向に回転とローカル補正の逆補正データの生成

                            {
                                // Works in the top-down order of the work arrays, so no DIB flip
                                // is needed here.
                                for (int y = 0; y < srcHeight; y++)
                                {
                                    int lineStart = y * srcWidth;
                                    // 回転状態の校正値を取得
                                    double yCalibValue = clb.GetCalibValue(y);
                                    for (int x = 0; x < srcWidth; x++)
                                    {
                                        int i = lineStart + x;
                                        double xValue = workRotatedData.GetValue(i);
                                        // Cells left empty by the X pass are skipped; they stay
                                        // NaN and keep location Int32.MinValue.
                                        if (!IsInvalidHeightValue(xValue))
                                        {
                                            // Overwrites the height in place; each cell is read
                                            // only once in this loop.
                                            workRotatedData.SetValue(i, (yCalibValue - axisY) * rotsin2 + (xValue - intercept2) * rotcos2 + intercept2);
                                            double sourceYclib = (yCalibValue - axisY) * rotcos2 - (xValue - intercept2) * rotsin2 + axisY;
                                            // Target row index, which can again fall outside
                                            // 0..srcHeight - 1.
                                            int sourceYindex = clb.CalcOriginalValue(sourceYclib);
                                            workRotatedLocationData.SetValue(i, sourceYindex);

                                            // Only non-empty cells take part in the range, so
                                            // empty cells cannot affect the shift.
                                            minUnCahhValue = Math.Min(minUnCahhValue, sourceYindex);
                                            maxUnCahhValue = Math.Max(maxUnCahhValue, sourceYindex);
                                        }
                                    }
                                }

                                #region 回転座標が Y軸方向に画像範囲外の場合に補正する

                                {
                                    int srcMin = 0;
                                    int srcMax = srcHeight - 1;

                                    // Same shift rule as for X, applied only to cells that have a
                                    // height, since empty cells carry no target row.
                                    if (minUnCahhValue < srcMin && maxUnCahhValue < srcMax)
                                    {
                                        int maxShift = Math.Min(srcMin - minUnCahhValue, srcMax - maxUnCahhValue);
                                        for (int i = 0; i < surfaceSize; i++)
                                        {
                                            if (!IsInvalidHeightValue(workRotatedData.GetValue(i)))
                                            {
                                                int v = workRotatedLocationData.GetValue(i);
                                                workRotatedLocationData.SetValue(i, v + maxShift);
                                            }
                                        }
                                    }
                                    else if (maxUnCahhValue > srcMax && minUnCahhValue > srcMin)
                                    {
                                        // Negative shift for a map pushed past the bottom, bounded
                                        // by both edges as in the X pass.
                                        int minShift = Math.Max(srcMax - maxUnCahhValue, srcMin - minUnCahhValue);
                                        for (int i = 0; i < surfaceSize; i++)
                                        {
                                            if (!IsInvalidHeightValue(workRotatedData.GetValue(i)))
                                            {
                                                int v = workRotatedLocationData.GetValue(i);
                                                workRotatedLocationData.SetValue(i, v + minShift);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }

                            #endregion
                        }

                        #endregion

                        #region 縦線（ライン）毎に線形補間を行いながら補正

                        {
                            // Column buffers, each one column long.
                            workLineData = new DoubleArray(srcHeight);
                            workLineLocationData = new IntegerArray(srcHeight);
                            workLineColoreData = new ColorArray(srcHeight);

                            LinearInterpolation li = new LinearInterpolation();
                            // Each column is rebuilt like a row in the X pass, but empty cells are
                            // allowed here and break the chain of segments.
                            for (int x = 0; x < srcWidth; x++)
                            {
                                // 縦線（ライン）の高さ値／元の座標を取り出し
                                for (int i = 0; i < srcHeight; i++)
                                {
                                    // Cell at row i of column x in the top-down work arrays.
                                    int pixelIndex = i * srcWidth + x;

                                    // 縦線（ライン）の高さ値を取り出しながら初期化しておく
                                    double hValue = workRotatedData.GetValue(pixelIndex);
                                    workLineData.SetValue(i, hValue);
                                    // Clears the column as it is read, so the rebuild compares
                                    // only against values written in this column.
                                    workRotatedData.SetValue(pixelIndex, InvalidHeightValue);

                                    // 縦線（ライン）の対応する元の高さ画像のY座標位置を取り出す
                                    if (!IsInvalidHeightValue(hValue))
                                    {
                                        int lValue = workRotatedLocationData.GetValue(pixelIndex);
                                        workLineLocationData.SetValue(i, lValue);
                                    }
                                    else
                                    {
                                        // Empty cells get Int32.MinValue, so the column walk never
                                        // reads a stale location for them.
                                        workLineLocationData.SetValue(i, Int32.MinValue);
                                    }

                                    // 処理済みの高さ値／元の座標を初期値に戻しておく
                                    workRotatedLocationData.SetValue(pixelIndex, Int32.MinValue);
                                }

                                // Same outside-sample bookkeeping as in the X pass, for samples
                                // that land above row 0 (top) or below srcHeight - 1 (bottom).
                                int topWork = Int32.MinValue;
                                int bottomWork = Int32.MinValue;
                                double topValueWork = InvalidHeightValue;
                                int topLocationWork = Int32.MinValue;
                                int bottomLocationWork = Int32.MinValue;
                                double bottomValueWork = InvalidHeightValue;

                                // No previous sample exists until the first non-empty cell is
                                // found.
                                int pr = Int32.MinValue;
                                double phValue = InvalidHeightValue;

                                // 前半はラインの端に隣接するラインの上下補正
                                int start = 0;
                                // Finds the first non-empty cell and handles it like the first
                                // sample of the X pass. If the column is empty, start ends at
                                // srcHeight and the walk below does nothing.
                                for (; start < srcHeight; start++)
                                {
                                    double vh = workLineData.GetValue(start);
                                    if (!IsInvalidHeightValue(vh))
                                    {
                                        var v = workLineLocationData.GetValue(start);
                                        if ((v >= 0) && (v < srcHeight))
                                        {
                                            int index = v * srcWidth + x;
                                            workRotatedData.SetValue(index, vh);
                                            // The global min and max follow every height written
                                            // into the result, for the final scaling.
                                            minGlobalHeightValue = Math.Min(minGlobalHeightValue, vh);
                                            maxGlobalHeightValue = Math.Max(maxGlobalHeightValue, vh);
                                            // Records the flat source index start * srcWidth + x,
                                            // from which XyzPlaneFlattenAttachImageY recovers the
                                            // source row.
                                            workRotatedLocationData.SetValue(index, start * srcWidth + x);
                                        }
                                        // 上下より外側となった座標位置の保存
                                        else if (v < 0)
                                        {
                                            topWork = start;
                                            topLocationWork = v;
                                            topValueWork = vh;
                                        }
                                        else if (v >= srcHeight)
                                        {
                                            bottomWork = start;
                                            bottomLocationWork = v;
                                            bottomValueWork = vh;
                                        }
                                        // Seeds the walk below with this sample, and break stops
                                        // the search at the first non-empty cell.
                                        pr = v;
                                        phValue = vh;
                                        break;
                                    }
                                }

                                // 後半は通常のライン間の補正
                                for (int i = start + 1; i < srcHeight; i++)
                                {
                                    double hv = workLineData.GetValue(i);
                                    // An empty cell cuts the chain. phValue becomes NaN while pr
                                    // keeps the last target row, and this continue is outside the
                                    // try, so the finally block does not run. The next sample then
                                    // starts a new single-point segment instead of bridging the
                                    // gap.
                                    if (IsInvalidHeightValue(hv))
                                    {
                                        phValue = hv;
                                        continue;
                                    }
                                    var r = workLineLocationData.GetValue(i);

                                    try
                                    {
                                        int minS, maxS;
                                        double minSValue, maxSValue;
                                        // After a gap, the sample is placed alone at its own
                                        // target row.
                                        if (IsInvalidHeightValue(phValue))
                                        {
                                            minS = r;
                                            maxS = r;
                                            minSValue = maxSValue = hv;
                                        }
                                        else if (r < pr)
                                        {
                                            minS = r;
                                            minSValue = hv;
                                            maxS = pr;
                                            maxSValue = phValue;
                                        }
                                        else if (r > pr)
                                        {
                                            minS = pr;
                                            minSValue = phValue;
                                            maxS = r;
                                            maxSValue = hv;
                                        }
                                        else
                                        {
                                            minS = pr;
                                            maxSValue = minSValue = Math.Max(hv, phValue);
                                            maxS = minS;
                                        }

                                        li.Initilaize(minS, minSValue, maxS, maxSValue);

                                        // 外側となった座標位置の保存
                                        if (r < 0)
                                        {
                                            // Same rule as in the X pass: a top sample replaces
                                            // the stored one when none exists, or when the segment
                                            // at the stored target row is not below the stored
                                            // height.
                                            if ((IsInvalidHeightValue(topValueWork)) || (li.GetValue(topLocationWork) >= topValueWork))
                                            {
                                                topWork = i;
                                                topLocationWork = r;
                                                topValueWork = hv;
                                            }
                                        }
                                        else if (r >= srcHeight)
                                        {
                                            if ((IsInvalidHeightValue(bottomValueWork)) || (li.GetValue(bottomLocationWork) >= bottomValueWork))
                                            {
                                                bottomWork = i;
                                                bottomLocationWork = r;
                                                bottomValueWork = hv;
                                            }
                                        }

                                        // Segments lying fully above or fully below the image
                                        // write nothing.
                                        if ((r < 0 && pr < 0) || (r >= srcHeight && pr >= srcHeight))
                                        {
                                            // 両今外側は無視
                                            continue;
                                        }
                                        // Fills every row the segment covers within the image,
                                        // keeping the higher height per cell.
                                        for (int j = Math.Max(minS, 0); j <= Math.Min(maxS, srcHeight - 1); j++)
                                        {
                                            double p = li.GetValue(j);
                                            int m = j * srcWidth + x;
                                            double v = workRotatedData.GetValue(m);
                                            if ((IsInvalidHeightValue(v)) || (p > v))
                                            {
                                                workRotatedData.SetValue(m, p);
                                                minGlobalHeightValue = Math.Min(minGlobalHeightValue, p);
                                                maxGlobalHeightValue = Math.Max(maxGlobalHeightValue, p);

                                                // The sample's own target row records source index i
                                                // * srcWidth + x. Interior rows of the segment are
                                                // marked as having no direct source, and the cell at
                                                // pr keeps its location.
                                                if (j == r)
                                                {
                                                    int k = i * srcWidth + x;
                                                    workRotatedLocationData.SetValue(m, k);
                                                }
                                                else if (j != pr)
                                                {
                                                    workRotatedLocationData.SetValue(m, Int32.MinValue);
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        pr = r;
                                        phValue = hv;
                                    }
                                }

                                // Attached images follow each finished column while its locations
                                // are final.
                                if (srcAttatchImages != null)
                                {
                                    for (int i = 0; i < srcAttatchImages.Length; i++)
                                    {
                                        XyzPlaneFlattenAttachImageY(
                                            workRotatedLocationData,
                                            srcAttatchImages[i],
                                            destAttatchImages[i],
                                            srcWidth, srcHeight,
                                            x,
                                            topWork, topLocationWork, bottomWork, bottomLocationWork,
                                            workLineColoreData);
                                    }
                                }
                            }
                        }

                        #endregion
                    }
                    finally
                    {
                        // Column buffers are released even if the Y pass throws.
                        if (workLineData != null)
                        {
                            workLineData.Dispose();
                            workLineData = null;
                        }
                        if (workLineLocationData != null)
                        {
                            workLineLocationData.Dispose();
                            workLineLocationData = null;
                        }
                        if (workLineColoreData != null)
                        {
                            workLineColoreData.Dispose();
                            workLineColoreData = null;
                        }
                    }
                }

                #endregion


                #region 残留背景補正済み画像に合わせた画像と新しい校正値を算出する

                {
                    // Every output grey level is divided by this value. It stays 1 unless the
                    // height range is wider than the image's grey range.
                    double newLevelBias = 1;

                    // 出力する高さ画像をクリアしておく
                    destHeightImage.Clear(0);

                    // 値域確保できるか調べる
                    int minOriginalValue = gClb.CalcOriginalValue(minGlobalHeightValue);
                    int maxOriginalValue = gClb.CalcOriginalValue(maxGlobalHeightValue);
                    // Values are scaled to 0..upperLimit in the branch that does not fit.
                    int upperLimit = heightMaxValue;
                    unsafe
                    {
                        int upperOfs;
                        // When the range fits, only an offset is applied and the slope is kept.
                        // For a max value of 65535, with min -100 and max 60000, the range 60100
                        // fits. The offset is then 100 and the intercept shifts by -100*slope.
                        if ((maxOriginalValue - minOriginalValue) <= heightMaxValue)
                        {
                            // An offset is chosen only when needed: a negative minimum is raised
                            // to 0, or a maximum above upperLimit is lowered to exactly
                            // upperLimit.
                            if (minOriginalValue < 0)
                            {
                                upperOfs = -minOriginalValue;
                            }
                            else if (maxOriginalValue > upperLimit)
                            {
                                upperOfs = upperLimit - maxOriginalValue;
                            }
                            else
                            {
                                upperOfs = 0;
                            }

                            // レベルバイアスを１にする
                            newLevelBias = 1.0;

                            // プロジェクトが持つ校正に合わせた係数
                            newGClb.Slope = gClb.Slope;
                            // プロジェクトが持つ校正に合わせたバイアス
                            newGClb.Intercept = gClb.Intercept - upperOfs * newGClb.Slope;
                        }
                        else
                        {
                            // レベルバイアスを求める
                            newLevelBias = (maxOriginalValue - minOriginalValue) / (double)(upperLimit);

                            // プロジェクトが持つ校正に合わせたバイアス
                            upperOfs = -minOriginalValue;

                            // 新規校正を作成する 
                            newGClb.Intercept = minGlobalHeightValue;
                            // The new calibration runs from minGlobalHeightValue at grey 0 to
                            // maxGlobalHeightValue at upperLimit. For example, grey range
                            // -1000..130070 with upperLimit 65535 gives newLevelBias 131070 /
                            // 65535 = 2 and upperOfs 1000, so old grey 65535 becomes (65535 +
                            // 1000) / 2 = 33267.5, which rounds to 33268.
                            newGClb.Slope = (maxGlobalHeightValue - minGlobalHeightValue) / upperLimit;
                        }

                        // 結果の高さ画像を取得
                        ushort* dp = (ushort*)destHeightImage.DibBits.ToPointer();
                        // The output may differ in size from the source; each output pixel takes
                        // the nearest source pixel.
                        int destHeight = destHeightImage.Height;
                        int destWidth = destHeightImage.Width;

                        int srcHeight2 = srcHeightImage.Height;
                        int srcWidth2 = srcHeightImage.Width;

                        // Source-per-output ratios. For a source width of 200 and an output width
                        // of 100, dxRatio is 2, so dx = 50 reads column 100.
                        double dyRatio = srcHeight2 / (double)destHeight;
                        double dxRatio = srcWidth2 / (double)destWidth;

                        // マスクデータをクリアしておく
                        destMaskData.Clear(false);

                        // The work arrays are top-down, so dy indexes rows of the source data
                        // directly.
                        for (int dy = 0; dy < destHeight; dy++)
                        {
                            // Math.Min keeps rounding from stepping past the last source row.
                            int syIndex = Math.Min((int)Math.Round(dy * dyRatio), srcHeight2 - 1);
                            // Output rows are written bottom-up to match DIB order, while the mask
                            // is set with the top-down dy.
                            ushort* dRowP = dp + (destHeight - dy - 1) * destWidth;
                            for (int dx = 0; dx < destWidth; dx++)
                            {
                                int sIndex = syIndex * srcWidth2 + Math.Min((int)Math.Round(dx * dxRatio), srcWidth2 - 1);

                                // Reads the levelled height, or NaN where no sample landed.
                                double hValue = workRotatedData.GetValue(sIndex);
                                if (!IsInvalidHeightValue(hValue))
                                {
                                    // Grey level in the old calibration, shifted by upperOfs and
                                    // divided by newLevelBias, which matches the slope and
                                    // intercept stored in newGClb.
                                    int grayValue1 = gClb.CalcOriginalValue(hValue);
                                    grayValue1 += upperOfs;
                                    dRowP[dx] = (ushort)Math.Round(grayValue1 / newLevelBias);
                                    // Marks the output pixel as holding a height value.
                                    destMaskData.SetValue(dx, dy, true);
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            finally
            {
                // Releases the full-image arrays even if either pass throws.
                if (workRotatedData != null)
                {
                    workRotatedData.Dispose();
                    workRotatedData = null;
                }
                if (workRotatedLocationData != null)
                {
                    workRotatedLocationData.Dispose();
                    workRotatedLocationData = null;
                }
            }
        }

        #endregion

        #region - private method -

        /// <summary>
        /// 無効な高さ値かどうか
        /// </summary>
        /// <param name="value">高さ値</param>
        /// <returns>無効な場合はtrue</returns>
        private static bool IsInvalidHeightValue(double value)
        {
            // NaN is the only marker for an empty height. Comparisons with NaN are always false,
            // so an equality test against InvalidHeightValue could not detect it.
            return double.IsNaN(value);
        }

        /// <summary>
        /// 添付画像情報の欠損補正（走査線X）
        /// </summary>
        /// <param name="locationData">位置情報</param>
        /// <param name="srcAttatchImage">ソース添付画像</param>
        /// <param name="destAttatchImage">出力添付画像</param>
        /// <param name="width">解析対象幅</param>
        /// <param name="height">解析対象高さ</param>
        /// <param name="line">補正する横方向ラインのY座標</param>
        /// <param name="leftSrc">左側オフセットのX座標</param>
        /// <param name="leftDest">左側オフセットの画像補正後のX座標</param>
        /// <param name="rightSrc">右側オフセットのX座標</param>
        /// <param name="rightDest">右側オフセットの画像補正後のX座標</param>
        /// <param name="workLineData">ワーク配列</param>
        private unsafe static void XyzPlaneFlattenAttachImageX(
            IntegerArray locationData,
            Dib srcAttatchImage,
            Dib destAttatchImage,
            int width, int height, int line,
            int leftSrc, int leftDest,
            int rightSrc, int rightDest,
            ColorArray workLineData)
        {
            // Rebuilds one row of an attached color image. Pixels with a direct source copy that
            // source's color, and the others are filled by linear interpolation between the
            // nearest sourced neighbours or an outside sample.
            int y = line;
            // ワークメモリ
            ColorArray lineData = workLineData;
            // The first index of this row in locationData, as used by the X line pass.
            int lineStart = y * width;
            // 処理対象ライン1ラインをワークメモリにコピーする
            byte* sp = (byte*)srcAttatchImage.DibBits.ToPointer();
            // Start of the source row. Rows are stored bottom-up, each pixel takes RBGPlane bytes,
            // and the first three bytes are read as R, G and B.
            sp += ((height - y - 1) * width) * srcAttatchImage.RBGPlane;
            for (int x = 0; x < width; x++)
            {
                // The source row is buffered so colors can be looked up by source column while the
                // destination row is being written.
                lineData.SetR(x, sp[x * srcAttatchImage.RBGPlane]);
                lineData.SetG(x, sp[x * srcAttatchImage.RBGPlane + 1]);
                lineData.SetB(x, sp[x * srcAttatchImage.RBGPlane + 2]);
            }

            // 処理対象領域を初期化
            // ラインに対して値があるＸ座標の最小値、最大値
            byte* dp = (byte*)destAttatchImage.DibBits.ToPointer();
            // Destination row in the same bottom-up layout.
            dp += ((height - y - 1) * width) * destAttatchImage.RBGPlane;
            int minOffset = Int32.MaxValue;
            // minOffset and maxOffset bracket the directly sourced pixels; Int32.MaxValue left in
            // minOffset means the row has none.
            int maxOffset = Int32.MinValue;
            for (int x = 0; x < width; x++)
            {
                byte* dp2 = dp + x * destAttatchImage.RBGPlane;
                // Locations are flat indices into the work arrays; subtracting lineStart gives the
                // source column within this row.
                int iIndex = locationData.GetValue(lineStart + x);
                if (iIndex >= 0)
                {
                    int srcX = iIndex - lineStart;
                    *dp2 = lineData.GetR(srcX);
                    dp2[1] = lineData.GetG(srcX);
                    dp2[2] = lineData.GetB(srcX);
                    minOffset = Math.Min(minOffset, x);
                    maxOffset = Math.Max(maxOffset, x);
                }
                else
                {
                    *dp2 = 0;
                    // Pixels without a source are cleared to black and may be overwritten by the
                    // fill below.
                    dp2[1] = 0;
                    dp2[2] = 0;
                }
            }


            // A recorded sample left of the image (leftSrc >= 0) widens the fill to column 0,
            // where that sample serves as the left anchor.
            if (minOffset != 0 && leftSrc >= 0)
            {
                minOffset = 0;
            }
            // Likewise, a sample right of the image widens the fill to the last column.
            if (maxOffset != (width - 1) && rightSrc >= 0)
            {
                maxOffset = width - 1;
            }

            // 補正なしか1点しかないなら何もしない
            if ((minOffset == Int32.MaxValue) || (maxOffset - minOffset <= 1))
            {
                // A range spanning at most two columns has no pixel between two anchors to fill.
                return;
            }

            // 走査線上の補正
            for (int j = minOffset; j <= maxOffset; j++)
            {
                // 座標位置が該当しない場合は補正する
                if (locationData.GetValue(lineStart + j) < 0)
                {
                    // 左側の基準座標
                    byte destR1, destG1, destB1;
                    // Only directly sourced pixels act as anchors. Gap pixels filled earlier in
                    // this loop keep a negative location, so they are never used.
                    int x1;

                    // Searches left for the nearest directly sourced pixel inside the range; its
                    // color is already in the destination row.
                    for (x1 = j - 1; x1 >= minOffset; x1--)
                    {
                        if (locationData.GetValue(lineStart + x1) >= 0)
                        {
                            break;
                        }
                    }
                    if (x1 >= minOffset)
                    {
                        destR1 = dp[x1 * destAttatchImage.RBGPlane];
                        destG1 = dp[x1 * destAttatchImage.RBGPlane + 1];
                        destB1 = dp[x1 * destAttatchImage.RBGPlane + 2];
                    }
                    else
                    {
                        // No sourced pixel lies to the left, which happens when an outside sample
                        // widened the range to column 0. That sample becomes the anchor, at its
                        // off-image column leftDest with the color of source column leftSrc.
                        x1 = leftDest;
                        destR1 = lineData.GetR(leftSrc);
                        destG1 = lineData.GetG(leftSrc);
                        destB1 = lineData.GetB(leftSrc);
                    }

                    // 右側の基準座標
                    byte destR2, destG2, destB2;
                    int x2;
                    // Searches right for the nearest directly sourced pixel inside the range.
                    for (x2 = j + 1; x2 <= maxOffset; x2++)
                    {
                        if (locationData.GetValue(lineStart + x2) >= 0)
                        {
                            break;
                        }
                    }
                    if (x2 <= maxOffset)
                    {
                        destR2 = dp[x2 * destAttatchImage.RBGPlane];
                        destG2 = dp[x2 * destAttatchImage.RBGPlane + 1];
                        destB2 = dp[x2 * destAttatchImage.RBGPlane + 2];
                    }
                    else
                    {
                        // The right anchor falls back to the outside sample at column rightDest
                        // with the color of source column rightSrc.
                        x2 = rightDest;
                        destR2 = lineData.GetR(rightSrc);
                        destG2 = lineData.GetG(rightSrc);
                        destB2 = lineData.GetB(rightSrc);
                    }

                    // Each channel is interpolated between anchor positions x1 and x2 and rounded
                    // to a byte.
                    byte destR = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationX(x1, destR1, x2, destR2, j));
                    dp[j * destAttatchImage.RBGPlane] = destR;

                    byte destG = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationX(x1, destG1, x2, destG2, j));
                    dp[j * destAttatchImage.RBGPlane + 1] = destG;

                    byte destB = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationX(x1, destB1, x2, destB2, j));
                    dp[j * destAttatchImage.RBGPlane + 2] = destB;


                }
            }
        }

        /// <summary>
        /// 補正線の線形補間計算
        /// </summary>
        /// <param name="left">左位置</param>
        /// <param name="leftValue">左画素値</param>
        /// <param name="right">右位置</param>
        /// <param name="rightValue">右画素値</param>
        /// <param name="i">求める箇所</param>
        /// <returns>i位置の画素値</returns>
        private static double XyzPlaneFlattenBackgroundComplementLinearInterpolationX(
            int left, double leftValue,
            int right, double rightValue, int i)
        {
            // Straight-line interpolation. For left 2 with value 100, right 6 with value 200 and i
            // 3: r1 = 4, r2 = 0.25, r3 = 0.75, giving 125. left can be negative when an outside
            // sample is the anchor.
            double r1 = right - left;
            double r2 = (i - left) / r1;
            double r3 = (right - i) / r1;
            return r3 * leftValue + r2 * rightValue;
        }

        /// <summary>
        /// 添付画像情報の欠損補正（走査線Y）
        /// </summary>
        /// <param name="locationData">位置情報</param>
        /// <param name="srcAttatchImage">ソース添付画像</param>
        /// <param name="destAttatchImage">出力添付画像</param>
        /// <param name="width">解析対象幅</param>
        /// <param name="height">解析対象高さ</param>
        /// <param name="line">補正する横方向ラインのY座標</param>
        /// <param name="topSrc">上側オフセットのX座標</param>
        /// <param name="topDest">上側オフセットの画像補正後のX座標</param>
        /// <param name="bottomSrc">下側オフセットのX座標</param>
        /// <param name="bottomDest">下側オフセットの画像補正後のX座標</param>
        /// <param name="workLineData">ワーク配列</param>
        private unsafe static void XyzPlaneFlattenAttachImageY(
            IntegerArray locationData,
            Dib srcAttatchImage,
            Dib destAttatchImage,
            int width, int height, int line,
            int topSrc, int topDest,
            int bottomSrc, int bottomDest,
            ColorArray workLineData)
        {
            // Column counterpart of XyzPlaneFlattenAttachImageX: line is the column x, and
            // positions along it are rows.
            int x = line;
            ColorArray lineData = workLineData;
            // ワークメモリ
            byte* sp = (byte*)srcAttatchImage.DibBits.ToPointer();
            // Both images are addressed pixel by pixel below, since a column is not contiguous in
            // memory.
            byte* dp = (byte*)destAttatchImage.DibBits.ToPointer();

            // 処理対象ライン1ラインをワークメモリにコピーする
            for (int y = 0; y < height; y++)
            {
                // Source pixel of top-down row y, taken from DIB row height - y - 1.
                byte* sp2 = sp + ((height - y - 1) * width + x) * srcAttatchImage.RBGPlane;
                lineData.SetR(y, *sp2);
                lineData.SetG(y, sp2[1]);
                lineData.SetB(y, sp2[2]);
            }

            // 処理対象領域を初期化
            // ラインに対して値があるＸ座標の最小値、最大値
            int minOffset = Int32.MaxValue;
            // minOffset and maxOffset bracket the rows that have a direct source.
            int maxOffset = Int32.MinValue;
            for (int y = 0; y < height; y++)
            {
                // Destination pixel for row y in the bottom-up layout.
                byte* dp2 = dp + ((height - y - 1) * width + x) * destAttatchImage.RBGPlane;
                int iIndex = locationData.GetValue(y * width + x);
                if (iIndex >= 0)
                {
                    // Y-pass locations are i * width + x, so integer division by width gives the
                    // source row i.
                    int srcY = iIndex / width;
                    *dp2 = lineData.GetR(srcY);
                    dp2[1] = lineData.GetG(srcY);
                    dp2[2] = lineData.GetB(srcY);
                    minOffset = Math.Min(minOffset, y);
                    maxOffset = Math.Max(maxOffset, y);
                }
                else
                {
                    *dp2 = 0;
                    dp2[1] = 0;
                    dp2[2] = 0;
                }
            }


            // A sample above the image (topSrc >= 0) widens the fill to row 0.
            if (minOffset != 0 && topSrc >= 0)
            {
                minOffset = 0;
            }
            // A sample below the image widens the fill to the last row.
            if (maxOffset != (height - 1) && bottomSrc >= 0)
            {
                maxOffset = height - 1;
            }

            // 補正なしか1点しかないなら何もしない
            if ((minOffset == Int32.MaxValue) || (maxOffset - minOffset <= 1))
            {
                // A range spanning at most two rows has no pixel between two anchors to fill.
                return;
            }


            // 走査線上の補正
            for (int j = minOffset; j <= maxOffset; j++)
            {
                // 座標位置が該当しない場合は補正する
                if (locationData.GetValue(j * width + x) < 0)
                {
                    // 上側の基準座標
                    byte topR, topG, topB;
                    int y1;
                    // Searches upward for the nearest directly sourced row; its color is already
                    // in the destination.
                    for (y1 = j - 1; y1 >= minOffset; y1--)
                    {
                        if (locationData.GetValue(y1 * width + x) >= 0)
                        {
                            break;
                        }
                    }
                    if (y1 >= minOffset)
                    {
                        byte* dp2 = dp + ((height - y1 - 1) * width + x) * destAttatchImage.RBGPlane;
                        topR = *dp2;
                        topG = dp2[1];
                        topB = dp2[2];
                    }
                    else
                    {
                        // No sourced row lies above, so the top outside sample is the anchor, at
                        // its off-image row topDest with the color of source row topSrc.
                        y1 = topDest;
                        topR = lineData.GetR(topSrc);
                        topG = lineData.GetG(topSrc);
                        topB = lineData.GetB(topSrc);
                    }

                    // 下側の基準座標
                    byte bottomR, bottomG, bottomB;
                    int y2;
                    // Searches downward for the nearest directly sourced row.
                    for (y2 = j + 1; y2 <= maxOffset; y2++)
                    {
                        if (locationData.GetValue(y2 * width + x) >= 0)
                        {
                            break;
                        }
                    }
                    if (y2 <= maxOffset)
                    {
                        byte* dp2 = dp + ((height - y2 - 1) * width + x) * destAttatchImage.RBGPlane;
                        bottomR = *dp2;
                        bottomG = dp2[1];
                        bottomB = dp2[2];
                    }
                    else
                    {
                        // The bottom anchor falls back to the outside sample at row bottomDest
                        // with the color of source row bottomSrc.
                        y2 = bottomDest;
                        bottomR = lineData.GetR(bottomSrc);
                        bottomG = lineData.GetG(bottomSrc);
                        bottomB = lineData.GetB(bottomSrc);
                    }

                    // Destination pixel of the gap row j, rounded per channel after interpolation.
                    byte* dp2a = dp + ((height - j - 1) * width + x) * destAttatchImage.RBGPlane;
                    byte destR = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationY(y1, topR, y2, bottomR, j));
                    *dp2a = destR;

                    byte destG = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationY(y1, topG, y2, bottomG, j));
                    dp2a[1] = destG;

                    byte destB = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationY(y1, topB, y2, bottomB, j));
                    dp2a[2] = destB;
                }
            }
        }

        /// <summary>
        /// 補正中線の線形補間計算
        /// </summary>
        /// <param name="top">上位置</param>
        /// <param name="topValue">上画素値</param>
        /// <param name="bottom">下位置</param>
        /// <param name="bottomValue">下画素値</param>
        /// <param name="j">求める箇所</param>
        /// <returns>j位置の画素値</returns>
        private static double XyzPlaneFlattenBackgroundComplementLinearInterpolationY(
            int top, double topValue,
            int bottom, double bottomValue, int j)
        {
            // Same formula as the X version. For top -2 with value 40, bottom 4 with value 100 and
            // j 0: r1 = 6, r2 = 1/3, r3 = 2/3, giving 60.
            double r1 = bottom - top;
            double r2 = (j - top) / r1;
            double r3 = (bottom - j) / r1;
            return r3 * topValue + r2 * bottomValue;
        }
        #endregion
    }
}
