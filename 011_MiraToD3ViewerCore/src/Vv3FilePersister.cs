/*
 * For the VV3 persister, the texture-need query and every Save overload throw
 * NotSupportedException, so saving this format through these members is not possible.
 */
using System;
using MiraTo.DataSource;
using MiraTo.DataSource.StageModel;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
    partial class Vv3FilePersister : IFilePersister
    {
        public Vv3FilePersister()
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
    }
}
