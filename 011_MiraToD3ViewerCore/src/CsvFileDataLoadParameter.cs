using System;

namespace MiraTo.D3Viewer.Core
{
    public class CsvFileDataLoadParameter : ID3FileDataLoadParameter
    {
        private Int32 m_basePixelSize;

        public CsvFileDataLoadParameter()
        {
            // Defaults to 4000 nm per pixel. The setter does no range check, so zero or negative
            // values are stored as given.
            m_basePixelSize = 4000;
        }

        /// <summary>
        ///  CSV ファイルの 1 pixel に対応する標準の Pixel サイズ ([nm/Pixel]) を指定します(4000 nm/pixel initially)。
        /// </summary>
        public Int32 BasePixelSize
        {
            get { return m_basePixelSize; }
            set { m_basePixelSize = value; }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
