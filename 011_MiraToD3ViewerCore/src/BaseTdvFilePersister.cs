/*
 * Writes viewer data to a binary stream in the TDV layout shared by versions 3 and 4. The layout
 * is a fixed-order header of view, display and calibration settings, then texture planes, the
 * height plane and, for version 4, a 1-bit-per-pixel mask. Derived persisters implement Load and
 * the Save overloads and call SaveData with an open BinaryWriter; one overload limits the pixel
 * data to a rectangle and the other passes the whole image. Strings go through StringToByte as
 * zero-padded Shift-JIS fields of fixed width, and pixel data goes through WriteBytes, which reads
 * the DIB memory directly.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.Logging;
using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// Provides a BaseTdvFilePersister class.
    /// </summary>
    /// <remarks>Supports some several functions about a TdvFilePersister class.</remarks>
    abstract partial class BaseTdvFilePersister : IFilePersister
    {
        public abstract D3ViewerData Load(string strFileName, IFileLoadParameter parameter);

        public abstract void Save(string strFileName, D3ViewerData data, Rectangle rect);

        public abstract void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker);

        public abstract void Save(string strFileName, D3ViewerData data);

        /// <summary>
        /// Reports true unless a subclass overrides it.
        /// </summary>
        public virtual bool IsNeedsTexture => true;

        /// <summary>
        /// Every field is written in a fixed order with fixed sizes, so inserting, removing or
        /// resizing a write shifts every later offset in the file. The rect sets both the header
        /// width and height values and the pixels that are written.
        /// </summary>
        protected void SaveData(BinaryWriter bw, string strFileName, D3ViewerData data, Rectangle rect, TdvFileVersion version)
        {
            try
            {
                // Versions 3 and 4 share one layout; Version4 only adds the mask flag and mask
                // block, and any other version throws UnsupportedFileException.
                switch (version)
                {
                    case TdvFileVersion.Version3:
                    case TdvFileVersion.Version4:
                        {
                            int y;
                            string strVersion = TdvFileVersionConverter.ConvertToString(version);
                            // The version string is placed in a 6-byte field; "TDV" plus three
                            // digits fills it exactly, with no terminator.
                            bw.Write(StringToByte(strVersion, 6));
                            bw.Write((short)0);
                            bw.Write(data.ApplicationData.SliceZPos);
                            bw.Write(data.ApplicationData.D3DispScaleZ);
                            bw.Write(Convert.ToInt32(data.ApplicationData.D3DispZLock));
                            bw.Write(Convert.ToInt32(data.ApplicationData.D3DispScaleLine));
                            bw.Write(Convert.ToInt32(data.ApplicationData.D3RatioZLock));
                            bw.Write(data.ApplicationData.D3RatioZ);
                            bw.Write(Convert.ToInt32(data.ApplicationData.D3RatioZOptionLock));
                            bw.Write(data.ApplicationData.D3RatioZOption);
                            bw.Write(Convert.ToInt32(data.ApplicationData.AngleLock));
                            bw.Write(data.ApplicationData.AngleX);
                            bw.Write(data.ApplicationData.AngleY);
                            bw.Write(data.ApplicationData.AngleZ);
                            bw.Write(data.ApplicationData.Zoom);
                            // Zero values hold fixed slots in the layout here and in the other
                            // literal writes below.
                            bw.Write(0.0);
                            bw.Write(0.0);
                            bw.Write(Convert.ToInt32(data.ApplicationData.Smoothing));
                            bw.Write((int)data.ApplicationData.SmoothingMethod);
                            // Stores the smoothing point count as an index: 2, 4, 8 and 12 become
                            // 0 to 3, and any other count is written as 0.
                            switch (data.ApplicationData.SmoothingPoint)
                            {
                                case 2:
                                    bw.Write(0);
                                    break;
                                case 4:
                                    bw.Write(1);
                                    break;
                                case 8:
                                    bw.Write(2);
                                    break;
                                case 12:
                                    bw.Write(3);
                                    break;
                                default:
                                    bw.Write(0);
                                    break;
                            }
                            bw.Write(StringToByte(data.ModelData.Comment, 258));
                            bw.Write((int)data.ApplicationData.D3DispMode);
                            // A zero byte precedes the background R, G and B bytes.
                            bw.Write((byte)0);
                            bw.Write(data.ApplicationData.BackgroundColor.R);
                            bw.Write(data.ApplicationData.BackgroundColor.G);
                            bw.Write(data.ApplicationData.BackgroundColor.B);
                            bw.Write((int)data.ApplicationData.PseudoColor);
                            var sizeImage = data.ModelData.ImageSize;
                            // Only the width of the 3D view resolution, resolved against the image
                            // size, is stored.
                            var sizeD3View = data.ApplicationData.D3ViewResolution.GetResolution(sizeImage);
                            bw.Write(sizeD3View.Width);
                            bw.Write(data.ModelData.RealSizePerPixX);
                            bw.Write(data.ModelData.RealSizePerPixY);
                            bw.Write(0.0);
                            bw.Write(Convert.ToInt32(data.ApplicationData.GraphRatioZOptionLock));
                            bw.Write(0.0);
                            bw.Write(Convert.ToInt32(data.ApplicationData.AnalysisPosLockFlag[0]));
                            bw.Write(Convert.ToInt32(data.ApplicationData.AnalysisPosLockFlag[1]));
                            bw.Write(Convert.ToInt32(data.ApplicationData.AnalysisPosLockFlag[2]));
                            bw.Write(data.ApplicationData.AnalysisPosLock[0]);
                            bw.Write(data.ApplicationData.AnalysisPosLock[1]);
                            bw.Write(data.ApplicationData.AnalysisPosLock[2]);
                            bw.Write(0.0);
                            bw.Write(0.0);
                            bw.Write(0.0);
                            bw.Write(0.0);
                            bw.Write(data.ApplicationData.ProfileRangeMode);
                            bw.Write(data.ApplicationData.AnalysisMultiLine);
                            bw.Write(rect.Width);
                            bw.Write(rect.Height);

                            // Stores the texture image type, or -1 when there is no texture.
                            if (data.ModelData.DibTexture != null)
                            {
                                bw.Write(Convert.ToInt32(data.ModelData.DibTexture.ImageType));
                            }
                            else
                            {
                                bw.Write(-1);
                            }

                            // The height data type is always recorded as Gray16, followed by the
                            // two calibrations with their 21-byte unit strings.
                            bw.Write(Convert.ToInt32(ImageTypes.Gray16));
                            bw.Write(data.ModelData.Calibration);
                            bw.Write(StringToByte(data.ModelData.CalibrationUnitString, 21));
                            bw.Write(data.ModelData.GCalibration);
                            bw.Write(StringToByte(data.ModelData.GCalibrationUnitString, 21));
                            bw.Write(65535);
                            bw.Write(data.ModelData.Offset);

                            // The mask flag is written only for Version4 and tells a reader
                            // whether the mask block follows the height data.
                            if (version >= TdvFileVersion.Version4)
                            {
                                int hasMask = data.ModelData.MaskData != null ? 1 : 0;
                                bw.Write(hasMask);
                            }

                            if (data.ModelData.DibTexture != null)
                            {
                                WriteBytes(bw, data.ModelData.DibTexture, rect);
                            }
                            else
                            {
                                // Without a texture it skips the size of three width-by-height
                                // byte planes, so the height data keeps the same offset as when a
                                // texture is written.
                                bw.Seek(rect.Width * rect.Height * 3, SeekOrigin.Current);
                            }

                            WriteBytes(bw, data.ModelData.HeightData.DibHeight, rect);

                            if (version >= TdvFileVersion.Version4)
                            {
                                if (data.ModelData.MaskData != null)
                                {
                                    // Mask rows are packed one bit per pixel and rounded up to
                                    // whole bytes, e.g. a width of 10 gives 2 bytes per row.
                                    var add = (rect.Width % 8 != 0) ? 1 : 0;
                                    var rowbytes = new byte[rect.Width / 8 + add];
                                    // The row buffer is pinned so GetLine can fill it through a
                                    // raw pointer, and the finally block releases the pin even if
                                    // a write fails.
                                    var hmem = GCHandle.Alloc(rowbytes, GCHandleType.Pinned);
                                    try {
                                        var p = hmem.AddrOfPinnedObject();
                                        for (y = rect.Top; y < rect.Bottom; ++y)
                                        {
                                            data.ModelData.MaskData.GetLine(y, rect.Left, rect.Width, p);
                                            bw.Write(rowbytes);
                                        }
                                    }
                                    finally {
                                        hmem.Free();
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        throw new UnsupportedFileException(null, strFileName, ((TdvFileVersion)version).ToString());
                }
            }
            catch (Exception err)
            {
                // Any failure is logged through TraceLog and then thrown again to the caller.
                TraceLog.WriteExceptionInfo(err);
                throw err;
            }
        }

        /// <summary>
        /// Saves the whole image by passing a rectangle that covers it from the origin.
        /// </summary>
        protected void SaveData(BinaryWriter bw, string strFileName, D3ViewerData data, TdvFileVersion version)
        {
            Rectangle rect = new Rectangle(0, 0, data.ModelData.ImageWidth, data.ModelData.ImageHeight);
            SaveData(bw, strFileName, data, rect, version);
        }

        /// <summary>
        /// Decodes a fixed-width Shift-JIS field up to the first zero byte, e.g. bytes
        /// 'A','B',0,'C' give "AB"; with no zero byte the whole array is decoded.
        /// </summary>
        protected string ByteToString(byte[] b)
        {
            int len = b.Length;
            int start = len;
            for (int i = 0; i < len; ++i)
            {
                if (b[i] == '\0')
                {
                    start = i;
                    break;
                }
            }
            var strbyte = new byte[start];
            Array.Copy(b, 0, strbyte, 0, strbyte.Length);
            return System.Text.Encoding.GetEncoding("Shift-jis").GetString(strbyte);
        }

        private string ByteToUnitString(byte[] b)
        {
            return this.ByteToString(b);
        }

        /// <summary>
        /// Encodes as Shift-JIS into a zero-filled array of exactly length bytes, cutting off
        /// longer text, e.g. "abc" with length 6 gives a, b, c, 0, 0, 0.
        /// </summary>
        private byte[] StringToByte(string value, int length)
        {
            byte[] byttemp = System.Text.Encoding.GetEncoding("Shift-jis").GetBytes(value);
            byte[] bret = new byte[length];
            int count = Math.Min(length, byttemp.Length);
            Array.Copy(byttemp, bret, count);
            return bret;
        }

        /// <summary>
        /// DIB rows are stored bottom-up, so row y is read at (height - y - 1) times the row
        /// stride, which is taken as bytes per pixel times width with no row padding. A 24-bit DIB
        /// is written plane by plane, each plane as all rect rows of one byte channel. A 16-bit DIB
        /// is written row by row as raw two-byte pixels. Any other bit count writes nothing.
        /// </summary>
        private void WriteBytes(BinaryWriter bw, Dib dib, Rectangle rect)
        {
            int bitCount = dib.BitCount;
            int dibw = dib.Width;
            int dibh = dib.Height;

            if(bitCount==24)
            {
                int j;
                int y;
                int dstYofs;
                int x;
                int offset;
                int rbgPlane = dib.RBGPlane;
                int dibBytes = rbgPlane * dibw;
                byte[] bytes = new byte[rect.Width];

                for (int i = 0; i < rbgPlane; ++i)
                {
                    for (y = rect.Top; y < rect.Bottom; ++y)
                    {
                        dstYofs = (dibh - y - 1) * dibBytes;
                        for (x = rect.Left; x < rect.Right; ++x)
                        {
                            // Picks channel i of pixel x; for a 2-pixel row with 3 planes, the
                            // bytes at offsets 0 and 3 form channel 0.
                            offset = x * rbgPlane + dstYofs + i;
                            byte v = Marshal.ReadByte(dib.DibBits, offset);
                            j = x - rect.Left;
                            bytes[j] = v;
                        }
                        bw.Write(bytes);
                    }
                }
                return;
            }

            if(bitCount ==16)
            {
                int y;
                int dstYofs;
                int offset;
                int rbgPlane = bitCount / 8;
                int dibBytes = rbgPlane * dibw;
                int length = rect.Width * rbgPlane;
                var bytes = new byte[length];

                for (y = rect.Top; y < rect.Bottom; ++y)
                {
                    dstYofs = (dibh - y - 1) * dibBytes;
                    offset = rect.Left * rbgPlane + dstYofs;
                    IntPtr ptr = new IntPtr(dib.DibBits.ToInt64() + offset);
                    Marshal.Copy(ptr, bytes, 0, length);
                    bw.Write(bytes);
                }
            }
        }
    }
}
