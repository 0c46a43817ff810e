/*
 * Loads viewer data from a file whose first 11 bytes must match a fixed signature, and refuses
 * every save. Load opens the file for exclusive reading and checks the signature. It then passes
 * the reader to the base LoadData along with the 2D and texture image sizes from the parameter.
 * Any exception is logged and rethrown, and the reader and stream are closed whether or not
 * loading succeeds.
 */
namespace MiraTo.D3Viewer.Core
{
    using MiraTo.D3Viewer.Core.Logging;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;

    internal class HrxFilePersister : BaseTdvFilePersister
    {
        public HrxFilePersister()
        {
        }

        public override D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
        {
            Stream input = null;
            BinaryReader reader = null;
            D3ViewerData data = null;
            try
            {
                try
                {
                    // FileShare.None makes the open fail while another handle has the file open.
                    input = File.Open(strFileName, FileMode.Open, FileAccess.Read, FileShare.None);
                    // Text in the file is decoded with the Shift-JIS encoding.
                    reader = new BinaryReader(input, Encoding.GetEncoding("Shift-jis"));
                    string text = ByteToString(reader.ReadBytes(11));
                    if (!text.Equals("WELLATEC001"))
                    {
                        // The exception carries the file name and the signature that was actually
                        // read.
                        throw new UnsupportedFileException(null, strFileName, text);
                    }
                    Size d2ImageSize = parameter.D2ImageSize;
                    data = this.LoadData(reader, strFileName, d2ImageSize, parameter.D3TextureImageSize);
                }
                catch (Exception exception)
                {
                    TraceLog.WriteExceptionInfo(exception);
                    throw;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (input != null)
                {
                    input.Close();
                }
            }
            return data;
        }

        /// <summary>
        /// All three Save overloads throw NotSupportedException, so this format can only be read.
        /// </summary>
        public override void Save(string strFileName, D3ViewerData data, Rectangle rect)
        {
            throw new NotSupportedException();
        }

        public override void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker)
        {
            throw new NotSupportedException();
        }

        public override void Save(string strFileName, D3ViewerData data)
        {
            throw new NotSupportedException();
        }
    }
}
