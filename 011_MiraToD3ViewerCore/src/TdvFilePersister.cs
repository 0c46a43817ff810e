/*
 * Reads and writes TDV files through the base class's LoadData and SaveData, using BinaryReader
 * and BinaryWriter with Shift-JIS encoding. Load and Save open the file exclusively, log any
 * exception through TraceLog and rethrow it, and close the reader or writer and the stream in
 * finally. Save picks format Version4 when the model has mask data and Version3 otherwise. The
 * whole-image Save overload passes the full image rectangle. Read and Write work on caller-owned
 * streams with an empty file name, and Write always uses Version3.
 */
using System;
using System.IO;
using System.Text;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
    class TdvFilePersister : BaseTdvFilePersister, ITDVReader, ITDVWriter
    {

        public TdvFilePersister()
        {
        }

        public override bool IsNeedsTexture
        {
            get
            {
                // Defers to the base class's answer.
                return base.IsNeedsTexture;
            }
        }

        public override D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
        {
            BinaryReader br = null;
            FileStream stream = null;
            D3ViewerData ret = null;
            try
            {
                // FileShare.None blocks other opens of the file until the finally block closes it.
                stream = File.Open(strFileName, FileMode.Open, FileAccess.Read, FileShare.None);
                br = new BinaryReader(stream, Encoding.GetEncoding("Shift-jis"));
                System.Drawing.Size d2Size = parameter.D2ImageSize;
                ret = LoadData(br, strFileName, d2Size, parameter.D3TextureImageSize);
            }
            catch (Exception e)
            {
                TraceLog.WriteExceptionInfo(e);
                // Logs the exception before rethrowing it to the caller.
                throw e;
            }
            finally
            {
                // The reader is closed before the stream, and each is checked for null in case
                // File.Open or the reader constructor threw.
                if (br != null)
                {
                    br.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return ret;
        }
        
        public override void Save(string strFileName, D3ViewerData data, System.Drawing.Rectangle rect)
        {
            BinaryWriter bw = null;
            FileStream stream = null;
            try
            {
                // FileMode.Create truncates an existing file.
                stream = File.Open(strFileName, FileMode.Create, FileAccess.Write, FileShare.None);
                bw = new BinaryWriter(stream, Encoding.GetEncoding("Shift-jis"));
                // Mask data selects Version4; without it, Version3 is written.
                if (data.ModelData.MaskData != null)
                {
                    SaveData(bw, strFileName, data, rect, TdvFileVersion.Version4);
                }
                else
                {
                    SaveData(bw, strFileName, data, rect, TdvFileVersion.Version3);
                }
            }
            catch (Exception e)
            {
                TraceLog.WriteExceptionInfo(e);
                throw e;
            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        public override void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker)
        {
            throw new NotSupportedException();
        }

        public override void Save(string strFileName, D3ViewerData data)
        {
            // Uses the full image, e.g. a 640x480 image gives the rectangle (0, 0, 640, 480).
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, data.ModelData.ImageWidth , data.ModelData.ImageHeight);
            Save(strFileName, data, rect);
        }

        #region ITDVReader, ITDVWriter メンバー

        public virtual D3ViewerData Read(BinaryReader br, System.Drawing.Size d2ImageSize, int d3TextureSize)
        {

            // The caller owns the reader and closes it; an empty file name is passed because there
            // is no file path here.
            return LoadData(br, "" , d2ImageSize, d3TextureSize);
        }

        public virtual void Write(BinaryWriter bw, D3ViewerData data)
        {
            // Always Version3 and the stored data's default extent, whether or not mask data is
            // present.
            SaveData(bw, "", data, TdvFileVersion.Version3);
        }

        #endregion
    }
}
