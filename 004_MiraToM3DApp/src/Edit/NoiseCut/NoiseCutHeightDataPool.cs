/*
 * Recycles NoiseCutHeightData buffers to avoid reallocating large Dibs. Free buffers sit in pool,
 * kept sorted by ascending Dib area, and handed-out buffers sit in locked. LockData prefers a
 * buffer of exactly the requested physical size, then the smallest one whose area is large enough,
 * and otherwise allocates a new one. Each returned buffer gets its virtual size set to the
 * request. UnlockData moves a buffer back to the free list, and Dispose frees both lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    internal class NoiseCutHeightDataPool : IDisposable
    {
        #region private メンバー

        /// <summary>
        /// Orders by pixel count only, so buffers with different shapes but equal area compare
        /// equal.
        /// </summary>
        private class DibSizeComparer : IComparer<NoiseCutHeightData>
        {
            public int Compare(NoiseCutHeightData x, NoiseCutHeightData y)
            {
                int sx = x.DibSize.Width * x.DibSize.Height;
                int sy = y.DibSize.Width * y.DibSize.Height;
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

        private List<NoiseCutHeightData> pool;
        private List<NoiseCutHeightData> locked;
        #endregion

        public NoiseCutHeightDataPool()
        {
            this.pool = new List<NoiseCutHeightData>();
            this.locked = new List<NoiseCutHeightData>();
        }

        #region IDisposable メンバー

        public void Dispose()
        {
            foreach (NoiseCutHeightData data in this.pool)
            {
                data.Dispose();
            }
            this.pool.Clear();

            foreach (NoiseCutHeightData data in this.locked)
            {
                data.Dispose();
            }
            this.locked.Clear();
        }

        #endregion

        public NoiseCutHeightData LockData(Size size)
        {
            #region プールにちょうど指定サイズと完全一致のデータがあれば、それを返す
            // First pass: an exact physical size match wastes no memory.
            foreach (NoiseCutHeightData data in this.pool)
            {
                if (data.DibSize == size)
                {
                    this.Lock(data, size);
                    return data;
                }
            }
            #endregion

            #region プールにこれぐらいならば代用可能なサイズであれば、そちらを返す
            // The pool is sorted ascending, so the first buffer with enough area is the smallest
            // usable one. Area suffices because indexing packs rows at the virtual width; e.g. a
            // 100×10 Dib can serve a 10×100 request.
            int area = size.Width * size.Height;
            foreach (NoiseCutHeightData data in this.pool)
            {
                if (data.DibSize.Width * data.DibSize.Height >= area)
                {
                    this.Lock(data, size);
                    return data;
                }
            }
            #endregion

            #region プールに適切なデータが無い場合は新たに作成してプールとロック
            {
                // A new buffer is briefly added to the free list and at once moved by Lock, so it
                // ends up in locked only.
                NoiseCutHeightData data = new NoiseCutHeightData(size);
                this.Pool(data);
                this.Lock(data, size);
                return data;
            }
            #endregion
        }

        public void UnlockData(NoiseCutHeightData data)
        {
            // Remove returns false for data not handed out by this pool or already unlocked, so
            // such data is never added to the free list twice.
            if (this.locked.Remove(data))
            {
                this.Pool(data);
            }
        }

        #region private メソッド

        private void Pool(NoiseCutHeightData data)
        {
            this.pool.Add(data);
            // Re-sorting after every add keeps the smallest-first order that LockData's second
            // pass relies on.
            this.pool.Sort(new DibSizeComparer());
        }

        private void Lock(NoiseCutHeightData data, Size size)
        {
            // The virtual size is reset on every lock, so the logical size matches the caller's
            // request, not the previous user's.
            data.SetVirtualSize(size);

            this.pool.Remove(data);
            this.locked.Add(data);
        }
        #endregion
    }
}
