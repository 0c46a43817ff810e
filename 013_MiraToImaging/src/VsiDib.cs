/*
 * Wraps a native bitmap handle from DorveTra.dll and exposes it as an IVsiImage. Each constructor
 * obtains or accepts a handle. ReflectFromImageData then reads width, height, bit count and stride
 * back from that bitmap, and derives maximum value and depth from the pixel format. Pixel
 * operations build a short-lived VsiImageData around this object for each call. The dispose flag
 * decides whether Dispose frees the handle, and Release hands the handle to the caller without
 * freeing it.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D2Figure;

namespace MiraTo.Imaging {
    public class VsiDib : IVsiImage {
        private int width;
        private int height;
        private int bytesPerPixel;
        private int maxVal;
        private int depth;
        private int stride;
        [DllImport("DorveTra.dll", EntryPoint = "VsiAllocDIB", CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr VsiAllocDIB(int nWidth, int nHeight, VsiPixelFormat nPixelFormat);
        [DllImport("DorveTra.dll", EntryPoint = "VsiFreeDIB", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr VsiFreeDIB(IntPtr hDIB);
        [DllImport("DorveTra.dll", EntryPoint = "VsiGetDIBProperty", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiGetDIBProperty(
                                                     IntPtr hSrcDIB,
                                                     ref int lWidth,
                                                     ref int lHeight,
                                                     ref int lBitCount,
                                                     ref int lDIBWidthBytes
                                                     );
        [DllImport("DorveTra.dll", EntryPoint = "VsiDibToImageData", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr VsiDibToImageData(IntPtr pDIB);

        [DllImport("DorveTra.dll", EntryPoint = "VsiAllocDIBFromImageData", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr VsiAllocDIBFromImageData(IntPtr pImageData);

        /// <summary>
        /// Zero means no handle is held, as after Dispose or Release.
        /// </summary>
        private IntPtr hDib = IntPtr.Zero;
        private VsiPixelFormat format = VsiPixelFormat.V8_GRAY;
        /// <summary>
        /// True when this object owns the handle and must free it in Dispose; only the borrowing
        /// constructor can set it false.
        /// </summary>
        private bool dispose = true;



        public VsiDib(int width, int height, VsiPixelFormat format) {
            // Allocates a new native bitmap; the width and height assigned below are then
            // overwritten by the values ReflectFromImageData reads from it.
            hDib = VsiAllocDIB(width, height, format);
            if (hDib == IntPtr.Zero) {
                throw new System.Exception();
            }

            this.width = width;
            this.height = height;
            this.format = format;
            ReflectFromImageData();
        }

        /// <summary>
        /// Wraps an existing handle; with dispose false the caller keeps ownership and Dispose
        /// leaves the handle alone. A zero handle throws before any field is set.
        /// </summary>
        public VsiDib(IntPtr hDib, VsiPixelFormat format, bool dispose) {
            if (hDib == IntPtr.Zero) {
                throw new System.Exception();
            }
            this.format = format;
            this.hDib = hDib;
            ReflectFromImageData();
            this.dispose = dispose;
        }

        /// <summary>
        /// Defaults to taking ownership, so Dispose frees the passed handle.
        /// </summary>
        public VsiDib(IntPtr hDib, VsiPixelFormat format) : this(hDib, format, true) { }

        public VsiDib(VsiImageData image) {
            if (image == null) {
                throw new System.Exception();
            }
            // Creates a separate native bitmap from the image data, owned by this object; the
            // pixel format is taken from the image rather than from the bitmap.
            var dib = VsiAllocDIBFromImageData(image.ImageDataPointer);
            if (dib == IntPtr.Zero) {
                throw new System.Exception();
            }

            format = image.PixelFormat;
            hDib = dib;
            ReflectFromImageData();
            dispose = true;
        }

        #region IVsiImage
        #region IDisposable
        public void Dispose() {
            if (dispose) {
                // The zero check makes a second Dispose, or a Dispose after Release, do nothing.
                if (hDib != IntPtr.Zero) {
                    hDib = VsiFreeDIB(hDib);
                    // Zeroed whatever the free call returned, so the same handle cannot be freed
                    // twice.
                    hDib = System.IntPtr.Zero;
                }
            }
        }
        #endregion

        public object Clone() {
            throw new Exception("The method or operation is not implemented.");
        }
        #region IVsiImageProperty
        public int Width {
            get { return width; }
        }
        public int Height {
            get { return height; }
        }
        public int BytesPerPixel {
            get { return bytesPerPixel; }
        }
        public VsiPixelFormat PixelFormat {
            get { return format; }
        }
        public VsiOrigin Origin {
            get { return VsiOrigin.BOTTOM_LEFT; }
        }
        public bool IsFormatGrayscale {
            get { return VSImaginDLL.VsiIsFormatGrayscale(format); }
        }
        public bool IsFormatBgr {
            get { return VSImaginDLL.VsiIsFormatBgr(format); }
        }
        public bool IsFormatIndexed {
            get { return VSImaginDLL.VsiIsFormatIndexed(format); }
        }
        public int MaxValue {
            get { return maxVal; }
        }
        public int Depth {
            get { return depth; }
        }
        public int Stride {
            get { return stride; }
        }
        /// <summary>
        /// Compares only dimensions, not pixel format; a null image throws NullReferenceException.
        /// </summary>
        public bool IsSameSize(IVsiImage image) {
            return width == image.Width && height == image.Height;
        }
        public bool IsSamePixelFormat(IVsiImage image) {
            return PixelFormat == image.PixelFormat;
        }
        #endregion
        #region IVsiImageDataOperation
        public void Copy(IVsiImage image) {
            // Each call wraps this object in a temporary VsiImageData and disposes it at the end
            // of the using block, so no wrapper outlives the operation.
            using (var tmp = new VsiImageData(this)) {
                tmp.Copy(image);
            }
        }

        public bool Fill(IRoi roi, int color) {
            using (var tmp = new VsiImageData(this)) {
                return tmp.Fill(roi, color);
            }
        }

        public VsiColor GetPixel(int x, int y) {
            using (var tmp = new VsiImageData(this)) {
                return tmp.GetPixel(x, y);
            }
        }
        #endregion
        #endregion

        public IntPtr Handle {
            get { return hDib; }
        }
        /// <summary>
        /// Returns the handle and zeroes the field, so a later Dispose no longer frees it and the
        /// caller becomes responsible for it.
        /// </summary>
        public IntPtr Release() {
            var ret = hDib;
            hDib = System.IntPtr.Zero;
            return ret;
        }
        private void ReflectFromImageData() {
            int w = 0;
            int h = 0;
            int b = 0;
            int s = 0;

            if (!VsiGetDIBProperty(hDib, ref w, ref h, ref b, ref s)) {
                throw new System.Exception();
            }
            this.width = w;
            this.height = h;
            // Bit count divided by 8 with integer division: 24 bits gives 3, 8 gives 1, and a
            // count below 8 gives 0.
            this.bytesPerPixel = b / 8;
            this.stride = s;

            var mv = VSImaginDLL.VsiGetMaxVal(format);
            // A zero maximum value or depth for the format makes construction throw, so a
            // constructed object never reports zero for either.
            if (mv == 0) {
                throw new System.Exception();
            }
            this.maxVal = (int)mv;

            var d = VSImaginDLL.VsiGetDepth(format);
            if (d == 0) {
                throw new System.Exception();
            }
            this.depth = (int)d;
        }
    }
}
