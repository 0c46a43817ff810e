/*
 * Levels a height image in two passes by rotating its points, first in the column–height plane by
 * -atan(c1) and then in the row–height plane by -atan(c2), each about the image centre and the
 * height the given line has there. Each pass writes rotated heights into a shared work array and
 * each point's new pixel position into a shared location array. It then shifts those positions
 * back into the image where it can, scatters every line to its new positions, and fills the gaps
 * inside each line by linear interpolation. Attach colour images follow the same mapping through
 * the location array, so each attach pass must run while that array still holds its own pass's
 * result. Finally heights are rescaled into the destination's raw range and a matching calibration
 * is returned. The nested MemorySizeChecker allocates arrays of the same sizes beforehand, to test
 * whether the work will fit.
 */
using System;
using System.Collections.Generic;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.ArrayData;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
    /// <summary>
    /// 高速観察対応XYZ傾き平面化バックグラウンド処理
    /// </summary>
    internal class FlattenBackgroundXyzLight : IFlattenBackgroundXyzCore
    {
        /// <summary>
        /// 無効値を定義
        /// </summary>
		private const double InvalidHeightValue = double.NaN;

        #region "IFlattenBackgroundXyzCore"メンバ
        /// <summary>
        /// 使用メモリサイズのチェッカを取得する
        /// </summary>
        /// <param name="imageWidth">画像幅</param>
        /// <param name="imageHeight">画像高さ</param>
        /// <param name="hasAttatchImages">アタッチ画像有無</param>
        /// <param name="hasMaskData">マスクデータの有無</param>
        /// <returns>メモリサイズチェッカ</returns>
        public IMemorySizeChecker GetMemorySize(int imageWidth, int imageHeight, bool hasAttatchImages, bool hasMaskData)
        {
            // Nothing is allocated here; the checker only records the sizes until its AllocMemory
            // is called.
            return new MemorySizeChecker(imageWidth, imageHeight, hasAttatchImages, hasMaskData);
        }

		/// <summary>
		///XOY平面基準面フラット化処理（高速観察対応）
		/// </summary>
		/// <param name="srcHeightImage">元観察画像</param>
		/// <param name="destHeightImage">補正後観察画像</param>
		/// <param name="destMaskData"></param>
		/// <param name="srcAttatchImages">元アタッチ画像</param>
		/// <param name="destAttatchImages">補正後アタッチ画像</param>
		/// <param name="clb">観察キャリブレーション</param>
		/// <param name="gClb">プレビュー用暫定キャリブレーション</param>
		/// <param name="c1">平面１</param>
		/// <param name="i1">切片１</param>
		/// <param name="c2">平面２</param>
		/// <param name="i2">切片２</param>
		/// <param name="newGClb">新しいキャリブレーション</param>
		public unsafe void XyzPlaneFlattenBackground(
			Dib srcHeightImage,
			Dib destHeightImage,
			MaskData destMaskData,
			Dib[] srcAttatchImages,
			Dib[] destAttatchImages,
			Calibration clb,
			Calibration gClb,
			double c1,
			double i1,
			double c2,
			double i2,
			out Calibration newGClb)
		{
			// newGClb starts as gClb.Clone(), and only its Slope and Intercept are set at the end.
			newGClb = gClb.Clone();

			int imageWidth = srcHeightImage.Width;
			int imageHeight = srcHeightImage.Height;
			// Work arrays are indexed top row first as iy * imageWidth + ix, while the DIBs are
			// read and written bottom row first, hence the (height - iy - 1) terms below.
			int imageSize = imageWidth * imageHeight;

			// imageMaxVal, taken from the source image, is the raw range the final rescale fits
			// the levelled heights into.
			int imageMaxVal = srcHeightImage.MaxValue;
			// minHeight and maxHeight are only filled by the second pass scatter; they are reset
			// again before that pass.
			double maxHeight = double.MinValue;
			double minHeight = double.MaxValue;

			DoubleArray workHeightArray = null;
			IntegerArray locationArray = null;

			// Both work arrays are disposed in the finally block even if a step throws.
			try
			{
				// ワーク画像を作成する
				workHeightArray = new DoubleArray(imageSize);
				locationArray = new IntegerArray(imageSize);

				// Every cell starts as NaN height and int.MinValue location, the values later
				// steps read as having no data.
				workHeightArray.SetAll(InvalidHeightValue);
				locationArray.SetAll(int.MinValue);

				double centerX = imageWidth / 2d;
				// The pivot is the horizontal centre and the height the line c1*x + i1 has there;
				// e.g. width 640, c1 = 0.01, i1 = 2 gives a pivot at (320, 5.2).
				double c1Tgt1 = (c1 * centerX) + i1;
				// With this angle, a point on that line has (gy - c1Tgt1) = c1*(x - centerX),
				// which makes its new height exactly c1Tgt1, so the sloped line comes out level.
				double radian1 = -Math.Atan(c1);
				double sin1 = Math.Sin(radian1);
				double cos1 = Math.Cos(radian1);

				// ワーク画像を１パス目の変換後のデータで埋める

				int exMin = int.MaxValue;
				// exMin and exMax collect the range of new column positions, so the shift below
				// can pull them back into 0..imageWidth-1.
				int exMax = int.MinValue;

				ushort* pSrcHeightImage = (ushort*)srcHeightImage.DibBits.ToPointer();
				// Columns are the outer loop, so x is calibrated once per column before each row
				// of that column is rotated.
				for (int ix = 0; ix < imageWidth; ix++)
				{
					double x = clb.GetCalibValue(ix);

					for (int iy = 0; iy < imageHeight; iy++)
					{
						int work = (iy * imageWidth) + ix;
						// Work row iy takes DIB row imageHeight - iy - 1 because the DIB stores
						// the bottom row first.
						ushort h = pSrcHeightImage[((imageHeight - iy - 1) * imageWidth) + ix];
						double gy = gClb.GetCalibValue(h);

						// nx is the rotated height and goes into the height array; y is the
						// rotated horizontal coordinate, which clb.CalcOriginalValue turns back
						// into a pixel column ny.
						double nx = ((x - centerX) * sin1) + ((gy - c1Tgt1) * cos1) + c1Tgt1;
						workHeightArray.SetValue(work, nx);

						double y = ((x - centerX) * cos1) - ((gy - c1Tgt1) * sin1) + centerX;
						int ny = clb.CalcOriginalValue(y);
						locationArray.SetValue(work, ny);

						exMin = Math.Min(exMin, ny);
						exMax = Math.Max(exMax, ny);
					}
				}

				// 画面表示範囲を超えている場合の補正
				int w1 = 0;
				int w2 = imageWidth - 1;
				// If columns spill past the left edge only, all of them move right by the smaller
				// of the overshoot and the free room on the right, so the right end never leaves
				// the image; e.g. width 640, exMin = -50, exMax = 630 gives d = min(50, 9) = 9.
				// When both ends or neither end overshoot, nothing is shifted.
				if ((exMin < w1) && (exMax < w2))
				{
					int d = Math.Min(w1 - exMin, w2 - exMax);
					for (int i = 0; i < imageSize; i++)
					{
						locationArray.SetValue(i, locationArray.GetValue(i) + d);
					}
				}
				else if ((exMax > w2) && (exMin > w1))
				{
					// Mirror case for a right overshoot: d is negative and is the smaller move;
					// e.g. exMin = 10, exMax = 650 gives d = max(-11, -10) = -10, which stops at
					// the left edge.
					int d = Math.Max(w2 - exMax, w1 - exMin);
					for (int i = 0; i < imageSize; i++)
					{
						locationArray.SetValue(i, locationArray.GetValue(i) + d);
					}
				}

				// One-row buffers let each row be scattered in place inside the work arrays.
				using (DoubleArray tempHeightArray = new DoubleArray(imageWidth))
				using (IntegerArray tempIndexArray = new IntegerArray(imageWidth))
				{
					for (int iy = 0; iy < imageHeight; iy++)
                    {
                        int yiw = iy * imageWidth;

                        // 元の画像を一時配列に保存
                        for (int ix = 0; ix < imageWidth; ix++)
                        {
                            // The row is moved into the buffers and cleared to no data, so the
                            // scatter below writes into an empty row.
                            int i = yiw + ix;
                            tempHeightArray.SetValue(ix, workHeightArray.GetValue(i));
                            workHeightArray.SetValue(i, InvalidHeightValue);
                            tempIndexArray.SetValue(ix, locationArray.GetValue(i));
                            locationArray.SetValue(i, int.MinValue);
                        }

                        // 最小/最大インデックスを初期化
                        int startPosIndex = int.MaxValue;
                        int endPosIndex = int.MinValue;

                        for (int ix = 0; ix < imageWidth; ix++)
                        {
                            // Each pixel goes to column targetPosIndex of the same row; positions
                            // outside 0..imageWidth-1 are dropped.
                            int currentIndex = yiw + ix;

                            // コピー先のインデックスを取得
                            int targetPosIndex = tempIndexArray.GetValue(ix);

                            // インデックスの範囲をチェック
                            if ((targetPosIndex >= 0) && (targetPosIndex < imageWidth))
                            {
                                int copyIndex = yiw + targetPosIndex;

                                double existingHeigh = workHeightArray.GetValue(copyIndex);
                                // When two pixels land on one column the higher height wins, and
                                // the location cell records the source index yiw + ix that
                                // produced it.
                                double tempHeight = tempHeightArray.GetValue(ix);

                                // 既存値チェック
                                if ((double.IsNaN(existingHeigh)) || (tempHeight > existingHeigh))
                                {
                                    // データのコピー
                                    workHeightArray.SetValue(copyIndex, tempHeight);
                                    // locationArray now maps each written cell to its source
                                    // index; cells left at int.MinValue are the gaps, which the
                                    // attach X pass relies on.
                                    locationArray.SetValue(copyIndex, currentIndex);
                                    startPosIndex = Math.Min(startPosIndex, targetPosIndex);
                                    endPosIndex = Math.Max(endPosIndex, targetPosIndex);
                                }
                            }
                        }

                        // Gaps are only filled between the leftmost and rightmost written columns,
                        // and only when those are at least two apart; cells outside that span stay
                        // NaN.
                        if ((endPosIndex - startPosIndex) > 1)
                        {
                            for (int i = startPosIndex; i <= endPosIndex; i++)
                            {
                                // 値が無効値であるとき
                                if (double.IsNaN(workHeightArray.GetValue(yiw + i)))
                                {
                                    // 左方向に最初の既存値を検索
                                    int leftPosIndex = i - 1;
                                    double leftPosHeight = InvalidHeightValue;
                                    // Both ends of the span were written, so the left and right
                                    // searches always stop on a value. Cells are filled left to
                                    // right, so the left neighbour is usually the cell just
                                    // interpolated; it lies on the same straight line, so the
                                    // result matches interpolating between the original
                                    // neighbours.
                                    for (; leftPosIndex >= startPosIndex; leftPosIndex--)
                                    {
                                        if (!double.IsNaN(workHeightArray.GetValue(yiw + leftPosIndex)))
                                        {
                                            int leftIndex = yiw + leftPosIndex;
                                            leftPosHeight = workHeightArray.GetValue(leftIndex);
                                            break;
                                        }
                                    }

                                    // 右方向に最初の既存値を検索
                                    int rightPosIndex = i + 1;
                                    double rightPosHeight = InvalidHeightValue;
                                    for (; rightPosIndex <= endPosIndex; rightPosIndex++)
                                    {
                                        if (!double.IsNaN(workHeightArray.GetValue(yiw + rightPosIndex)))
                                        {
                                            int rightIndex = yiw + rightPosIndex;
                                            rightPosHeight = workHeightArray.GetValue(rightIndex);
                                            break;
                                        }
                                    }

                                    // 線形補完のための処理を呼び出し
                                    double tgtHeight = XyzPlaneFlattenBackgroundComplementLinearInterpolationX(leftPosIndex, leftPosHeight, rightPosIndex, rightPosHeight, i);

                                    // An interpolated cell gets a height but keeps location
                                    // int.MinValue, so the attach pass treats it as a gap too.
                                    workHeightArray.SetValue(yiw + i, tgtHeight);
                                }
                            }
                        }
                    }
				}

				// アタッチ画像も同じ処理
				if (srcAttatchImages != null)
				{
					// destAttatchImages must have at least as many entries as srcAttatchImages,
					// since it is indexed with the same i.
					for (int i = 0; i < srcAttatchImages.Length; i++)
					{
						// The attach X pass must run here, while locationArray holds the first
						// pass mapping; that array is cleared right after.
						XyzPlaneFlattenAttachImageX(locationArray, srcAttatchImages[i], destAttatchImages[i], imageWidth, imageHeight);
						// The Y pass below reads srcAttatchImages again, so whatever this copy
						// leaves in them is what that pass starts from.
						srcAttatchImages[i].CopyDibBits(destAttatchImages[i].DibBits);
					}
				}

				// ワーク画像を初期化する
				locationArray.SetAll(int.MinValue);
				maxHeight = double.MinValue;
				minHeight = double.MaxValue;

				double centerY = imageHeight / 2d;
				// Same rotation for the rows, about the vertical centre and the height of c2*y +
				// i2 there; e.g. height 480, c2 = -0.02, i2 = 1 gives c2Tgt2 = -0.02*240 + 1 =
				// -3.8.
				double c2Tgt2 = (c2 * centerY) + i2;
				double radian2 = -Math.Atan(c2);
				double sin2 = Math.Sin(radian2);
				double cos2 = Math.Cos(radian2);

				// ワーク画像を２パス目の変換後のデータで埋める

				int ey1 = int.MaxValue;
				// ey1 and ey2 collect the range of new row positions, taken from cells with a
				// height only.
				int ey2 = int.MinValue;

				for (int iy = 0; iy < imageHeight; iy++)
                {
                    int yiw = iy * imageWidth;
                    // y is calibrated from work row iy, which is already top row first after the
                    // first pass flip.
                    double y = clb.GetCalibValue(iy);

					for (int ix = 0; ix < imageWidth; ix++)
                    {
                        int work = yiw + ix;
						double h = workHeightArray.GetValue(work);
						// NaN cells left outside the first pass spans are skipped and keep
						// location int.MinValue.
						if (!double.IsNaN(h))
						{
							// ワーク画像の作成
							// 新しい高さを求める
							double ny = ((y - centerY) * sin2) + ((h - c2Tgt2) * cos2) + c2Tgt2;
							workHeightArray.SetValue(work, ny);

							// 新しいインデックスを求め
							double x = ((y - centerY) * cos2) - ((h - c2Tgt2) * sin2) + centerY;
							int nx = clb.CalcOriginalValue(x);
							locationArray.SetValue(work, nx);

							ey1 = Math.Min(ey1, nx);
							ey2 = Math.Max(ey2, nx);
						}
					}
				}

				// 画面表示範囲を超えている場合の補正
				int h1 = 0;
				int h2 = imageHeight - 1;
				// This is the same edge correction as the first pass, applied to rows and only to
				// cells with a height. The int.MinValue markers are never shifted, since adding a
				// negative d to int.MinValue would wrap around to a large positive index.
				if ((ey1 < h1) && (ey2 < h2))
				{
					int d = Math.Min(h1 - ey1, h2 - ey2);
					for (int i = 0; i < imageSize; i++)
					{
						if (!double.IsNaN(workHeightArray.GetValue(i)))
						{
							int index = locationArray.GetValue(i);
							locationArray.SetValue(i, index + d);
						}
					}
				}
				else if ((ey2 > h2) && (ey1 > h1))
				{
					int d = Math.Max(h2 - ey2, h1 - ey1);
					for (int i = 0; i < imageSize; i++)
					{
						if (!double.IsNaN(workHeightArray.GetValue(i)))
						{
							int index = locationArray.GetValue(i);
							locationArray.SetValue(i, index + d);
						}
					}
				}

				// The buffers hold one column, imageHeight entries long; each column is moved out,
				// cleared and scattered back by row.
				using (DoubleArray tempHeightArray = new DoubleArray(imageHeight))
				using (IntegerArray tempIndexArray = new IntegerArray(imageHeight))
                {
                    for (int ix = 0; ix < imageWidth; ix++)
                    {
                        // 元の画像を一時配列に保存
                        for (int iy = 0; iy < imageHeight; iy++)
                        {
                            int i = (iy * imageWidth) + ix;
                            double v = workHeightArray.GetValue(i);
                            tempHeightArray.SetValue(iy, v);
                            workHeightArray.SetValue(i, InvalidHeightValue);
                            if (!double.IsNaN(v))
                            {
                                var q = locationArray.GetValue(i);
                                tempIndexArray.SetValue(iy, q);
                            }
                            else
                            {
                                // Cells without a height get target int.MinValue, so the range
                                // check below drops them.
                                tempIndexArray.SetValue(iy, int.MinValue);
                            }

                            locationArray.SetValue(i, int.MinValue);
                        }

                        // 最小/最大インデックスを初期化
                        int startPosIndex = int.MaxValue;
                        int endPosIndex = int.MinValue;

                        for (int iy = 0; iy < imageHeight; iy++)
                        {
                            int index = (iy * imageWidth) + ix;
                            int targetPosIndex = tempIndexArray.GetValue(iy);

                            // インデックスの範囲をチェック
                            if ((targetPosIndex >= 0) && (targetPosIndex < imageHeight))
                            {
                                // As in the first pass the higher height wins a shared cell. Min
                                // and max heights come only from scattered values, which also
                                // bound every interpolated value.
                                double h = tempHeightArray.GetValue(iy);
                                if (!double.IsNaN(h))
                                {
                                    int copyIndex = (targetPosIndex * imageWidth) + ix;

                                    double existingHeigh = workHeightArray.GetValue(copyIndex);

                                    // 既存値チェック
                                    if (double.IsNaN(existingHeigh) || (h > existingHeigh))
                                    {
                                        // データのコピー
                                        workHeightArray.SetValue(copyIndex, h);
                                        minHeight = Math.Min(minHeight, h);
                                        maxHeight = Math.Max(maxHeight, h);
                                        startPosIndex = Math.Min(startPosIndex, targetPosIndex);
                                        endPosIndex = Math.Max(endPosIndex, targetPosIndex);

                                        // The stored value is the source index after the first
                                        // pass; the attach Y pass turns it into a source row with
                                        // idx / imageWidth.
                                        locationArray.SetValue(copyIndex, index);
                                    }
                                }
                            }
                        }

                        // ギャップ補完
                        if ((endPosIndex - startPosIndex) > 1)
                        {
                            // Gap filling is the same as in the first pass, but runs down a column
                            // with a stride of imageWidth.
                            for (int i = startPosIndex; i <= endPosIndex; i++)
                            {
                                if (double.IsNaN(workHeightArray.GetValue(i * imageWidth + ix)))
                                {
                                    // 左方向
                                    int leftPosIndex = i - 1;
                                    double leftPosHeight = double.NaN;
                                    for (; leftPosIndex >= startPosIndex; leftPosIndex--)
                                    {
                                        if (!double.IsNaN(workHeightArray.GetValue((leftPosIndex * imageWidth) + ix)))
                                        {
                                            leftPosHeight = workHeightArray.GetValue((leftPosIndex * imageWidth) + ix);
                                            break;
                                        }
                                    }

                                    // 右方向
                                    int rightPosIndex = i + 1;
                                    double rightPosHeight = double.NaN;
                                    for (; rightPosIndex <= endPosIndex; rightPosIndex++)
                                    {
                                        if (!double.IsNaN(workHeightArray.GetValue((rightPosIndex * imageWidth) + ix)))
                                        {
                                            rightPosHeight = workHeightArray.GetValue((rightPosIndex * imageWidth) + ix);
                                            break;
                                        }
                                    }

                                    // 線形補完
                                    int index = (i * imageWidth) + ix;
                                    double resultValue = XyzPlaneFlattenBackgroundComplementLinearInterpolationY(leftPosIndex, leftPosHeight, rightPosIndex, rightPosHeight, i);
                                    workHeightArray.SetValue(index, resultValue);
                                }
                            }
                        }
                    }
                }

                // アタッチ画像処理
                if (srcAttatchImages != null)
                {
                    for (int i = 0; i < srcAttatchImages.Length; i++)
                    {
                        // Only the Y mapping runs here; the attach images are not rescaled.
                        XyzPlaneFlattenAttachImageY(locationArray, srcAttatchImages[i], destAttatchImages[i], imageWidth, imageHeight);
                    }
                }

                // フラット化後の観察画像を埋める
                destHeightImage.Clear(0);
				// The height range is turned back into raw values under gClb, to test whether it
				// fits the raw range 0..imageMaxVal.
				int origMinHeight = gClb.CalcOriginalValue(minHeight);
				int origMaxHeight = gClb.CalcOriginalValue(maxHeight);

				double slope;
				int delta;

				// If it fits, raw values keep their scale (slope 1) and are only moved by delta
				// into range; e.g. imageMaxVal 65535, origMinHeight = -100, origMaxHeight = 30000
				// gives delta = 100 and raw values 0..30100.
				if ((origMaxHeight - origMinHeight) <= imageMaxVal)
				{
					slope = 1;
					if (origMinHeight < 0)
					{
						delta = -origMinHeight;
					}
					else if (origMaxHeight > imageMaxVal)
					{
						delta = imageMaxVal - origMaxHeight;
					}
					else
					{
						delta = 0;
					}

					newGClb.Slope = gClb.Slope;
					// The intercept is lowered by delta * Slope to offset the raw values being
					// raised by delta.
					newGClb.Intercept = gClb.Intercept - (delta * newGClb.Slope);
				}
				else
				{
					// Otherwise the range is squeezed onto 0..imageMaxVal; e.g. origMinHeight = 0,
					// origMaxHeight = 131070, imageMaxVal = 65535 give slope = 2, so 131070 maps
					// to 65535. newGClb then spans minHeight at raw 0 to maxHeight at raw
					// imageMaxVal.
					slope = (double)(origMaxHeight - origMinHeight) / imageMaxVal;
					delta = -origMinHeight;
					newGClb.Intercept = minHeight;
					newGClb.Slope = (maxHeight - minHeight) / imageMaxVal;
				}

				ushort* pDestHeightImage = (ushort*)destHeightImage.DibBits.ToPointer();
				int destImageHeight = destHeightImage.Height;
				int destImageWidth = destHeightImage.Width;
				int srcImageHeight = srcHeightImage.Height;
				int srcImageWidth = srcHeightImage.Width;
				// The destination may differ in size from the source. Each destination pixel takes
				// the nearest source cell by rounding iy * steppingY and ix * steppingX, clamped
				// to the last row and column; e.g. source width 640 and destination width 320 map
				// ix 10 to column 20.
				double steppingY = (double)srcImageHeight / destImageHeight;
				double steppingX = (double)srcImageWidth / destImageWidth;
				// Pixels without a height stay 0 from Clear(0) and keep a false mask; only written
				// pixels are marked true.
				destMaskData.Clear(false);
				for (int iy = 0; iy < destImageHeight; iy++)
				{
					int srcYIndex = Math.Min((int)Math.Round(iy * steppingY), srcImageHeight - 1);
					// The destination DIB is written bottom row first, the reverse of the work
					// array layout.
					ushort* pDest = pDestHeightImage + ((destImageHeight - iy - 1) * destImageWidth);

					for (int ix = 0; ix < destImageWidth; ix++)
					{
						int locationIndex = (srcYIndex * srcImageWidth) + Math.Min((int)Math.Round(ix * steppingX), srcImageWidth - 1);

						double h = workHeightArray.GetValue(locationIndex);
						if (!double.IsNaN(h))
						{
							// カレントのキャリブレーションから内部値データを逆引きする
							int hori = gClb.CalcOriginalValue(h);

							// ある程度正規化する
							hori += delta;
							// Adding delta, dividing by slope and rounding gives the final raw
							// value, matching the newGClb set above.
							pDest[ix] = (ushort)Math.Round(hori / slope);
							destMaskData.SetValue(ix, iy, true);
						}
					}
				}
			}
			finally
			{
				// Each disposal is guarded because an allocation may have failed before either
				// array existed.
				if (workHeightArray != null)
				{
					workHeightArray.Dispose();
					workHeightArray = null;
				}

				if (locationArray != null)
				{
					locationArray.Dispose();
					locationArray = null;
				}
			}
		}
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// アタッチ画像のフラット化処理
        /// </summary>
        /// <param name="locationData">ロケーションデータ</param>
        /// <param name="srcAttatchImage">アタッチ画像</param>
        /// <param name="destAttatchImage">アタッチ画像のフラット化処理後</param>
        /// <param name="width">画像幅</param>
        /// <param name="height">画像高さ</param>
        private static unsafe void XyzPlaneFlattenAttachImageX(IntegerArray locationData, Dib srcAttatchImage, Dib destAttatchImage, int width, int height)
        {
            // Applies the first pass mapping to a colour image. Each destination pixel takes the
            // colour of the source pixel whose index the location array holds, cells with no
            // source become black, and black gaps between the outermost mapped columns are
            // interpolated per channel. Pixels are read as RBGPlane bytes with channels at offsets
            // 0, 1 and 2, and rows packed width * RBGPlane bytes apart.
            using (ColorArray tmpLine = new ColorArray(width))
            {
                for (int iy = 0; iy < height; iy++)
                {
                    int yiw = iy * width;
                    byte* pSrc = (byte*)srcAttatchImage.DibBits.ToPointer();
                    // Work row iy maps to DIB row height - iy - 1, the same flip the height pass
                    // used when reading.
                    pSrc += ((height - iy - 1) * width) * srcAttatchImage.RBGPlane;

                    for (int ix = 0; ix < width; ix++)
                    {
                        tmpLine.SetR(ix, pSrc[ix * srcAttatchImage.RBGPlane]);
                        tmpLine.SetG(ix, pSrc[(ix * srcAttatchImage.RBGPlane) + 1]);
                        tmpLine.SetB(ix, pSrc[(ix * srcAttatchImage.RBGPlane) + 2]);
                    }

                    byte* pDest = (byte*)destAttatchImage.DibBits.ToPointer();
                    pDest += ((height - iy - 1) * width) * destAttatchImage.RBGPlane;
                    int spx = int.MaxValue;
                    int epx = int.MinValue;

                    for (int ix = 0; ix < width; ix++)
                    {
                        byte* pDestLine = pDest + (ix * destAttatchImage.RBGPlane);
                        int idx = locationData.GetValue(yiw + ix);
                        if (idx >= 0)
                        {
                            // The location holds yiw + source column, so subtracting iy * width
                            // recovers the column; e.g. width 640, iy 2, idx 1300 gives column 20.
                            int l = idx - (iy * width);
                            *pDestLine = tmpLine.GetR(l);
                            *(pDestLine + 1) = tmpLine.GetG(l);
                            *(pDestLine + 2) = tmpLine.GetB(l);
                            // spx and epx bound the mapped destination columns; only cells between
                            // them are interpolated.
                            spx = Math.Min(spx, ix);
                            epx = Math.Max(epx, ix);
                        }
                        else
                        {
                            *pDestLine = 0;
                            *(pDestLine + 1) = 0;
                            *(pDestLine + 2) = 0;
                        }
                    }

                    // 補間
                    if ((spx != int.MaxValue) && ((epx - spx) > 1))
                    {
                        // Gaps are the cells with a negative location, the same cells the height
                        // pass interpolated inside its span. Since spx and epx are mapped, the
                        // searches below always stop on a mapped pixel.
                        for (int i = spx; i <= epx; i++)
                        {
                            if (locationData.GetValue(yiw + i) < 0)
                            {
                                int leftPosIndex = i - 1;
                                for (; leftPosIndex >= spx; leftPosIndex--)
                                {
                                    int lidx = yiw + leftPosIndex;
                                    if (locationData.GetValue(lidx) >= 0)
                                    {
                                        break;
                                    }
                                }

                                int rightPosIndex = i + 1;
                                for (; rightPosIndex <= epx; rightPosIndex++)
                                {
                                    int ridx = yiw + rightPosIndex;
                                    if (locationData.GetValue(ridx) >= 0)
                                    {
                                        break;
                                    }
                                }

                                // Each channel is interpolated between the nearest mapped pixels
                                // already written to pDest and rounded to a byte. Filled cells
                                // keep a negative location, so their neighbours are always
                                // originally mapped pixels.
                                byte leftPosR = pDest[leftPosIndex * destAttatchImage.RBGPlane];
                                byte rightPosR = pDest[rightPosIndex * destAttatchImage.RBGPlane];
                                byte resultR = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationX(leftPosIndex, leftPosR, rightPosIndex, rightPosR, i));
                                pDest[i * destAttatchImage.RBGPlane] = resultR;

                                byte leftPosG = pDest[(leftPosIndex * destAttatchImage.RBGPlane) + 1];
                                byte rightPosG = pDest[(rightPosIndex * destAttatchImage.RBGPlane) + 1];
                                byte resultG = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationX(leftPosIndex, leftPosG, rightPosIndex, rightPosG, i));
                                pDest[(i * destAttatchImage.RBGPlane) + 1] = resultG;

                                byte leftPosB = pDest[(leftPosIndex * destAttatchImage.RBGPlane) + 2];
                                byte rightPosB = pDest[(rightPosIndex * destAttatchImage.RBGPlane) + 2];
                                byte resultB = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationX(leftPosIndex, leftPosB, rightPosIndex, rightPosB, i));
                                pDest[(i * destAttatchImage.RBGPlane) + 2] = resultB;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// X方向の線形補間処理
        /// </summary>
        /// <param name="left">インデックスL</param>
        /// <param name="leftValue">値L</param>
        /// <param name="right">インデックスＲ</param>
        /// <param name="rightValue">値Ｒ</param>
        /// <param name="i">現在インデックス</param>
        private static double XyzPlaneFlattenBackgroundComplementLinearInterpolationX(int left, double leftValue, int right, double rightValue, int i)
        {
            // Each weight is the distance to the far end over the span; e.g. left = 2 (value 10),
            // right = 6 (value 30), i = 3 gives 3/4*10 + 1/4*30 = 15. The callers pass left < i <
            // right, so div is never zero.
            double div = right - left;
            double width = i - left;
            double rightWeiget = width / div;
            return (((right - i) / div) * leftValue) + (rightWeiget * rightValue);
        }

        /// <summary>
        /// アタッチ画像のフラット化処理
        /// </summary>
        /// <param name="locationData">ロケーションデータ</param>
        /// <param name="srcAttatchImage">アタッチ画像</param>
        /// <param name="destAttatchImage">アタッチ画像のフラット化処理後</param>
        /// <param name="width">画像幅</param>
        /// <param name="height">画像高さ</param>
        private static unsafe void XyzPlaneFlattenAttachImageY(IntegerArray locationData, Dib srcAttatchImage, Dib destAttatchImage, int width, int height)
        {
            // Column counterpart of the X version: for each column ix the source column is
            // buffered top row first and location / width gives the source row. Unmapped cells
            // become black, and gaps between the topmost and bottommost mapped rows are
            // interpolated per channel.
            using (ColorArray tmpLine = new ColorArray(height))
            {
                for (int ix = 0; ix < width; ix++)
                {
                    byte* pSrc = (byte*)srcAttatchImage.DibBits.ToPointer();
                    byte* pDest = (byte*)destAttatchImage.DibBits.ToPointer();
                    for (int iy = 0; iy < height; iy++)
                    {
                        byte* pSrcLine = pSrc + (((height - iy - 1) * width) + ix) * srcAttatchImage.RBGPlane;
                        tmpLine.SetR(iy, *pSrcLine);
                        tmpLine.SetG(iy, *(pSrcLine + 1));
                        tmpLine.SetB(iy, *(pSrcLine + 2));
                    }

                    int spy = int.MaxValue;
                    int epy = int.MinValue;

                    for (int iy = 0; iy < height; iy++)
                    {
                        byte* pDestLine = pDest + (((height - iy - 1) * width) + ix) * destAttatchImage.RBGPlane;
                        int idx = locationData.GetValue((iy * width) + ix);
                        if (idx >= 0)
                        {
                            // idx is (source row * width) + ix, so integer division gives the
                            // source row; e.g. width 640, idx 1930 gives row 3.
                            int h = idx / width;
                            *pDestLine = tmpLine.GetR(h);
                            *(pDestLine + 1) = tmpLine.GetG(h);
                            *(pDestLine + 2) = tmpLine.GetB(h);
                            spy = Math.Min(spy, iy);
                            epy = Math.Max(epy, iy);
                        }
                        else
                        {
                            *pDestLine = 0;
                            *(pDestLine + 1) = 0;
                            *(pDestLine + 2) = 0;
                        }
                    }

                    // 補間
                    if ((spy != int.MaxValue) && ((epy - spy) > 1))
                    {
                        for (int i = spy; i <= epy; i++)
                        {
                            if (locationData.GetValue((i * width) + ix) < 0)
                            {
                                int topPosIndex = i - 1;
                                for (; topPosIndex >= spy; topPosIndex--)
                                {
                                    if (locationData.GetValue((topPosIndex * width) + ix) >= 0)
                                    {
                                        break;
                                    }
                                }

                                int bottomPosIndex = i + 1;
                                for (; bottomPosIndex <= epy; bottomPosIndex++)
                                {
                                    if (locationData.GetValue((bottomPosIndex * width) + ix) >= 0)
                                    {
                                        break;
                                    }
                                }

                                // Top, bottom and current cells are addressed in the
                                // bottom-row-first DIB layout, matching how the column was read.
                                byte* pTop = pDest + (((height - topPosIndex - 1) * width) + ix) * destAttatchImage.RBGPlane;
                                byte* pBottom = pDest + (((height - bottomPosIndex - 1) * width) + ix) * destAttatchImage.RBGPlane;
                                byte* pDestLine = pDest + (((height - i - 1) * width) + ix) * destAttatchImage.RBGPlane;
                                byte topPosR = *pTop;
                                byte bottomPosR = *pBottom;
                                byte resultR = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationY(topPosIndex, topPosR, bottomPosIndex, bottomPosR, i));
                                *pDestLine = resultR;

                                byte topPosG = *(pTop + 1);
                                byte bottomPosG = *(pBottom + 1);
                                byte resultG = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationY(topPosIndex, topPosG, bottomPosIndex, bottomPosG, i));
                                *(pDestLine + 1) = resultG;

                                byte topPosB = *(pTop + 2);
                                byte bottomPosB = *(pBottom + 2);
                                byte resultB = (byte)Math.Round(XyzPlaneFlattenBackgroundComplementLinearInterpolationY(topPosIndex, topPosB, bottomPosIndex, bottomPosB, i));
                                *(pDestLine + 2) = resultB;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Y方向の線形補間処理
        /// </summary>
        /// <param name="top">インデックスT</param>
        /// <param name="topValue">値T</param>
        /// <param name="bottom">インデックスB</param>
        /// <param name="bottomValue">値B</param>
        /// <param name="j">現在インデックス</param>
        private static double XyzPlaneFlattenBackgroundComplementLinearInterpolationY(int top, double topValue, int bottom, double bottomValue, int j)
        {
            // Same weighting as the X version, with top and bottom in place of left and right.
            double div = bottom - top;
            double width = j - top;
            double bottomWeiget = width / div;
            return (((bottom - j) / div) * topValue) + (bottomWeiget * bottomValue);
        }
        #endregion

        #region MemorySizeCheckerクラス

        /// <summary>
        /// メモリサイズチェック(高速内部処理)
        /// </summary>
        private class MemorySizeChecker : IMemorySizeChecker
        {
            /// <summary>
            /// List of instances of IDisposable
            /// </summary>
            private List<IDisposable> memory = new List<IDisposable>();

            /// <summary>
            /// イメージの幅
            /// </summary>
            private int imageWidth;

            /// <summary>
            /// イメージの高さ
            /// </summary>
            private int imageHeight;

            /// <summary>
            /// アタッチ画像
            /// </summary>
            private bool hasAttatchImages;

            /// <summary>
            /// マスクデータの有無
            /// </summary>
            private bool hasMaskData;

            /// <summary>
            /// クラス初期化
            /// </summary>
            /// <param name="imageWidth">イメージの幅</param>
            /// <param name="imageHeight">イメージの高さ</param>
            /// <param name="hasAttatchImages">アタッチ画像の有無</param>
            /// <param name="hasMaskData">マスクデータの有無</param>
            public MemorySizeChecker(int imageWidth, int imageHeight, bool hasAttatchImages, bool hasMaskData)
            {
                this.imageWidth = imageWidth;
                this.imageHeight = imageHeight;
                this.hasAttatchImages = hasAttatchImages;
                this.hasMaskData = hasMaskData;
            }

            /// <summary>
            /// オブジェクトの領域確保を試行
            /// </summary>
            /// <returns>成功可否</returns>
            public bool AllocMemory()
            {
                // Allocates two image-sized work arrays, a height and an index line buffer of
                // max(width, height) so either pass fits, a ColorArray line when there are attach
                // images, and a MaskData when the caller has none. The objects stay held in memory
                // until FreeMemory. If any allocation throws, everything allocated so far is
                // disposed and false is returned.
                try
                {
                    int maxLength = Math.Max(this.imageWidth, this.imageHeight);

                    // サイズがw*h
                    this.memory.Add(new DoubleArray(this.imageWidth * this.imageHeight));
                    this.memory.Add(new IntegerArray(this.imageWidth * this.imageHeight));

                    this.memory.Add(new DoubleArray(maxLength));
                    this.memory.Add(new IntegerArray(maxLength));

                    if (this.hasAttatchImages)
                    {
                        int lineW = Math.Max(this.imageWidth, this.imageHeight);
                        this.memory.Add(new ColorArray(lineW));
                    }

                    if (!this.hasMaskData)
                    {
                        this.memory.Add(new MaskData(this.imageWidth, this.imageHeight, false));
                    }
                }
                catch
                {
                    // The bare catch takes any exception, so callers see only the false result.
                    foreach (IDisposable disposable in this.memory)
                    {
                        disposable.Dispose();
                    }

                    this.memory.Clear();

                    // 失敗したら即刻リターンする
                    return false;
                }

                return true;
            }

            /// <summary>
            /// オブジェクトの領域解放を試行
            /// </summary>
            public void FreeMemory()
            {
                // The list is cleared after disposal, so a second call disposes nothing twice.
                foreach (IDisposable disposable in this.memory)
                {
                    disposable.Dispose();
                }

                this.memory.Clear();
            }
        }
        #endregion
    }
}
