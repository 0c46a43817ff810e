/*
 * Recycles NoiseCutMaskData bitmaps with the same strategy as the height buffer pool. Free masks
 * are kept in pool, sorted by ascending bitmap area, and handed-out masks are kept in locked.
 * LockData tries an exact physical size, then the smallest mask with enough area, and then creates
 * a new one. Every returned mask has its virtual size set to the request. Locking the bitmap bits
 * is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    internal class NoiseCutMaskDataPool : IDisposable
    {
        #region private メンバー

        /// <summary>
        /// Compares pixel counts only; masks of equal area but different shape compare equal.
        /// </summary>
        private class MaskSizeComparer : IComparer<NoiseCutMaskData>
        {
            public int Compare(NoiseCutMaskData x, NoiseCutMaskData y)
            {
                int sx = x.BitmapSize.Width * x.BitmapSize.Height;
                int sy = y.BitmapSize.Width * y.BitmapSize.Height;
                if (sx < sy)
                {
                    return -1;
                }
                else if (sx == sy)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }

        private List<NoiseCutMaskData> pool = new List<NoiseCutMaskData>();
        private List<NoiseCutMaskData> locked = new List<NoiseCutMaskData>();
        #endregion

        #region IDisposable メンバー

        public void Dispose()
        {
            foreach (NoiseCutMaskData data in this.pool)
            {
                data.Dispose();
            }
            this.pool.Clear();

            foreach (NoiseCutMaskData data in this.locked)
            {
                data.Dispose();
            }
            this.locked.Clear();
        }

        #endregion

        public NoiseCutMaskData LockData(Size size)
        {
            #region プールにちょうど指定サイズと完全一致のデータがあれば、それを返す
            // Exact physical size match first, so no memory is wasted.
            foreach (NoiseCutMaskData data in this.pool)
            {
                if (data.BitmapSize == size)
                {
                    this.Lock(data, size);
                    return data;
                }
            }
            #endregion

            #region プールにこれぐらいならば代用可能なサイズであれば、そちらを返す
            // The sorted pool makes the first adequate mask the smallest adequate one; matching by
            // area works because indexing uses the virtual width.
            int area = size.Width * size.Height;
            foreach (NoiseCutMaskData data in this.pool)
            {
                if (data.BitmapSize.Width * data.BitmapSize.Height >= area)
                {
                    this.Lock(data, size);
                    return data;
                }
            }
            #endregion

            #region プールに適切なデータが無い場合は新たに作成してプールとロック
            {
                // Added to the free list and immediately moved to locked by Lock.
                NoiseCutMaskData data = new NoiseCutMaskData(size);
                this.Pool(data);
                this.Lock(data, size);
                return data;
            }
            #endregion
        }

        public void UnlockData(NoiseCutMaskData mask)
        {
            // Masks not currently locked by this pool are ignored, so a double unlock cannot
            // duplicate an entry in the free list.
            if (this.locked.Remove(mask))
            {
                this.Pool(mask);
            }
        }

        #region private メソッド

        private void Pool(NoiseCutMaskData data)
        {
            this.pool.Add(data);
            // Keeps the ascending-area order that LockData's second pass depends on.
            this.pool.Sort(new MaskSizeComparer());
        }

        private void Lock(NoiseCutMaskData data, Size size)
        {
            // The virtual size is reset on every lock so indexing follows the new request.
            data.SetVirtualSize(size);

            this.pool.Remove(data);
            this.locked.Add(data);
        }
        #endregion
    }
}
