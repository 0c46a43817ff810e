/*
 * Loads a file through LoadD3FileData and turns the result into viewer data. The image size limits
 * are taken from the load parameter. The texture query and every Save overload throw
 * NotSupportedException.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
    partial class LextFilePersister : IFilePersister, ID3FileDataPersister
    {
        public LextFilePersister()
        {
        }

        #region IFilePersister メンバー

        public virtual bool IsNeedsTexture
        {
            get
            {
                // Throws on read, so callers must not query it for this format.
                throw new NotSupportedException();
            }
        }

        public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
        {
            // Loads with a null load parameter; the result is taken through an as cast to
            // ID3FileData.
            ID3FileData fileData = LoadD3FileData(strFileName, null) as ID3FileData;

            D3ViewerDataCreateParameter p = new D3ViewerDataCreateParameter();
            // parameter must not be null. Its 2D image size and 3D texture size become the
            // MaxImageSize limits of the create parameter.
            System.Drawing.Size d2Size = parameter.D2ImageSize;
            p.D2ImageCreateParam.MaxImageSize = d2Size;
            p.D3TextureImageCreateParam.MaxImageSize = parameter.D3TextureImageSize;

            return fileData.CreateD3ViewerData(p);
        }

        public virtual void Save(string strFileName, D3ViewerData data, System.Drawing.Rectangle rect)
        {
            // All three Save overloads throw, so this persister only produces data.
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
