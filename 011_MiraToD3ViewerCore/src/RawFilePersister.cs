/*
 * For the RAW persister, the texture-need query and every Save overload throw
 * NotSupportedException. A helper derives the companion pos file name from an image file name.
 */
using System;
using MiraTo.DataSource.ModelData;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
    partial class RawFilePersister : IFilePersister
    {
        public RawFilePersister()
        {
        }

        public virtual bool IsNeedsTexture
        {
            get
            {
                // Reading this throws, so callers must not query it for this format.
                throw new NotSupportedException();
            }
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

        private string GetPosFileName(string imageFileName)
        {
            // Replaces the last three characters with "pos", e.g. "sample.raw" becomes
            // "sample.pos". A name shorter than three characters makes Substring throw.
            return string.Format("{0}{1}", imageFileName.Substring(0, imageFileName.Length - 3), "pos");
        }
    }
}
