/*
 * Moves a MaskData out to a temporary file row by row and reads it back into a new MaskData of the
 * same width and height. Export stores the size and writes Stride bytes per row taken from
 * GetLine; Import creates the mask, reads each row into a pinned buffer and hands it to SetLine.
 * Clear runs on every Export and on Dispose and deletes the file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.DataPersister
{
    /// <summary>
    /// MaskDataの一時退避
    /// </summary>
    class MaskDataPersister : IDisposable
    {
        private Size dataSize;
        private string exportFile = null;

        public void Dispose()
        {
            Clear();
        }

        /// <summary>
        /// エクスポートされたか？
        /// </summary>
        public bool IsExported
        {
            get { return !string.IsNullOrEmpty(this.exportFile); }
        }

        /// <summary>
        /// エクスポートしたファイル名
        /// </summary>
        public string ExportFilePath
        {
            get { return this.exportFile; }
        }

        /// <summary>
        /// データをエクスポート
        /// </summary>
        /// <param name="data"></param>
        public void Export(MaskData data)
        {
            Clear();

            // Only the size is stored; Import reads rows using the Stride of the mask it creates.
            this.dataSize = new Size(data.Width, data.Height);

            // 画像データを出力
            this.exportFile = System.IO.Path.GetTempFileName();
            using (FileStream fs = new FileStream(this.exportFile, FileMode.Create))
            {
                Byte[] buff = new Byte[data.Stride];
                for (Int32 line = 0; line < this.dataSize.Height; line++)
                {
                    // Stride bytes are copied from the row pointer, so any row padding is saved
                    // along with the mask bits.
                    Marshal.Copy(data.GetLine(line), buff, 0, data.Stride);
                    fs.Write(buff, 0, buff.Length);
                }
            }
        }

        /// <summary>
        /// データをインポート
        /// </summary>
        /// <returns></returns>
        public MaskData Import()
        {
            if (!this.IsExported) throw new System.InvalidOperationException();

            MaskData data = null;
            try
            {
                data = new MaskData(this.dataSize.Width, this.dataSize.Height, false);
                Byte[] buff = new Byte[data.Stride];
                using (FileStream fs = new FileStream(this.exportFile, FileMode.Open))
                {
                    for (Int32 line = 0; line < this.dataSize.Height; line++)
                    {
                        fs.Read(buff, 0, buff.Length);
                        unsafe
                        {
                            // The buffer is pinned so its address stays fixed while SetLine reads
                            // from it.
                            fixed (Byte* d = buff)
                            {
                                IntPtr p = new IntPtr(d);
                                data.SetLine(line, p);
                            }
                        }
                    }
                }

                return data;
            }
            catch
            {
                // On failure the partly filled mask is released before rethrowing, so no
                // half-built object reaches the caller.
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
