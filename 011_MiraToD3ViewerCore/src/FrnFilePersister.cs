/*
 * For the FRN persister, the texture-need query and every Save overload throw
 * NotSupportedException, so saving this format through these members is not possible.
 */
using System;
using MiraTo.D3Viewer.Core.Unmanaged.Win32;

namespace MiraTo.D3Viewer.Core
{
    partial class FrnFilePersister : IFilePersister
    {
        /// <summary>
        /// Static and nullable, so it is shared by every instance and starts as null.
        /// </summary>
        private static Nullable<bool> isDorveTraAvailable;

        public FrnFilePersister()
        {
        }

        public virtual bool IsNeedsTexture
        {
            // Reading this throws, so callers must not query it for this format.
            get
            {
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
