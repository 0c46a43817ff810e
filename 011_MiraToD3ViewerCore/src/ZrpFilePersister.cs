/*
 * Loads ZRP data in two steps: it reads the file into a ZrpFileData using the file-data part of
 * the load parameter, then builds viewer data with the creation part. The file data is disposed in
 * finally. The texture query and every Save overload throw NotSupportedException.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
    partial class ZrpFilePersister : IFilePersister, ID3FileDataPersister
    {
        public ZrpFilePersister()
        {
        }

        #region IFilePersister メンバー

        public virtual bool IsNeedsTexture
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
        {
			ZrpFileData fileData  = null;
            D3ViewerData ret;
            try
            {
                // parameter must be a ZrpFileLoadParameter; any other type makes the cast throw
                // InvalidCastException.
                ZrpFileDataLoadParameter p1 = ((ZrpFileLoadParameter)parameter).FileDataLoadParameter;


                // The result is taken through an as cast, so any other object type gives null.
                fileData = LoadD3FileData(strFileName, p1) as ZrpFileData;
                ZrpD3ViewerDataCreateParameter p = ((ZrpFileLoadParameter)parameter).D3ViewerDataCreateParameter;
                // Viewer data is built before the file data is disposed in finally.
                ret = fileData.CreateD3ViewerData(p);
            }
            finally
            {
                // Disposed whether or not CreateD3ViewerData succeeds.
                if (fileData != null)
                {
                    fileData.Dispose();
                }
            }
            return ret;
        }

        public virtual void Save(string strFileName, D3ViewerData data, System.Drawing.Rectangle rect)
        {
            throw new NotSupportedException();
        }

        public virtual void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker)
        {
            throw new NotSupportedException();
        }

        public virtual void Save(string strFileName, D3ViewerData data)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
