/*
 * Saves a Dib's pixel buffer to a temporary file line by line and later rebuilds a new Dib of the
 * same size and image type from it, so the pixels can be kept outside memory. Export records the
 * bytes per line, size and type that Import needs, and Import refuses to run before an Export.
 * Clear, called by Export and Dispose, deletes the temporary file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.DataPersister
{
    /// <summary>
    /// DibBitsPersisterのデータの一時退避
    /// </summary>
    class DibBitsPersister : IDisposable
    {
        private int lineSize;
        private Size imageSize;
        private ImageTypes imageType = ImageTypes.NotImage;
        private string exportFile = null;

        public void Dispose()
        {
            Clear();
        }

        /// <summary>
        /// エクスポートしたか？
        /// </summary>
        public Boolean IsExported
        {
            get { return !string.IsNullOrEmpty(this.exportFile); }
        }

        /// <summary>
        /// エクスポートしたファイル名
        /// </summary>
        public String ExportFilePath
        {
            get { return this.exportFile; }
        }

        /// <summary>
        /// エクスポート
        /// </summary>
        /// <param name="data"></param>
        public void Export(Dib data)
        {
            Clear();

            // Bytes per line come from the total buffer size, e.g. a DibSize of 1,228,800 over 480
            // lines gives 2560 bytes per line, including any row padding.
            this.lineSize = data.DibSize / data.Height;
            this.imageSize = data.Size;
            Byte[] buff = new Byte[this.lineSize];
            this.imageType = data.ImageType;

            // 画像データを出力
            this.exportFile = System.IO.Path.GetTempFileName();
            // GetTempFileName has already created an empty file, which FileMode.Create overwrites.
            using (FileStream fs = new FileStream(this.exportFile, FileMode.Create))
            {
                for (Int32 line = 0; line < data.Height; line++)
                {
                    unsafe
                    {
                        // Each line is located by its offset from the buffer start, so lines are
                        // written in buffer memory order.
                        Byte* p = (Byte*)data.DibBits.ToPointer();
                        p += (this.lineSize * line);
                        Marshal.Copy(new IntPtr(p), buff, 0, this.lineSize);
                        fs.Write(buff, 0, buff.Length);
                    }
                }
            }
        }

        /// <summary>
        /// インポート
        /// </summary>
        /// <returns></returns>
        public Dib Import()
        {
            if (!this.IsExported) throw new System.InvalidOperationException();

            Dib data = null;
            try
            {
                Byte[] buff = new Byte[this.lineSize];
                // Size and type are restored so the new Dib has the same line layout that the copy
                // below expects.
                data = new Dib(this.imageSize, this.imageType);
                using (FileStream fs = new FileStream(this.exportFile, FileMode.Open))
                {
                    for (Int32 line = 0; line < data.Height; line++)
                    {
                        // Each read fills one line's worth of bytes, which are then copied into
                        // the matching row of the new Dib.
                        fs.Read(buff, 0, this.lineSize);
                        unsafe
                        {
                            Byte* p = (Byte*)data.DibBits.ToPointer();
                            p += (line * this.lineSize);
                            Marshal.Copy(buff, 0, new IntPtr(p), this.lineSize);
                        }
                    }
                }

                return data;
            }
            catch
            {
                // On failure the partly filled Dib is released before rethrowing, so the caller
                // gets either the image or the exception, never an object to clean up.
                if (data != null)
                {
                    data.Dispose();
                    data = null;
                }
                throw;
            }
        }

        /// <summary>
        /// データのクリア
        /// </summary>
        private void Clear()
        {
            if (!string.IsNullOrEmpty(this.exportFile))
            {
                if (System.IO.File.Exists(this.exportFile))
                    System.IO.File.Delete(this.exportFile);
            }
        }
    }
}
