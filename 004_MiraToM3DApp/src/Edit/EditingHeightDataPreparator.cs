/*
 * Makes room for an edit's backup of height, texture, brightness and mask data, moving that backup
 * into temporary files through persisters when memory is short. Begin handles a document without a
 * backup: it probes memory and allocates the backup. BeginHasBackupData handles one that has a
 * backup: it may write that backup to files and clear it from the document, then read it back if
 * memory is still too short. Cancel reads the files back into the document's backup. Dispose
 * releases the persisters, so the files stay usable until then.
 */
using System;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Special;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit
{
	internal class EditingHeightDataPreparator : System.IDisposable
	{
		IHeightDataDocument document;
		HeightDataPersister tmpHeight;
		DibBitsPersister tmpTexture;
		BrightnessDataPersister tmpBrightness;
		MaskDataPersister tmpMaskData;
		/// <summary>
		/// Clone of the backup calibration taken before the backup is cleared, or null when there
		/// was none.
		/// </summary>
		D3Measurement.Calibration tmpGCalib;
		string tmpHeightFile, tmpTextureFile, tmpBrightnessFile, tmpMaskDataFile;

		public EditingHeightDataPreparator(IHeightDataDocument _document)
		{
			this.document = _document;
		}

		public void Dispose()
		{
			this.ClearTempData();
		}

		private String TmpHeightFile
		{
			get
			{
				return this.tmpHeightFile;
			}
		}

		private String TmpTextureFile
		{
			get
			{
				return this.tmpTextureFile;
			}
		}

		private String TmpBrightnessFile
		{
			get
			{
				return this.tmpBrightnessFile;
			}
		}

		private String TmpMaskDataFile
		{
			get
			{
				return this.tmpMaskDataFile;
			}
		}

		/// <summary>
		/// Unavailable: not enough memory. AvailableMemory: the backup is in memory and memory
		/// suffices. UnavailableBackupMemory: memory for the edit is there, but the backup is not
		/// held in memory.
		/// </summary>
		public enum Results
		{
			Unavailable,
			AvailableMemory,
			UnavailableBackupMemory,
		}

		/// <summary>
		/// Requires that no backup exists. The memory probe is freed on every path. If the probe
		/// fails nothing is allocated; otherwise the result tells whether allocating the backup
		/// succeeded.
		/// </summary>
		public Results Begin(IMemorySizeChecker memorySize, bool needBackupTexture, bool needBackupBrightnessData, bool needBackupMaskData)
		{
			if (this.document.HasBackupHeightData)
				throw (new System.InvalidOperationException());

			try
			{
				if (!memorySize.AllocMemory())
					return (Results.Unavailable);

				if (document.AllockBackupHeightData(needBackupTexture, needBackupBrightnessData, needBackupMaskData))
					return (Results.AvailableMemory);

				return (Results.UnavailableBackupMemory);
			}
			finally
			{
				memorySize.FreeMemory();
			}
		}

		/// <summary>
		/// Requires an existing backup. It records which optional parts already existed, so that
		/// parts added here are dropped again if the grown backup leaves too little memory.
		/// </summary>
		public Results BeginHasBackupData(IMemorySizeChecker memorySize, bool needBackupTexture, bool needBackupBrightnessData, bool needBackupMaskData)
		{
			if (!document.HasBackupHeightData)
				throw new System.InvalidOperationException();

			bool hasBackupTexture = document.HasBackupTextureData;
			bool hasBackupBrightnessData = document.HasBackupBrightnessData;
			bool hasBackupMaskData = document.HasBackupMaskData;

			if (document.AllockBackupHeightData(needBackupTexture, needBackupBrightnessData, needBackupMaskData))
			{
				bool isAvailableMemory = memorySize.AllocMemory();
				memorySize.FreeMemory();

				if (isAvailableMemory)
					return (Results.AvailableMemory);

				if (!hasBackupTexture)
					document.ClearBackupTexture();
				if (!hasBackupBrightnessData)
					document.ClearBackupBrightnessData();
				if (!hasBackupMaskData)
					document.ClearBackupMaskData();
			}

			// The backup is now in files and cleared from memory. If memory suffices, the edit
			// goes on with only the file copy; otherwise the backup is read back in.
			this.TryDestroyBackupData();
			try
			{
				if (memorySize.AllocMemory())
					return (Results.UnavailableBackupMemory);
			}
			finally
			{
				memorySize.FreeMemory();
			}

			this.RestoreBackupData();
			return (Results.Unavailable);
		}

		/// <summary>
		/// Acts only when a file copy exists, which is after BeginHasBackupData has written the
		/// backup out.
		/// </summary>
		public void Cancel()
		{
			if (tmpHeight != null)
				this.RestoreBackupData();
		}

		/// <summary>
		/// Clears earlier temp data first, then writes the height data and each optional part that
		/// exists. An absent part leaves its persister and file path null.
		/// </summary>
		private void TryDestroyBackupData()
		{
			if (!document.HasBackupHeightData)
				throw new System.InvalidOperationException();

			this.ClearTempData();

			tmpHeight = new HeightDataPersister();
			tmpHeight.Export(document.GetBackupHeightData());
			this.tmpHeightFile = tmpHeight.ExportFilePath;

			using (var tmpDib = document.GetBackupTexture())
			{
				if (tmpDib != null)
				{
					tmpTexture = new DibBitsPersister();
					tmpTexture.Export(tmpDib);
					this.tmpTextureFile = tmpTexture.ExportFilePath;
				}
				else
					this.tmpTextureFile = null;
			}

			using (var tmpBrightnessDib = document.GetBackupBrightnessDib())
			{
				if (tmpBrightnessDib != null)
				{
					tmpBrightness = new BrightnessDataPersister();
					tmpBrightness.Export(tmpBrightnessDib);
					this.tmpBrightnessFile = tmpBrightness.ExportFilePath;
				}
				else
					this.tmpBrightnessFile = null;
			}

			using (var tmpMaskDataX = document.GetBackupMaskData())
			{
				if (tmpMaskDataX != null)
				{
					tmpMaskData = new MaskDataPersister();
					tmpMaskData.Export(tmpMaskDataX);
					this.tmpMaskDataFile = tmpMaskData.ExportFilePath;
				}
				else
					this.tmpMaskDataFile = null;
			}

			tmpGCalib = document.GetBackupGCalibration()?.Clone();
			document.ClearBackupHeightData();
		}

		/// <summary>
		/// Rebuilds the document's backup from the files. Parts that were never written are passed
		/// as null.
		/// </summary>
		private void RestoreBackupData()
		{
			if (this.tmpHeight == null)
				throw new System.InvalidOperationException();

			HeightData data = tmpHeight.Import();
			Dib tmpTextureImport = null;
			if (tmpTexture != null)
				tmpTextureImport = tmpTexture.Import();

			IBrightnessData tmpBrightnessImport = null;
			if (tmpBrightness != null)
				tmpBrightnessImport = tmpBrightness.Import();

			MaskData tmpMaskDataImport = null;
			if (tmpMaskData != null)
				tmpMaskDataImport = tmpMaskData.Import();

			document.SetBackupHeightData(data, tmpTextureImport, tmpBrightnessImport, tmpMaskDataImport, tmpGCalib);
		}

		private void ClearTempData()
		{
			if (this.tmpHeight != null)
			{
				this.tmpHeight.Dispose();
				this.tmpHeight = null;
			}

			if (this.tmpTexture != null)
			{
				this.tmpTexture.Dispose();
				this.tmpTexture = null;
			}

			if (this.tmpBrightness != null)
			{
				this.tmpBrightness.Dispose();
				this.tmpBrightness = null;
			}

			if (this.tmpMaskData != null)
			{
				this.tmpMaskData.Dispose();
				this.tmpMaskData = null;
			}

			this.tmpGCalib = null;
		}
	}
}
