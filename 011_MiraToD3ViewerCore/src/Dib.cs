/*
 * Wraps a 2-D pixel buffer described by an ImageTypes value: GetImageBitInfo turns the type into
 * planes, bit count and bytes per sample, and the pixel pointer either comes from the caller or
 * from a block obtained through AllocDIB. An allocated Dib subscribes to
 * DibMemoryManager.Reallocated so its pixel pointer is rebuilt from the block whenever that event
 * fires, and DisposeDib removes that subscription before freeing the block. GetPixel and
 * GetSectionData read samples through PeepPixel at m_pDibBits, and EndUpdate raises Change for
 * listeners after pixels are modified.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    public partial class Dib : IDisposable, ICloneable
    {
        ImageTypes m_enmImageType;
        Size m_size;
        /// <summary>
        /// Samples per pixel, bits per pixel and bytes per sample, all copied from GetImageBitInfo
        /// so they match m_enmImageType.
        /// </summary>
        int m_iRGBPlane;
        int m_iBitCount;
        int m_iBytes;

        /// <summary>
        /// One 65536-entry lookup table shared by every Dib, built on first use by Table16To8bit.
        /// </summary>
        static byte[] m_p16To8bitTable;

        /// <summary>
        /// Block this Dib allocated and must free; stays null when the pixels were supplied by the
        /// caller.
        /// </summary>
        MemoryBlock m_hDibMemoryBlock;
        /// <summary>
        /// Start of the pixel samples; reset to zero by DisposeDib.
        /// </summary>
        IntPtr m_pDibBits;

        static Dib()
        {
            m_p16To8bitTable = null;
        }

        /// <summary>
        /// Every public constructor chains here so both handles start empty and Dispose on a failed
        /// construction finds nothing half-set.
        /// </summary>
        Dib()
        {
            m_hDibMemoryBlock = null;
            m_pDibBits = IntPtr.Zero;

        }
        /// <summary>
        /// Wraps pixels the caller owns: no block is allocated and no Reallocated handler is
        /// attached, so disposing only clears the pointer and DibHandle throws. An unsupported type
        /// makes GetImageBitInfo throw, and the finally block disposes before the exception leaves.
        /// </summary>
        public Dib(int iWidth, int iHeight, ImageTypes enmType, IntPtr pDibBits)
            : this()
        {
            bool bSuccess = false;
            try
            {
                Size szImage = new Size(iWidth, iHeight);

                m_size = szImage;
                m_enmImageType = enmType;

                ImageBitInfo imageBitInfo = GetImageBitInfo(enmType);

                m_iRGBPlane = imageBitInfo.iRGBPlane;
                m_iBitCount = imageBitInfo.iBitCount;
                m_iBytes = imageBitInfo.iBytes;

                m_pDibBits = pDibBits;

                bSuccess = true;
            }
            finally
            {
                if (!bSuccess)
                {
                    this.Dispose();
                }
            }
        }
        public Dib(Size szImage, ImageTypes enmType)
            : this()
        {
            // bSuccess stays false if Alloc throws, so the finally block releases whatever Alloc
            // had already stored while the exception still propagates.
            bool bSuccess = false;
            try
            {
                Alloc(szImage, enmType);

                bSuccess = true;
            }
            finally
            {
                if (!bSuccess)
                {
                    this.Dispose();
                }
            }
        }
        public Dib(int iWidth, int iHeight, ImageTypes enmType)
            : this()
        {
            bool bSuccess = false;
            try
            {
                Size szImage = new Size(iWidth, iHeight);

                Alloc(szImage, enmType);

                bSuccess = true;
            }
            finally
            {
                if (!bSuccess)
                {
                    this.Dispose();
                }
            }
        }

        void DisposeDib()
        {
            // Removing the handler before Free keeps a later Reallocated event from rebuilding the
            // pointer from a freed block.
            MemoryBlock mb = m_hDibMemoryBlock;
            if (mb != null)
            {
                DibMemoryManager.Reallocated -= new EventHandler(this.Momory_Reallocated);
                DibMemoryManager.Free(mb);
                m_hDibMemoryBlock = null;
            }

            m_pDibBits = IntPtr.Zero;
        }

        /// <summary>
        /// Pixel of image change event
        /// </summary>
        public event System.EventHandler Change;
        /// <summary>
        /// Triger of the image change event
        /// </summary>
        protected void raise_Change(object value0, System.EventArgs value1)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var evt = this.Change;
            if (evt != null)
            {
                evt(value0, value1);
            }
        }

        public ImageTypes ImageType
        {
            get
            {
                return m_enmImageType;
            }
        }
        public Size Size
        {
            get { return m_size; }
        }
        public int Width
        {
            get { return (m_size.Width); }
        }
        public int Height
        {
            get { return (m_size.Height); }
        }
        public int RBGPlane
        {
            get { return (m_iRGBPlane); }
        }
        public int BitCount
        {
            get { return (m_iBitCount); }
        }
        public int MaxValue
        {
            get
            {
                int iRet;

                // The range follows the significant bits, not the storage: Gray12 is stored in
                // 16-bit samples yet returns 4095, 10-bit types give 1023, 8-bit types and Complex
                // give 255, and any type not listed falls to 65535.
                switch (m_enmImageType)
                {
                    case ImageTypes.Index12:
                    case ImageTypes.Gray12:
                    case ImageTypes.RGB36:
                        iRet = 4095;
                        break;
                    case ImageTypes.Index10:
                    case ImageTypes.Gray10:
                    case ImageTypes.RGB30:
                        iRet = 1023;
                        break;

                    case ImageTypes.Index16:
                    case ImageTypes.Gray16:
                    case ImageTypes.Sign16:
                    case ImageTypes.SignLong:
                    case ImageTypes.UnsignLong:
                    case ImageTypes.Floating:
                    case ImageTypes.RGB48:
                    case ImageTypes.RGBA32:
                        iRet = 65535;
                        break;

                    case ImageTypes.RGB8:
                    case ImageTypes.RGB24:
                    case ImageTypes.Gray8:
                    case ImageTypes.Complex:        // Complex짹횄 Max와 Min값을 모름.
                        iRet = 255;
                        break;
                    default:
                        iRet = 65535;
                        break;
                }
                return iRet;
            }
        }
        public IntPtr DibBits
        {
            get { return (m_pDibBits); }
        }
        public int DibSize
        {
            get
            {
                // Samples are counted without row padding: an RGB24 image of 100 by 50 gives 1 * 3
                // * 5000 = 15000 bytes.
                int iSize = m_size.Width * m_size.Height;


                return (m_iBytes * m_iRGBPlane * iSize);
            }
        }
        public Bitmap Bitmap
        {
            get
            {
                // Each read builds a new Bitmap from the whole image through GetBitmap.
                Rectangle rect = new Rectangle(0, 0, m_size.Width, m_size.Height);
                return (GetBitmap(rect));
            }
        }

        public IntPtr DibHandle
        {
            get
            {
                // Only an allocated Dib has a block; a wrapped or disposed Dib gets
                // InvalidOperationException.
                if (m_hDibMemoryBlock != null)
                {
                    return (m_hDibMemoryBlock.Address);
                }

                throw new InvalidOperationException();
            }
        }

        private byte[] Table16To8bit
        {
            get
            {
                if (m_p16To8bitTable == null)
                {
                    // fRate is 65536 / 256 = 256, so entry n holds n / 256: 300 maps to 1 and
                    // 65534 to 255.
                    double fRate = Math.Abs(65536.0) / 256.0;

                    if (fRate <= 0.0)
                        fRate = 1.0;

                    m_p16To8bitTable = new byte[65536];
                    if (m_p16To8bitTable == null)
                    {
                        throw (new Exception());
                    }

                    for (int n = 0; n < 65535; n++)
                    {
                        m_p16To8bitTable[n] = (byte)((uint)(n / fRate) & 0x000000FF);
                    }
                    // The loop stops before 65535, so the top entry is set here, giving 255.
                    m_p16To8bitTable[65535] = (byte)(255);
                }
                return m_p16To8bitTable;
            }
        }


        public enum Plane
        {
            /// <summary>
            /// Gray and R share index 0, so a one-plane image is read as plane 0 under either name.
            /// </summary>
            Gray = 0,
            R = 0,
            G = 1,
            B = 2
        }

        /// <summary>
        /// Handler for DibMemoryManager.Reallocated, attached only by Alloc: it passes the block's
        /// current address to FindDIBBits again so m_pDibBits follows the block.
        /// </summary>
        public unsafe void Momory_Reallocated(object sender, EventArgs e)
        {
            unsafe
            {
                m_pDibBits = new IntPtr(Module1.FindDIBBits((sbyte*)m_hDibMemoryBlock.Address.ToPointer()));
            }
        }
        public unsafe int GetPixel(int x, int y, Dib.Plane plane)
        {
            //체크

            if (x < 0 || m_size.Width <= x)
            {
                throw (new ArgumentOutOfRangeException("x"));
            }

            if (y < 0 || m_size.Height <= y)
            {
                throw (new ArgumentOutOfRangeException("y"));
            }

            // Valid planes run from 0 to m_iRGBPlane - 1: a Gray16 image accepts only 0, an RGB24
            // image 0 to 2.
            if ((int)plane < 0 || m_iRGBPlane <= (int)plane)
            {
                throw (new ArgumentOutOfRangeException("plane"));
            }
            return (int)(PeepPixel((sbyte*)m_pDibBits.ToPointer(), x, y, (int)plane));
        }
        /// <summary>
        /// Integer arithmetic throughout: width 10 gives 11 * 3 / 4 * 4 = 32, width 1 gives 4.
        /// </summary>
        public static int GetScanSize(int width)
        {
            return ((width + 1) * 3 / 4 * 4);
        }

        /// <summary>
        /// Raises Change with this Dib as sender and EventArgs.Empty, so listeners learn that
        /// pixels changed.
        /// </summary>
        public void EndUpdate()
        {
            EventArgs e = System.EventArgs.Empty;
            EventHandler evt;

            evt = Change;
            if (evt != null)
            {
                evt(this, e);
            }
        }
        internal SectionData GetSectionData(Point ptStart, Point ptEnd)
        {
            return GetSectionData(ptStart.X, ptStart.Y, ptEnd.X, ptEnd.Y);
        }
        /// <summary>
        /// Samples plane 0 along the digital line between two points, one entry per step of the
        /// longer axis, so the count is that axis's span plus one. Points outside the image are
        /// recorded with value -1 and their coordinates. Equal spans, including a single point,
        /// take the y branch.
        /// </summary>
        unsafe internal SectionData GetSectionData(int x1, int y1, int x2, int y2)
        {
            int dx = x2 - x1;
            int dy = y2 - y1;
            int adx = Math.Abs(dx), ady = Math.Abs(dy);
            int nn;
            SectionData sd;

            if (adx > ady)
            { // x軸方向が長い場合
                int sx = Math.Min(x1, x2), ex = Math.Max(x1, x2);
                bool reverse = false;

                int x = sx;
                int y;
                // The walk always runs from the smaller x; if that is the second point, the deltas
                // are taken from it back to the first so x moves forward, and the result is
                // reversed at the end to keep first-to-second order.
                if (sx == x1)
                {
                    y = y1;
                }
                else
                {
                    reverse = true;
                    y = y2;
                    dx = x1 - x2;
                    dy = y1 - y2;
                }

                // Error term of an integer line walk: each step adds 2|dy| and, when the sum
                // reaches zero, moves y one step and subtracts 2|dx|. From (0,0) to (4,2) the
                // samples are (0,0), (1,1), (2,1), (3,2), (4,2).
                int e = -Math.Abs(dx);

                int num = ex - sx + 1;
                sd = new SectionData(num, true);


                sbyte* pCM = (sbyte*)m_pDibBits.ToPointer();

                // sx is only the loop counter; x is advanced separately by the sign of dx.
                for (int n = 0; sx <= ex; n++)
                {
                    #region

                    if (x >= 0 && x < m_size.Width
                        && y >= 0 && y < m_size.Height)
                    {
                        int pix = PeepPixel(pCM, x, y, 0);
                        sd.SetData(n, pix, x, y);
                    }
                    else
                    {
                        sd.SetData(n, -1, x, y);
                    }


                    int sign = sign = LSing(dx);
                    x += sign;

                    e += Math.Abs(dy) * 2;
                    if (e >= 0)
                    {
                        sign = LSing(dy);
                        y += sign;
                        e += (-Math.Abs(dx)) * 2;
                    }

                    #endregion

                    sx++;
                }

                if (reverse)
                {
                    sd.Reverse();
                }
            }
            else
            {
                // y軸方向が長い場合
                int sy = Math.Min(y1, y2), ey = Math.Max(y1, y2);
                bool reverse = false;

                int y = sy;
                int x;
                if (sy == y1)
                {
                    x = x1;
                }
                else
                {
                    reverse = true;
                    x = x2;
                    dx = x1 - x2;
                    dy = y1 - y2;
                }
                // Same walk with the axes swapped: y steps every iteration and x only when the
                // error term reaches zero.
                int e = -Math.Abs(dy);

                int num = ey - sy + 1;
                sd = new SectionData(num, false);


                sbyte* pCM = (sbyte*)m_pDibBits.ToPointer();

                for (int n = 0; sy <= ey; n++)
                {
                    #region

                    if (x >= 0 && x < m_size.Width
                        && y >= 0 && y < m_size.Height)
                    {
                        nn = PeepPixel(pCM, x, y, 0);
                        sd.SetData(n, nn, x, y);
                    }
                    else
                    {
                        sd.SetData(n, -1, x, y);
                    }

                    int sign = LSing(dy);
                    y += sign;

                    e += Math.Abs(dx) * 2;
                    if (e >= 0)
                    {
                        sign = LSing(dx);
                        x += sign;
                        e += Math.Abs(dy) * (-2);
                    }

                    #endregion

                    sy++;
                }

                if (reverse)
                {
                    sd.Reverse();
                }
            }



            return (sd);
        }

        /// <summary>
        /// Maps an image type to its memory layout. The 10, 12 and 16-bit gray and index types
        /// share one 2-byte plane, the RGB 30, 36 and 48-bit types use three 2-byte planes, and
        /// RGB16, Sign16, SignLong, UnsignLong, Floating, Complex16 and unlisted types throw, which
        /// aborts the constructors that call it.
        /// </summary>
        static ImageBitInfo GetImageBitInfo(ImageTypes enmImageType)
        {
            ImageBitInfo imageBitInfo = new ImageBitInfo();
            switch (enmImageType)
            {
                case ImageTypes.Gray8:
                    imageBitInfo.iRGBPlane = 1;
                    imageBitInfo.iBitCount = 8;
                    imageBitInfo.iBytes = 1;
                    imageBitInfo.iDIBType = 0;
                    break;

                case ImageTypes.RGB8:
                    imageBitInfo.iRGBPlane = 1;
                    imageBitInfo.iBitCount = 8;
                    imageBitInfo.iBytes = 1;
                    imageBitInfo.iDIBType = 0;
                    break;

                case ImageTypes.RGB16:
                    throw new Exception();

                case ImageTypes.RGB24:
                    imageBitInfo.iRGBPlane = 3;
                    imageBitInfo.iBitCount = 24;
                    imageBitInfo.iBytes = 1;
                    imageBitInfo.iDIBType = 1;
                    break;

                case ImageTypes.Gray10:
                case ImageTypes.Gray12:
                case ImageTypes.Gray16:
                    imageBitInfo.iRGBPlane = 1;
                    imageBitInfo.iBitCount = 16;
                    imageBitInfo.iBytes = 2;
                    imageBitInfo.iDIBType = 3;
                    break;

                case ImageTypes.RGB30:
                case ImageTypes.RGB36:
                case ImageTypes.RGB48:
                    imageBitInfo.iRGBPlane = 3;
                    imageBitInfo.iBitCount = 48;
                    imageBitInfo.iBytes = 2;
                    imageBitInfo.iDIBType = 4;
                    break;

                case ImageTypes.Index10:
                case ImageTypes.Index12:
                case ImageTypes.Index16:
                    imageBitInfo.iRGBPlane = 1;
                    imageBitInfo.iBitCount = 16;
                    imageBitInfo.iBytes = 2;
                    imageBitInfo.iDIBType = 3;
                    break;

                case ImageTypes.Sign16:
                    throw new Exception();

                case ImageTypes.SignLong:
                    throw new Exception();

                case ImageTypes.UnsignLong:
                    throw new Exception();

                case ImageTypes.Floating:
                    throw new Exception();

                case ImageTypes.Complex:
                    imageBitInfo.iRGBPlane = 1;
                    imageBitInfo.iBitCount = 8;
                    imageBitInfo.iBytes = 8;
                    imageBitInfo.iDIBType = 0;
                    break;

                case ImageTypes.Complex16:
                    throw new Exception();

                case ImageTypes.RGBA32:
                    imageBitInfo.iRGBPlane = 4;
                    imageBitInfo.iBitCount = 32;
                    imageBitInfo.iBytes = 2;
                    imageBitInfo.iDIBType = 1;
                    break;

                default:
                    throw new Exception();
            }


            return imageBitInfo;
        }
        /// <summary>
        /// Clamps iVal into 0..iMax: with iMax 10, -5 gives 0, 20 gives 10 and 7 stays 7.
        /// </summary>
        static int GetValidExist(int iVal, int iMax)
        {
            int x = iVal;
            x = (x >= 0 ? x : 0);
            x = (iVal <= iMax) ? x : iMax;
            return x;
        }
        /// <summary>
        /// Returns -1, 0 or 1 for the sign of x; the line walk uses it as a step direction.
        /// </summary>
        static int LSing(int x)
        {
            return (x < 0 ? -1 : (x > 0 ? 1 : 0));
        }

        unsafe void Alloc(Size szImage, ImageTypes enmType)
        {
            // The block is stored before the null check and before GetImageBitInfo, so if a later
            // step throws, the constructor's failure path can still free it through DisposeDib.
            MemoryBlock mb = AllocDIB(szImage.Width, szImage.Height, enmType);
            m_hDibMemoryBlock = mb;
            if (mb == null)
            {
                throw (new OutOfMemoryException());
            }
            unsafe
            {
                m_pDibBits = new IntPtr(Module1.FindDIBBits((sbyte*)mb.Address.ToPointer()));
            }
            m_size = szImage;
            m_enmImageType = enmType;

            ImageBitInfo imageBitInfo = GetImageBitInfo(enmType);

            m_iRGBPlane = imageBitInfo.iRGBPlane;
            m_iBitCount = imageBitInfo.iBitCount;
            m_iBytes = imageBitInfo.iBytes;

            // Subscribing last attaches the handler only once every earlier step has succeeded.
            DibMemoryManager.Reallocated += new EventHandler(this.Momory_Reallocated);
        }


        /// <summary>
        /// Only the disposing path releases resources; with false nothing happens.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeDib();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
