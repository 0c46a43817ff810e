/*
 * Fills masked regions of a height map with values taken from the heights around them. There are
 * three ways to do it: a constant, the mean of the masked heights, or repeated neighbour
 * averaging. Interpolate runs the averaging through InterpolateRecursive, which works coarse to
 * fine. A large map is halved and solved first, the coarse result seeds the masked pixels at full
 * size, and CutNoise then iterates at that size until the largest change in a pass drops below the
 * threshold. Temporary buffers come from the height and mask pools and are released after each
 * level. A volatile canceled flag, set by Cancel and cleared only by Initialize, is polled between
 * rows or passes.
 */
using Logging;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    class MaskedNoiseCutter : IDisposable
    {
        #region private定数
        /// <summary>
        /// Side length whose square is the pixel-count limit. A map above 500*500 = 250000 pixels
        /// is halved before interpolation, so 1200x1000 goes to 600x500 and then to 300x250.
        /// </summary>
        private const int ReduceSize = 500;
        /// <summary>
        /// Number of consecutive passes with an unchanged largest change after which CutNoise stops
        /// trying to converge.
        /// </summary>
        private const int FreezeLimit = 500;
        #endregion
       

        #region private編集用データ
        /// <summary>キャンセル</summary>
        volatile bool canceled = false;
        /// <summary>編集用に確保したマスクメモリ</summary>
        NoiseCutMaskDataPool masks = null;
        /// <summary>編集用に確保した高さ情報のメモリ</summary>
        NoiseCutHeightDataPool heightDatas = null;
        #endregion

        /// <summary>
        /// The mask pool comes from the caller and is never disposed here. The height pool is
        /// created here and is owned by this instance.
        /// </summary>
        public MaskedNoiseCutter(NoiseCutMaskDataPool masks)
        {
            this.masks = masks;
            heightDatas = new NoiseCutHeightDataPool();
        }
        /// <summary>
        /// 確保したメモリを開放
        /// </summary>
        public void Dispose()
        {
            // Setting the field to null makes any later Dispose call do nothing.
            if(heightDatas!=null)
            {
                heightDatas.Dispose();
                heightDatas = null;
            }
        }

        /// <summary>
        /// 必要なメモリサイズを計算
        /// </summary>
        /// <param name="imageWidth">3D画像の幅</param>
        /// <param name="imageHeight">3D画像の高さ</param>
        /// <returns></returns>
        public IMemorySizeChecker GetMemorySize(int imageWidth, int imageHeight)
        {
            // The checker shares this instance's pools, so the buffers it locks come from the same
            // pools that Interpolate later draws from.
            return new MemorySizeChecker(imageWidth, imageHeight, ReduceSize, heightDatas, masks);
        }
        /// <summary>
        /// 補間アルゴリズムでノイズカット
        /// </summary>
        /// <param name="_data">高さデータ</param>
        /// <param name="_mask">ノイズカットする範囲</param>
        public void Interpolate(NoiseCutHeightData _data, NoiseCutMaskData _mask, int _differenceMax, Action<int> _progress)
        {
            TraceLog.WriteLine("補間アルゴリズムでノイズカット開始．．．");
            var startTicks = Environment.TickCount;

            // _data is changed in place. If Cancel is called during the run, this still returns
            // normally and logs the time, leaving the masked pixels with the values produced so
            // far.
            InterpolateRecursive(_data, _mask, _differenceMax, _progress);

            TraceLog.WriteLine("\t完了 {0}ms", (Environment.TickCount - startTicks));
           
        }
        /// <summary>
        /// マスクの範囲を指定の高さで埋める
        /// </summary>
        /// <param name="_data">高さデータ</param>
        /// <param name="_mask">ノイズカットする範囲</param>
        /// <param name="_height">埋める高さ</param>
        public void Fill(NoiseCutHeightData _data, NoiseCutMaskData _mask, int _height, Action<int> _progress)
        {
            // Sets every pixel whose mask byte is 255 to _height cast to ushort. The mask is read
            // as Width-byte rows, one byte per pixel.
            var size = _data.Size;

            //マスク情報内をロック
            _mask.LockBits();
            try
            {
                unsafe
                {
                    var pMask = _mask.Pointer;
                    for (int y = 0; y < size.Height; y++)
                    {
                        // Cancellation is checked once per row. Returning here still runs the
                        // finally block, so the mask is unlocked and the rows already filled stay
                        // filled.
                        if (canceled == true) return;

                        var pMaskLine = pMask + y * size.Width;
                        for (int x = 0; x < size.Width; x++)
                        {
                            if (pMaskLine[x] == 255)
                            {
                                _data.SetHeight((ushort)_height, x, y);
                            }
                        }
                        // Reports the percentage of rows started. Row 0 gives 0, and on a 200-row
                        // map the last row gives 199*100/200 = 99, so 100 is not reported here.
                        if(_progress!=null)_progress(y * 100 / size.Height);
                    }
                }
            }
            finally
            {
                _mask.UnlockBits();
            }
        }

        /// <summary>
        /// マスクの範囲を平均値で埋める
        /// </summary>
        /// <param name="_data">高さデータ</param>
        /// <param name="_mask">ノイズカットする範囲</param>
        public unsafe void FillAverage(NoiseCutHeightData _data, NoiseCutMaskData _mask)
        {
            // Runs in two steps: it sums the heights under the mask to get a truncated integer
            // mean, then passes that mean to Fill. For example, a sum of 1003 over 4 pixels gives
            // a fill value of 250.
            var size = _data.Size;
            int fillValue = 0;

            long sum = 0;
            int count = 0;

            _mask.LockBits();
            try
            {
                var pMask = _mask.Pointer;

                for (int y = 0; y < size.Height; y++)
                {
                    var pMaskLine = pMask + y * size.Width;
                    for (int x = 0; x < size.Width; x++)
                    {
                        if (pMaskLine[x] == 255)
                        {
                            sum += _data.GetHeight(x, y);
                            count++;
                        }
                    }
                }
            }
            finally
            {
                // The mask is unlocked before Fill is called, because Fill takes its own lock.
                _mask.UnlockBits();
            }

            // With no masked pixel the value stays 0, and Fill then has nothing to change.
            if (count > 0)
            {
                fillValue = (int)(sum / count);
            }

            // Passing null turns off progress reporting. Fill still checks for cancellation, so a
            // cancel can leave the fill partial.
            Fill(_data, _mask, fillValue, null);
        }
        /// <summary>
        /// ノイズカット処理のキャンセル要求
        /// </summary>
        public void Cancel()
        {
            // Fill polls this once per row and CutNoise once per pass. Because the field is
            // volatile, a call from another thread is seen by a loop that is already running.
            canceled = true;
        }
        /// <summary>
        /// ノイズカットの開始とともにキャンセルフラグを初期化
        /// </summary>
        public void Initialize()
        {
            // Must be called before a new run after Cancel, because nothing else resets the flag.
            canceled = false;
        }
        /// <summary>
        /// 再帰的ノイズカットの実作業
        /// </summary>
        /// <param name="_dibHeight">高さ情報</param>
        /// <param name="_mask">ノイズカットする範囲</param>
        private void InterpolateRecursive(NoiseCutHeightData _dibHeight, NoiseCutMaskData _mask, int _differenceMax, Action<int> _progress)
        {
            // A map above 250000 pixels is first solved at half size, with dimensions rounded
            // down. This repeats level by level until one level is at or below that count.
            if (_dibHeight.Width * _dibHeight.Height > (ReduceSize * ReduceSize))
            {
                var sizeOrg = _dibHeight.Size;
                var sizeResize = new Size(sizeOrg.Width / 2, sizeOrg.Height / 2);
                var dibResize = heightDatas.LockData(sizeResize);
                var maskResize = masks.LockData(sizeResize);
                try
                {
                    // Both the heights and the mask are shrunk to half size. Only the mask copy is
                    // wrapped in LockBits calls, one on the source and one on the target.
                    dibResize.Resize(_dibHeight);
                    
                    _mask.LockBits();//読み込み側ロック
                    maskResize.LockBits();//書き込み側ロック
                    try
                    {
                        maskResize.Resize(_mask);
                    }
                    finally
                    {
                        _mask.UnlockBits();
                        maskResize.UnlockBits();
                    }

                    // The coarser level reports into 0 to 25 percent. Its own 0 to 100 is divided
                    // by 4, so 100 becomes 25, and deeper levels nest the same way.
                    Action<int> progress = (int _p) => { if (_progress != null) _progress(_p / 4); };

                    InterpolateRecursive(dibResize, maskResize, _differenceMax, progress);

                    _mask.LockBits();
                    try
                    {
                        unsafe
                        {
                            var pMaskOrg = _mask.Pointer;
                            for (int y = 0; y < sizeOrg.Height; y++)
                            {
                                var pMask = pMaskOrg + (y * sizeOrg.Width);
                                // Upsampling is nearest-neighbour by integer scaling. With width
                                // 1200 halved to 600, x = 7 reads coarse column 7*600/1200 = 3.
                                var resizeY = y * sizeResize.Height / sizeOrg.Height;
                                for (int x = 0; x < sizeOrg.Width; x++)
                                {
                                    // Only masked pixels take the coarse value, and unmasked
                                    // heights are kept. These seeded values are the starting state
                                    // for this level's CutNoise.
                                    if (pMask[x] == 255)
                                    {
                                        var resizeX = x * sizeResize.Width / sizeOrg.Width;
                                        var h = dibResize.GetHeight(resizeX, resizeY);
                                        _dibHeight.SetHeight(h, x, y);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        _mask.UnlockBits();
                    }
                }
                finally
                {
                    // Both half-size buffers are released in finally, so they are let go even if
                    // the recursion or the upsampling throws.
                    dibResize.Dispose();
                    masks.UnlockData(maskResize);
                }
            }


            // Every level, including the smallest, runs CutNoise at its own size with a scratch
            // buffer of the same size.
            var dibCut = heightDatas.LockData(_dibHeight.Size);
            try
            {
                int startTicks = Environment.TickCount;
                // This level reports into 25 to 100 percent: 0 maps to 25, and 100 maps to
                // 100*3/4+25 = 100.
                Action<int> prog = (int _p) => { if (_progress != null) _progress(((_p * 3) / 4) + 25); };
                // CutNoise writes into _dibHeight after each completed pass. On cancel it returns
                // false, the copy and the log are skipped, and the passes already finished remain.
                if (CutNoise(_mask, _dibHeight, dibCut, _differenceMax, prog) == false)
                    return;

                _dibHeight.Copy(dibCut);
                TraceLog.WriteLine("\tサイズ{0}のノイズカット 完了 {1}ms", _dibHeight.Size, (Environment.TickCount - startTicks));
            }
            finally
            {
                heightDatas.UnlockData(dibCut);
            }
        }

        /// <summary>
        /// ノイズカット処理（単発）
        /// </summary>
        /// <param name="_dibSrc">ノイズありのデータ</param>
        /// <param name="_dibCut">ノイズデータがマスクに変わった目的のデータ</param>
        private bool CutNoise(NoiseCutMaskData _mask, NoiseCutHeightData _dibSrc, NoiseCutHeightData _dibCut, int _differenceMax, Action<int> _progress)
        {
            unsafe
            {
                // DibBits is addressed as ushort heights, Width values per row.
                var pSrcOrg = (ushort*)_dibSrc.DibBits.ToPointer();
                var pCutOrg = (ushort*)_dibCut.DibBits.ToPointer();

                _mask.LockBits();
                try
                {
                    var pMaskOrg = _mask.Pointer;

                    var size = _dibSrc.Size;

                    int loop = 0;
                    int preDifMax = -1;
                    int freeze = 0;


                    while (true)
                    {
                        if (canceled == true) return false;

                        // Each pass starts from a copy so that unmasked pixels keep their heights
                        // in _dibCut, since only masked pixels are written below.
                        _dibCut.Copy(_dibSrc);
                        int difMax = 0;

                        //一行目から
                        for (int y = 1; y < size.Height - 1; y++)
                        {
                            var pMask = pMaskOrg + (y * size.Width);
                            // Mask row y pairs with height row Height-1-y, so the rows of the
                            // height buffer run in the opposite order to those of the mask.
                            var connect = ((size.Height - 1 - y) * size.Width);

                            //一列目から
                            for (int x = 1; x < size.Width - 1; x++)
                            {
                                var point = x + connect;

                                if (pMask[x] == 255)
                                {
                                    int avg = 0;

                                    var hCenter = pSrcOrg[point];
                                    avg += pSrcOrg[point - 1];////左右S
                                    avg += pSrcOrg[point + 1];
                                    avg += pSrcOrg[point + size.Width];//上下
                                    avg += pSrcOrg[point - size.Width];
                                    // Integer division truncates: neighbours 10, 11, 12 and 13
                                    // give 46/4 = 11. Masked neighbours count too, so values from
                                    // the unmasked border spread inward over successive passes.
                                    avg /= 4;

                                    pCutOrg[point] = (ushort)avg;

                                    // difMax holds the largest absolute change of any masked pixel
                                    // in this pass, and it drives the stop test below.
                                    int dif = hCenter - avg;
                                    if (dif < 0) dif *= -1;
                                    if (dif > difMax)
                                    {
                                        difMax = dif;
                                    }
                                }
                            }
                        }
                        //上辺と下辺
                        {
                            // Data row Height-1 pairs with mask row 0 (pMaskOrg), and data row 0
                            // pairs with mask row Height-1 (pMask). Each edge pixel averages its
                            // three neighbours that lie inside the map.
                            var connect = (size.Height - 1) * size.Width;
                            var y = size.Height - 1;
                            var yPos = (size.Height - 1 - y) * size.Width;

                            var point = connect;
                            var pMask = pMaskOrg + (y * size.Width);
                            for (int x = 1; x < size.Width - 1; x++)
                            {
                                point = x + connect;
                                if (pMaskOrg[x] == 255)
                                {
                                    int avg = 0;

                                    var hCenter = pSrcOrg[point];
                                    avg += pSrcOrg[point - 1];////左右S
                                    avg += pSrcOrg[point + 1];
                                    avg += pSrcOrg[point - size.Width];//上下

                                    avg /= 3;

                                    pCutOrg[point] = (ushort)avg;

                                    int dif = hCenter - avg;
                                    if (dif < 0) dif *= -1;
                                    if (dif > difMax)
                                    {
                                        difMax = dif;
                                    }

                                }
                                point = x + yPos;
                                if (pMask[x] == 255)
                                {
                                    int avg = 0;

                                    var hCenter = pSrcOrg[point];
                                    avg += pSrcOrg[point - 1];////左右S
                                    avg += pSrcOrg[point + 1];
                                    avg += pSrcOrg[point + size.Width];//上下
                                    avg /= 3;

                                    pCutOrg[point] = (ushort)avg;

                                    int dif = hCenter - avg;
                                    if (dif < 0) dif *= -1;
                                    if (dif > difMax)
                                    {
                                        difMax = dif;
                                    }
                                }
                            }

                        }


                        //左辺と右辺
                        for (int y = 1; y < size.Height - 1; y++)
                        {
                            // Covers the left and right columns of the inner rows. The neighbour
                            // outside the map is left out, so three values are averaged.
                            var connect = (size.Height - 1 - y) * size.Width;
                            var pMask = pMaskOrg + (y * size.Width);
                            var point = connect;
                            if (pMask[0] == 255)
                            {
                                int avg = 0;

                                var hCenter = pSrcOrg[point];
                                avg += pSrcOrg[point + 1];////左右S
                                avg += pSrcOrg[point + size.Width];//上下
                                avg += pSrcOrg[point - size.Width];//上下
                                avg /= 3;

                                pCutOrg[point] = (ushort)avg;

                                int dif = hCenter - avg;
                                if (dif < 0) dif *= -1;
                                if (dif > difMax)
                                {
                                    difMax = dif;
                                }

                            }
                            var x = size.Width - 1;
                            point = x + connect;
                            if (pMask[x] == 255)
                            {
                                int avg = 0;

                                var hCenter = pSrcOrg[point];
                                avg += pSrcOrg[point - 1];////左右S
                                avg += pSrcOrg[point + size.Width];//上下
                                avg += pSrcOrg[point - size.Width];//上下
                                avg /= 3;

                                pCutOrg[point] = (ushort)avg;

                                int dif = hCenter - avg;
                                if (dif < 0) dif *= -1;
                                if (dif > difMax)
                                {
                                    difMax = dif;
                                }

                            }
                        }



                        //左上点
                        if (*(pMaskOrg) == 255)
                        {
                            // Corners average their two neighbours inside the map. Mask pixel
                            // (0,0) maps to the first pixel of data row Height-1.
                            var point = (size.Height - 1) * size.Width;
                            int avg = 0;

                            var hCenter = pSrcOrg[point];
                            avg += pSrcOrg[point + 1];//右
                            avg += pSrcOrg[point - size.Width];//下
                            avg /= 2;

                            pCutOrg[point] = (ushort)avg;

                            int dif = hCenter - avg;
                            if (dif < 0) dif *= -1;
                            if (dif > difMax)
                            {
                                difMax = dif;
                            }

                        }
                        //右上点
                        if (pMaskOrg[(size.Width - 1)] == 255)
                        {
                            var point = ((size.Height - 1) * size.Width) + (size.Width - 1);
                            var hCenter = pSrcOrg[point];
                            int avg = 0;
                            avg += pSrcOrg[point - 1];//左
                            avg += pSrcOrg[point - size.Width];//下
                            avg /= 2;

                            pCutOrg[point] = (ushort)avg;

                            int dif = hCenter - avg;
                            if (dif < 0) dif *= -1;
                            if (dif > difMax)
                            {
                                difMax = dif;
                            }
                        }



                        //左下点
                        if (pMaskOrg[((size.Height - 1) * size.Width)] == 255)
                        {
                            int avg = 0;

                            // Because of the reversed row order, the mask's bottom-left corner
                            // maps to data index 0.
                            var hCenter = pSrcOrg[0];
                            avg += pSrcOrg[1];//右
                            avg += pSrcOrg[size.Width];//上
                            avg /= 2;

                            pCutOrg[0] = (ushort)avg;

                            int dif = hCenter - avg;
                            if (dif < 0) dif *= -1;
                            if (dif > difMax)
                            {
                                difMax = dif;
                            }
                        }

                        //右下点
                        if (pMaskOrg[((size.Height) * size.Width) - 1] == 255)
                        {
                            var xx = size.Width - 1;
                            var hCenter = pSrcOrg[xx];
                            int avg = 0;
                            avg += pSrcOrg[xx - 1];//左
                            avg += pSrcOrg[xx + size.Width];//上
                            avg /= 2;

                            pCutOrg[xx] = (ushort)avg;

                            int dif = hCenter - avg;
                            if (dif < 0) dif *= -1;
                            if (dif > difMax)
                            {
                                difMax = dif;
                            }
                        }

                        // The result of this pass becomes the source for the next pass, and it is
                        // also the in-place result the caller sees.
                        _dibSrc.Copy(_dibCut);
                        loop++;

                        // The check is strict: a pass ends the loop if every change was below
                        // _differenceMax, or if nothing changed at all. With _differenceMax of 0 or
                        // less, the loop otherwise ends through the freeze limit or cancellation.
                        if (difMax < _differenceMax || difMax == 0)
                        {
                            break;
                        }
                        // Counts consecutive passes with exactly the same difMax. Any change
                        // resets the count, and 500 repeats in a row stop the loop with a log
                        // entry.
                        if (preDifMax == difMax)
                        {
                            freeze++;
                            if (freeze >= FreezeLimit)
                            {
                                TraceLog.WriteLine("\t値が収束しないため、中断。(difMax={0})", difMax);
                                break;
                            }
                        }
                        else
                        {
                            freeze = 0;
                        }
                        preDifMax = difMax;

                        // Progress rises as difMax falls toward the threshold. Example: threshold
                        // 2 with difMax 8 gives 25. difMax cannot be 0 here, because the loop
                        // would already have exited.
                        if (_progress != null) _progress(loop == 1 ? 0 : _differenceMax * 100 / difMax);
                    }
                    TraceLog.WriteLine("\tノイズカット ループ数{0}で終了。", loop);
                }
                finally
                {
                    _mask.UnlockBits();
                }
            }

            return true;
        }


        /// <summary>
        /// Before a run, locks the same buffer sizes that InterpolateRecursive will lock for the
        /// given image. It keeps them in lists until FreeMemory returns them to the pools.
        /// </summary>
        private class MemorySizeChecker : IMemorySizeChecker
        {
            int imageWidth;
            int imageHeight;
            int reduceSize;
            NoiseCutMaskDataPool masks;
            NoiseCutHeightDataPool heightDatas;
            List<NoiseCutMaskData> lockMasks = new List<NoiseCutMaskData>();
            List<NoiseCutHeightData> lockHeightDatas = new List<NoiseCutHeightData>();

            public MemorySizeChecker(int imageWidth,int imageHeight,int reduceSize,NoiseCutHeightDataPool heightDatas,NoiseCutMaskDataPool masks)
            {
                this.imageWidth = imageWidth;
                this.imageHeight = imageHeight;
                this.reduceSize = reduceSize;
                this.masks = masks;
                this.heightDatas = heightDatas;
            }

            /// <summary>
            /// Any exception while locking is logged and reported as false. Buffers locked before
            /// the failure stay in the lists until FreeMemory releases them.
            /// </summary>
            public bool AllocMemory()
            {
                try
                {
                    AllocMemory(imageWidth, imageHeight);
                    return true;
                }
                catch(Exception ex)
                {
                    TraceLog.WriteExceptionInfo(ex);
                    return false;
                }
            }

            private void AllocMemory(int w,int h)
            {
                // Follows the sizes InterpolateRecursive uses. For 1200x1000 it locks a 600x500
                // height buffer and mask, then a 300x250 height buffer and mask, then cut buffers
                // of 300x250, 600x500 and 1200x1000. Unlike the run itself, all of them are held
                // at the same time.
                if (w * h > (reduceSize * reduceSize))
                {
                    var resize = new Size(w / 2, h / 2);
                    var dibResize = heightDatas.LockData(resize);
                    lockHeightDatas.Add(dibResize);

                    var maskResize = masks.LockData(resize);
                    lockMasks.Add(maskResize);

                    AllocMemory(resize.Width, resize.Height);
                }

                var dibCut = heightDatas.LockData(new Size(w,h));
                lockHeightDatas.Add(dibCut);
            }

            /// <summary>
            /// Releases everything that was locked and clears the lists, so a second call does
            /// nothing and a later AllocMemory starts from empty lists.
            /// </summary>
            public void FreeMemory()
            {
                foreach (var lockHeightData in lockHeightDatas)
                {
                    heightDatas.UnlockData(lockHeightData);
                }
                lockHeightDatas.Clear();

                foreach (var lockMask in lockMasks)
                {
                    masks.UnlockData(lockMask);
                }
                lockMasks.Clear();
            }
        }


    }
}
