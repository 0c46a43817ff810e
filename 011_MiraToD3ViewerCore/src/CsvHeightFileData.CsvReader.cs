/*
 * Opens a text file and detects its encoding from the leading byte order mark, falling back to
 * UTF-8 when there is none. It then keeps a StreamReader positioned just after the mark. ReadLine
 * passes through to that reader, and SeekToOrigin can rewind to the first content byte at any
 * time, which lets a caller read the same file more than once; CsvHeightFileData.CreateFileData
 * uses it this way to probe the first line and then parse from the start. Close and Dispose
 * release the reader.
 */
using System;
using System.IO;
using System.Text;

namespace MiraTo.D3Viewer.Core
{
    internal class TextFileReader : IDisposable
    {
        private StreamReader m_reader;
        private int m_bomByteCount;

        public TextFileReader(string strFile)
        {
            // Number of marker bytes to skip on every rewind; 2 for UTF-16, 3 for UTF-8 with a
            // marker, 0 otherwise.
            m_bomByteCount = 0;

            byte[] Bytes;
            Encoding encoding;

            FileStream Fs = null;
            Bytes = null;
            try
            {
                // BOM 判定のため、BOM の最大バイト数である 3byte を読み込む
                Fs = new FileStream(strFile, FileMode.Open, FileAccess.Read);

                // Up to three bytes are read; a shorter file is copied into an array of exactly
                // the bytes read, so Bytes.Length reports what the file really holds.
                byte[] ReadBytes = new byte[3];
                Int32 ReadLength = Fs.Read(ReadBytes, 0, 3);
                if (ReadLength < 3)
                {
                    Bytes = new byte[ReadLength];
                    Array.Copy(ReadBytes, 0, Bytes, 0, ReadLength);
                }
                else
                {
                    Bytes = ReadBytes;
                }
            }
            finally
            {
                // The probing stream is closed before the StreamReader opens the file again.
                if (Fs != null)
                    Fs.Dispose();
            }

            Int32 ByteLength = Bytes.Length;
            // A file of zero or one byte is rejected with InvalidDataException before any encoding
            // check.
            if (ByteLength < 2)
            {
                // ヘッダが無い
                throw new InvalidDataException();
            }

            // BOM を参照して文字コード判定
            if (Bytes[0] == 0xfe && Bytes[1] == 0xff)
            {
                // Unicode ビッグエンディアン
                encoding = new UnicodeEncoding(true, true);
                // FE FF marks big-endian UTF-16; the two marker bytes are skipped on seek.
                m_bomByteCount = 2;
            }
            else if (Bytes[0] == 0xff && Bytes[1] == 0xfe)
            {
                // Unicode リトルエンディアン
                encoding = new UnicodeEncoding(false, true);
                // FF FE marks little-endian UTF-16.
                m_bomByteCount = 2;
            }
            else if (ByteLength >= 3 && Bytes[0] == 0xef && Bytes[1] == 0xbb && Bytes[2] == 0xbf)
            {
                // UTF-8
                encoding = new UTF8Encoding();
                // The UTF-8 marker needs all three bytes, so this test runs only when three were
                // read.
                m_bomByteCount = 3;
            }
            else
            {
                // ASCII? → UTF-8 で読み込むことにする
                encoding = new UTF8Encoding();
                // Without a marker the file is read as UTF-8 from byte 0; plain ASCII text decodes
                // the same way under UTF-8.
                m_bomByteCount = 0;
            }

            // The StreamReader opens the file a second time, now with the chosen encoding.
            m_reader = new StreamReader(strFile, encoding);

            // 文字コード判定の影響で、ファイル先頭が BOM から始まっていない場合
            // → ファイルポインタを先頭に戻す
            SeekToOrigin();
        }

        public void Close()
        {
            // After a first Close the reader is null, so a second Close, or Dispose after Close,
            // returns here.
            if (m_reader == null)
                return;

            m_reader.Close();
            if (m_reader is IDisposable)
                ((IDisposable)m_reader).Dispose();
            m_reader = null;
        }

        /// <summary>
        /// ファイルから次の行をストリームで読み取り、メモリに文字列として保持します。
        /// </summary>
        /// <returns>ストリーム内の次の行。文字列が残っていない場合は null</returns>
        public string ReadLine()
        {
            // Returns null at end of file; calling this after Close throws, because m_reader is
            // then null.
            return m_reader.ReadLine();
        }

        /// <summary>
        /// ファイルの先頭(BOM 除く)にポインタを移動します。
        /// </summary>
        public void SeekToOrigin()
        {
            // The byte offset skips the marker; DiscardBufferedData is needed because otherwise
            // the reader would keep returning characters it buffered from the old position.
            m_reader.BaseStream.Seek(m_bomByteCount, SeekOrigin.Begin);
            m_reader.DiscardBufferedData();
        }

        #region IDisposable メンバ

        /**
         * <summary>管理しているリソースをすべて解放します。(派生クラスで処理を記述します。)</summary>
         * <remarks>Dispose() から呼ばれます。</remarks>
         */
        protected virtual void Dispose(bool disposing)
        {
            // 派生クラスで Dispose() を実装してください。
            // disposing を判別に使用し、管理しているそれぞれのリソースを開放します。

            if (disposing)
            {
                // Disposing routes to Close, so the StreamReader and its file handle are released.
                Close();
            }
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable メンバ
    }
}
