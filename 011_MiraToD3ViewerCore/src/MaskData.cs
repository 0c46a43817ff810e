/*
 * Stores a one-bit-per-pixel mask in a Gray8 Dib whose width is the number of bytes per mask row,
 * so each Dib byte holds eight mask pixels. A mask either wraps caller-supplied bits or allocates
 * its own and fills every byte with 0 or 255. Clipping and resizing build a fresh mask bit by bit
 * through GetValue and SetValue, and the four search methods find the set pixel nearest to a
 * chosen corner of a rectangle.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    public partial class MaskData : IDisposable, ICloneable
    {
        Dib m_data;
        /// <summary>
        /// Mask size in pixels; the Dib's own width is the byte count m_stride, not this value.
        /// </summary>
        int m_width;
        int m_height;
        int m_stride;

        public MaskData(int width, int height, IntPtr pData)
        {
            m_width = width;
            m_height = height;

            // Rounds the bit count up to whole bytes: width 10 gives 1 + 1 = 2 bytes, width 16
            // gives 2.
            int widthBytes = width / 8 + ((width % 8 != 0) ? 1 : 0);

            m_stride = widthBytes;

            // The Dib wraps pData without allocating, so disposing this mask does not free pData.
            m_data = new Dib(widthBytes, height, ImageTypes.Gray8, pData);
        }
        public MaskData(int width, int height, bool defaultValue)
        {
            m_width = width;
            m_height = height;

            int widthBytes = width / 8 + ((width % 8 != 0) ? 1 : 0);

            m_stride = widthBytes;

            Dib data = new Dib(widthBytes, height, ImageTypes.Gray8);
            m_data = data;

            // 255 sets all eight bits of each byte and 0 clears them, including the unused bits at
            // the end of each row.
            data.Clear(defaultValue ? 255 : 0);
        }
        void DisposeMask()
        {
            Dib md = m_data;
            if (md != null)
            {
                md.Dispose();
                m_data = null;
            }
        }

        public int Width
        {
            get { return (m_width); }
        }
        public int Height
        {
            get { return (m_height); }
        }
        public int ByteSize
        {
            // For example, a 10 by 3 mask occupies 2 * 3 = 6 bytes.
            get { return (m_height * m_stride); }
        }
        public int Stride
        {
            get { return (m_stride); }
        }
        public IntPtr DibBits
        {
            get { return m_data.DibBits; }
        }
        public Dib Data
        {
            get { return (m_data); }
        }

        /// <summary>
        /// Same rounding as the constructors use for m_stride.
        /// </summary>
        public static int GetWidthBytes(int width)
        {
            int widthBytes = width / 8 + ((width % 8 != 0) ? 1 : 0);
            return widthBytes;
        }

        public void Clear(bool value)
        {
            m_data.Clear(value ? 0xff : 0x00);
        }

        /// <summary>
        /// Copies the bits of srcData, a mask of the same size, into this mask.
        /// </summary>
        public void Copy(MaskData srcData)
        {
            m_data.CopyDibBits(srcData.m_data.DibBits);
        }

        public MaskData GetClippingData(Rectangle rect)
        {
            // The result starts all false and has the rectangle's size; bit (i, j) is taken from
            // (rect.Left + i, rect.Top + j).
            MaskData md = new MaskData(rect.Width, rect.Height, false);

            for (int j = 0; j < rect.Height; j++)
            {
                int y = rect.Top + j;
                for (int i = 0; i < rect.Width; i++)
                {
                    md.SetValue(i, j, GetValue(rect.Left + i, y));
                }
            }

            return md;
        }

        /// <summary>
        /// Nearest-neighbour copy scaled to size: bit (i, j) of the result is bit
        /// (i * Width / size.Width, j * Height / size.Height) of this mask.
        /// </summary>
        public MaskData Resize(Size size)
        {
            MaskData md = new MaskData(size.Width, size.Height, false);

            for (int j = 0; j < size.Height; j++)
            {
                // Integer division floors the source index: shrinking width 10 to 5 reads column 6
                // for i = 3.
                int y = j * m_height / size.Height;
                for (int i = 0; i < size.Width; i++)
                {
                    md.SetValue(i, j, GetValue(i * m_width / size.Width, y));
                }
            }

            return md;
        }

        /// <summary>
        /// Returns the set pixel nearest to the rectangle's top-left corner by Euclidean offset, or
        /// (-1, -1) when none is set. Ties keep the first pixel met in row order.
        /// </summary>
        public Point SearchValidPointFromTopLeft(Rectangle rect)
        {
            int x = -1;
            int y = -1;

            var dist = Double.MaxValue;

            for (int j = 0; j < rect.Height; j++)
            {
                // Once the row offset alone exceeds the best distance, no later pixel can be
                // closer, so the scan stops; the column check does the same within a row. With set
                // offsets (3,0) and (1,1), (1,1) replaces (3,0) at distance 1.41 and the scan ends
                // at row 2.
                if (j > dist) break;

                int v = rect.Top + j;
                for (int i = 0; i < rect.Width; i++)
                {
                    if (i > dist) break;

                    int u = rect.Left + i;
                    if (!GetValue(u, v))
                        continue;

                    Double d = Math.Sqrt(i * i + j * j);
                    if (d < dist)
                    {
                        dist = d;
                        x = u;
                        y = v;
                    }
                }
            }

            return new Point(x, y);

        }

        /// <summary>
        /// Same search measured from the top-right corner; rect.Right is exclusive, so offset 0 is
        /// column rect.Right - 1.
        /// </summary>
        public Point SearchValidPointFromTopRight(Rectangle rect)
        {
            int x = -1;
            int y = -1;

            var dist = Double.MaxValue;

            for (int j = 0; j < rect.Height; j++)
            {
                if (j > dist) break;

                int v = rect.Top + j;
                for (int i = 0; i < rect.Width; i++)
                {
                    if (i > dist) break;

                    int u = rect.Right - i - 1;
                    if (!GetValue(u, v))
                        continue;

                    Double d = Math.Sqrt(i * i + j * j);
                    if (d < dist)
                    {
                        dist = d;
                        x = u;
                        y = v;
                    }
                }
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Same search from the bottom-left corner, with offset 0 at row rect.Bottom - 1.
        /// </summary>
        public Point SearchValidPointFromBottomLeft(Rectangle rect)
        {
            int x = -1;
            int y = -1;

            var dist = Double.MaxValue;

            for (int j = 0; j < rect.Height; j++)
            {
                if (j > dist) break;

                int v = rect.Bottom - j - 1;
                for (int i = 0; i < rect.Width; i++)
                {
                    if (i > dist) break;

                    int u = rect.Left + i;
                    if (!GetValue(u, v))
                        continue;

                    Double d = Math.Sqrt(i * i + j * j);
                    if (d < dist)
                    {
                        dist = d;
                        x = u;
                        y = v;
                    }
                }
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Same search from the bottom-right corner, offsets counted leftward from rect.Right - 1
        /// and upward from rect.Bottom - 1.
        /// </summary>
        public Point SearchValidPointFromBottomRight(Rectangle rect)
        {
            int x = -1;
            int y = -1;

            var dist = Double.MaxValue;

            for (int j = 0; j < rect.Height; j++)
            {
                if (j > dist) break;

                int v = rect.Bottom - j - 1;
                for (int i = 0; i < rect.Width; i++)
                {
                    if (i > dist) break;

                    int u = rect.Right - i - 1;
                    if (!GetValue(u, v))
                        continue;

                    Double d = Math.Sqrt(i * i + j * j);
                    if (d < dist)
                    {
                        dist = d;
                        x = u;
                        y = v;
                    }
                }
            }

            return new Point(x, y);
        }



        /// <summary>
        /// Disposing frees the Dib, which releases its block only if it allocated one.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeMask();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
