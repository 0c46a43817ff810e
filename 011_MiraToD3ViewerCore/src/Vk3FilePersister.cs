/*
 * Holds the header signature and the offset of the measurement-condition table that the VK3 reader
 * uses; subclasses change both values. Load fixes a texture image type order and passes it to the
 * three-argument overload. Every Save overload throws NotSupportedException, and no texture is
 * needed.
 */
using System;
using MiraTo.D3Viewer.Core.Unmanaged.Win32;
using MiraTo.DataSource.StageModel;

namespace MiraTo.D3Viewer.Core
{
    partial class Vk3FilePersister : IFilePersister
    {
        /// <summary>
        /// Protected so subclasses can set a different signature in their constructor.
        /// </summary>
        protected uint m_headerSign;
        /// <summary>
        /// Offset of the measurement-condition table, 80 here.
        /// </summary>
        protected uint m_measCondTableOffset;

		public Vk3FilePersister()
        {
			m_headerSign = 0x5f334b56; // "VK3_"
			m_measCondTableOffset = 80;
		}

		public virtual bool IsNeedsTexture
        {
            get
            {
                return false;
            }
        }

        public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
        {
			// The order passed on is RGBComposite, Color, then Laser3D.
			VkImageDataType[] imageDataTypes = new VkImageDataType[3] {
				VkImageDataType.RGBComposite,
				VkImageDataType.Color,
				VkImageDataType.Laser3D
			};
			return Load(strFileName, parameter, imageDataTypes);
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
