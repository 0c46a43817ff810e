/*
 * Loads a VK7 file by passing it to Vk6FilePersister with the texture order Color, RGBComposite,
 * Laser3D. It then deletes six extracted file names from the input's folder, whether or not
 * loading succeeded. Saving throws NotSupportedException, and no texture is needed.
 */
using System;
using System.IO;
using MiraTo.DataSource.StageModel;
using MiraTo.DataSource.ModelData;

namespace MiraTo.D3Viewer.Core
{
	class Vk7FilePersister : IFilePersister
	{
		public Vk7FilePersister()
		{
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
			string extractDir = Path.GetDirectoryName(strFileName);
			// Includes MeasureCondition, InterferometryResultData and SpectralThicknessData, which
			// the VK6 cleanup list does not cover.
			string[] delFile = new string[]{
				"Vk4File",
				"Vk4MeasureCondition",
				"Vk6ImageData",
				"MeasureCondition",
				"InterferometryResultData",
				"SpectralThicknessData"
			};
			D3ViewerData data;
			Vk6FilePersister vk6Persister = new Vk6FilePersister();
			try
			{
				// Color comes first here, unlike the VK3 default order.
				VkImageDataType[] imageDataTypes = new VkImageDataType[3]{
					VkImageDataType.Color,
					VkImageDataType.RGBComposite,
					VkImageDataType.Laser3D
				};
				// Null is returned when the VK6 unzip step reports failure.
				data = vk6Persister.Load(strFileName, parameter, imageDataTypes);
			}
			finally
			{
				//解凍したファイル削除
				for (int i = 0; i < delFile.Length; ++i)
				{
					string tmpfile = Path.Combine(extractDir, delFile[i]);
					if (File.Exists(tmpfile)) File.Delete(tmpfile);
				}
			}
			return data;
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
