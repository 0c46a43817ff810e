using System;

using MiraTo.D3Viewer.Core.Utility;
using System.Drawing.Imaging;

using Util = MiraTo.D3Viewer.Core.Utility.D3Utility;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// BINファイル変転データを表す
    /// </summary>
    public class BinTransferDataReader
    {
        public BinTransferDataReader()
        {
        }

        /// <summary>
        /// BinTransferDataReader: the format identifier string, private and static.
        /// </summary>
        private static string Version = "BIN001";

        /// <summary>
        /// Reads one BIN transfer data file (a height or brightness file of a BIN data set): the
        /// ASCII format identifier (Version), the width and the height as little-endian Int32, then
        /// width x height little-endian float values, row after row from the first point.
        /// </summary>
        /// <param name="strFileName">ファイル名</param>
        /// <param name="size">データサイズ</param>
        /// <returns>the values, in memory of DibMemoryManager</returns>
        internal unsafe MemoryBlock Read(string strFileName, out System.Drawing.Size size)
        {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(System.IO.File.OpenRead(strFileName)))
            {
                string version = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(Version.Length));
                if (version != Version)
                {
                    throw new UnsupportedFileException(null, strFileName, version);
                }
                int width = reader.ReadInt32();
                int height = reader.ReadInt32();
                if (width <= 0 || height <= 0 || reader.BaseStream.Length - reader.BaseStream.Position < (long)width * height * sizeof(float))
                {
                    throw new System.IO.InvalidDataException(strFileName);
                }
                size = new System.Drawing.Size(width, height);
                MemoryBlock block = DibMemoryManager.Allocate((ulong)width * (ulong)height * sizeof(float));
                float* values = (float*)block.Address.ToPointer();
                for (int y = 0; y < height; y++)
                {
                    byte[] line = reader.ReadBytes(width * sizeof(float));
                    System.Runtime.InteropServices.Marshal.Copy(line, 0, new IntPtr(values + (long)y * width), line.Length);
                }
                return block;
            }
        }
    } // BinTransferDataReader
}
