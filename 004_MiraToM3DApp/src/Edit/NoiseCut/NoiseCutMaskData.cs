/*
 * Holds an 8-bit indexed bitmap used as a mask: each pixel is 0xff when the matching height lies
 * within an inclusive range and 0 otherwise. As with the height buffers, a virtual size set by the
 * pool can be smaller than the bitmap, and indexing uses that size. Initialize, Pointer and Resize
 * read bitmapData, so LockBits must be called first and UnlockBits afterwards. virtualSize stays
 * empty until SetVirtualSize is called.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    internal class NoiseCutMaskData : IDisposable
    {
        public const byte MaskOnValue = 0xff;
        public const byte MaskOffValue = 0;

        /// <summary>
        /// Physical bitmap; BitmapSize reports its size for the pool's matching and sorting.
        /// </summary>
        private Bitmap bitmap;
        /// <summary>
        /// Non-null only between LockBits and UnlockBits (or Dispose).
        /// </summary>
        private BitmapData bitmapData;
        private System.Drawing.Size virtualSize;

        public NoiseCutMaskData(Size size)
        {
            this.bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format8bppIndexed);
        }

        #region IDisposable メンバー

        public void Dispose()
        {
            if (this.bitmap != null)
            {
                this.bitmap.Dispose();
                this.bitmap = null;
                this.bitmapData = null;
            }
        }

        #endregion

        #region 基本プロパティ
        public int Width { get { return this.virtualSize.Width; } }
        public int Height { get { return this.virtualSize.Height; } }
        public System.Drawing.Size Size { get { return this.virtualSize; } }

        /// <summary>
        /// Physical size, as opposed to the logical Size that drives indexing.
        /// </summary>
        public System.Drawing.Size BitmapSize { get { return this.bitmap.Size; } }
        #endregion

        public void LockBits()
        {
            // Locks the whole physical bitmap regardless of the virtual size.
            this.bitmapData = this.bitmap.LockBits(new Rectangle(0, 0, this.bitmap.Width, this.bitmap.Height), ImageLockMode.ReadOnly, this.bitmap.PixelFormat);
        }

        public void UnlockBits()
        {
            // Safe to call repeatedly; after the first call bitmapData is null and nothing more
            // happens.
            if (this.bitmapData != null)
            {
                this.bitmap.UnlockBits(this.bitmapData);
                this.bitmapData = null;
            }
        }

        public void Initialize(NoiseCutHeightData data, int top, int bottom)
        {
            Size size = data.Size;

            unsafe
            {
                byte* p = (byte*)this.bitmapData.Scan0.ToPointer();

                for (int y = 0; y < size.Height; y++)
                {
                    // Rows are laid out at the height data's width, so this mask must have at
                    // least as many bytes as the height grid has samples.
                    int offset = y * size.Width;

                    for (int x = 0; x < size.Width; x++)
                    {
                        int i = x + offset;
                        int value = data.GetHeight(x, y);
                        // Inclusive range; e.g. top 500 and bottom 100 switch on 100 and 500 but
                        // not 501. If bottom exceeds top, no pixel is switched on.
                        if (value <= top && bottom <= value)
                        {
                            p[i] = NoiseCutMaskData.MaskOnValue;
                        }
                        else
                        {
                            p[i] = NoiseCutMaskData.MaskOffValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raw pointer into the locked bits; it is valid only while the bits stay locked.
        /// </summary>
        public unsafe byte* Pointer
        {
            get { return (byte*)this.bitmapData.Scan0.ToPointer(); }
        }

        public unsafe void Resize(NoiseCutMaskData src)
        {
            BitmapData srcBitmapData = src.bitmapData;
            BitmapData destBitmapData = this.bitmapData;

            byte* srcp = (byte*)srcBitmapData.Scan0.ToPointer();
            byte* destp = (byte*)destBitmapData.Scan0.ToPointer();

            for (int y = 0; y < this.Height; y++)
            {
                // Nearest neighbour by integer division, as in the height buffer; e.g. source
                // height 80, this height 40, y 5 gives ys = 10.
                int ys = (y * src.Height) / this.Height;

                int sp = ys * src.Width;
                int dp = y * this.Width;

                for (int x = 0; x < this.Width; x++)
                {
                    int xs = (x * src.Width) / this.Width;

                    int xd = x;

                    int si = xs + sp;
                    int di = xd + dp;

                    destp[di] = srcp[si];
                }
            }
        }

        /// <summary>
        /// Called by the pool on lock so indexing matches the caller's requested size.
        /// </summary>
        public void SetVirtualSize(Size size)
        {
            this.virtualSize = size;
        }
    }
}
