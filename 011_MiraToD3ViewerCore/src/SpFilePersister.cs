/*
 * For the SP persister, the texture-need query and every Save overload throw
 * NotSupportedException, so saving this format through these members is not possible.
 */
using System;
using MiraTo.D3Viewer.Core.Logging;
using MiraTo.D3Viewer.Core.Unmanaged.Win32;

namespace MiraTo.D3Viewer.Core
{
    partial class SpFilePersister : IFilePersister
    {
        public SpFilePersister()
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
