/*
 * Wraps a 16-bit grey Dib as a height grid whose logical (virtual) size may be smaller than the
 * Dib itself, so a pooled buffer can be reused for a smaller image. All index arithmetic uses the
 * virtual Width and Height, so rows are packed at the virtual width from the start of the buffer.
 * The instance either allocates its own Dib, which Dispose frees, or borrows one, which Dispose
 * leaves alone. GetHeight and SetHeight mirror the row index. Copy and Resize work on raw buffers.
 */
using System;
using System.Runtime.InteropServices;

using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Win32API;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    /// <summary>
    /// ノイズカットに必要なHeightデータを保持するクラス。
    /// データは上下反転で格納されているが、D3ViewerControlの仕様都合。
    /// </summary>
    internal class NoiseCutHeightData : IDisposable
    {
        /// <summary>
        /// True only when the first constructor allocated the Dib; Dispose frees the Dib only in
        /// that case.
        /// </summary>
        private bool instanceCreated;
        private Dib dib;
        /// <summary>
        /// Logical size used for all indexing; the pool changes it through SetVirtualSize when the
        /// buffer is handed out.
        /// </summary>
        private System.Drawing.Size virtualSize;

        public NoiseCutHeightData(System.Drawing.Size size)
        {
            this.instanceCreated = true;
            this.dib = new Dib(size.Width, size.Height, ImageTypes.Gray16);
            this.virtualSize = size;
        }

        public NoiseCutHeightData(Dib src)
        {
            this.instanceCreated = false;
            this.dib = src;
            this.virtualSize = new System.Drawing.Size(this.dib.Width, this.dib.Height);
        }

        #region IDisposable メンバー

        public void Dispose()
        {
            if (this.instanceCreated && this.dib != null)
            {
                this.dib.Dispose();
                this.dib = null;
            }
        }

        #endregion

        #region 基本プロパティ
        public int Width { get { return this.virtualSize.Width; } }
        public int Height { get { return this.virtualSize.Height; } }
        public System.Drawing.Size Size { get { return this.virtualSize; } }

        /// <summary>
        /// Physical Dib size, which the pool uses to match and sort buffers, as opposed to the
        /// logical Size.
        /// </summary>
        public System.Drawing.Size DibSize { get { return new System.Drawing.Size(this.dib.Width, this.dib.Height); } }

        public IntPtr DibBits { get { return this.dib.DibBits; } }
        #endregion

        public void SetVirtualSize(System.Drawing.Size size)
        {
            this.virtualSize = size;
        }

        /// <summary>
        /// Dib内部のBMPの座標で指定した座標は、上下反転した値が実際には登録されている。
        /// 裏を返すと、除細化では、データが上下反転したを返すということでもある。
        /// </summary>
        public ushort GetHeight(int x, int y)
        {
            // Byte offset = (mirrored row · Width + x) · 2; e.g. Width 4, Height 3, (x 1, y 0)
            // reads row 2 at ((2·4)+1)·2 = 18.
            return (ushort)Marshal.ReadInt16(this.dib.DibBits, ((((this.Height - 1) - y) * this.Width) + x) * 2);
        }

        public void SetHeight(ushort height, int x, int y)
        {
            // Uses the same mirrored offset as GetHeight, so a value written at (x, y) is read
            // back at (x, y).
            Marshal.WriteInt16(this.dib.DibBits, ((((this.Height - 1) - y) * this.Width) + x) * 2, (short)height);
        }

        public void Copy(NoiseCutHeightData src)
        {
            // The byte count comes from this instance's virtual size, so src must hold at least
            // Width·Height samples.
            int size = this.Width * this.Height * 2;

            Kernel32.CopyMemory(this.dib.DibBits, src.dib.DibBits, size);
        }

        public unsafe void Resize(NoiseCutHeightData src)
        {
            System.Drawing.Size srcSize = src.Size;

            ushort* srcp = (ushort*)(src.dib.DibBits).ToPointer();
            ushort* destp = (ushort*)(this.dib.DibBits).ToPointer();

            for (int y = 0; y < this.Height; y++)
            {
                // Nearest neighbour by integer division; e.g. source height 100, this height 50, y
                // 3 gives ys = 6.
                int ys = (y * srcSize.Height) / this.Height;

                int dp = (y * this.Width);
                int sp = (ys * srcSize.Width);

                for (int x = 0; x < this.Width; x++)
                {
                    // Column mapping is the same as the row mapping; rows in both buffers are
                    // strided by their virtual widths.
                    int xs = (x * srcSize.Width) / this.Width;

                    int xd = x;

                    int di = xd + dp;
                    int si = xs + sp;

                    destp[di] = srcp[si];
                }
            }
        }
    }
}
