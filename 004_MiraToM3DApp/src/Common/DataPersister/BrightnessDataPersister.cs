/*
 * Saves a brightness image out of memory and rebuilds it later, so the pixels need not stay
 * resident in between. Export picks a path by the concrete data type. A BrightnessDib goes to a
 * DibBitsPersister. A BinFormatBrightnessData has its raw unmanaged buffer streamed into a
 * temporary file, and the sizes needed to reallocate that buffer are kept in fields. Import
 * reverses whichever path was taken, and Clear releases the previous export on each Export and on
 * Dispose, so at most one export is held at a time.
 */
using System;
using System.IO;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.DataPersister
{
	internal class BrightnessDataPersister : IDisposable
	{
		public void Dispose()
		{
			Clear();
		}

		/// <summary>
		/// True once the DIB persister reports an export, or once a temporary file path has been
		/// recorded.
		/// </summary>
		public bool IsExported
		{
			get 
			{
				if (dibPersister != null)
					return dibPersister.IsExported;
				else
					return !string.IsNullOrEmpty(binExportFile);
			}
		}

		public string ExportFilePath
		{
			get
			{
				if (dibPersister != null)
					return dibPersister.ExportFilePath;

				return binExportFile;
			}
		}

		public unsafe void Export(IBrightnessData data)
		{
			// Drops any earlier export first, so the two storage paths are never both active.
			Clear();

			// Only BrightnessDib and BinFormatBrightnessData are accepted; any other
			// implementation ends in ArgumentException after the previous export has already been
			// cleared.
			if (data is BrightnessDib)
			{
				BrightnessDib brightnessDibData = (BrightnessDib)data;
				dibPersister = new DibBitsPersister();
				dibPersister.Export(brightnessDibData.Data);
			}
			else if (data is BinFormatBrightnessData)
			{
				// The sizes are kept because Import needs them to allocate a buffer of the same
				// shape before reading back.
				binExportFile = System.IO.Path.GetTempFileName();

				BinFormatBrightnessData binData = (BinFormatBrightnessData)data;
                binUseInvalidPixel = binData.UseInvalidPixel;
				binDataSize = binData.DataSize;
				binImageSize = binData.ImageSize;

                using (FileStream stream = new FileStream(binExportFile, FileMode.Create))
                {
                    int byteCount = binData.ByteCount;
                    byte *pData = (byte*)binData.Data.ToPointer();
                    byte[] bytes = new byte[4096];
                    int transferedByteCount = 0;

                    // Copies the unmanaged buffer in 4096-byte chunks through a managed array,
                    // then writes the remainder. For a ByteCount of 10000 that is two full chunks
                    // (8192 bytes) and a final 1808.
                    while (transferedByteCount + bytes.Length <= byteCount)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(new IntPtr(pData + transferedByteCount), bytes, 0, bytes.Length);
                        stream.Write(bytes, 0, bytes.Length);
                        transferedByteCount += bytes.Length;
                    }

                    if (transferedByteCount < byteCount)
                    {
                        int leftByteCount = byteCount - transferedByteCount;
                        System.Runtime.InteropServices.Marshal.Copy(new IntPtr(pData + transferedByteCount), bytes, 0, leftByteCount);
                        stream.Write(bytes, 0, leftByteCount);
                    }
                }
			}
			else
				throw new ArgumentException();
		}

		public unsafe IBrightnessData Import()
		{
			// Import leaves the export in place, so it can be called more than once; with nothing
			// exported it throws InvalidOperationException.
			if (dibPersister != null)
				return new BrightnessDib(dibPersister.Import());
			else if (!string.IsNullOrEmpty(binExportFile))
			{
				BinFormatBrightnessData binData = null;

				try
				{
					// Allocates a new buffer from the saved sizes and refills it from the
					// temporary file with the same 4096-byte chunking that Export used.
					binData = new BinFormatBrightnessData(binDataSize, binImageSize);
					int byteCount = binData.ByteCount;

					byte* pData = (byte*)binData.Data.ToPointer();
					byte[] bytes = new byte[4096];

					int transferedByteCount = 0;
					using (FileStream stream = new FileStream(binExportFile, FileMode.Open))
					{
						while (transferedByteCount + bytes.Length <= byteCount)
						{
							stream.Read(bytes, 0, bytes.Length);
							System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(pData + transferedByteCount), bytes.Length);

							transferedByteCount += bytes.Length;
						}

						if (transferedByteCount < byteCount)
						{
							int leftByteCount = byteCount - transferedByteCount;
							stream.Read(bytes, 0, bytes.Length);
							System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(pData + transferedByteCount), leftByteCount);
						}
					}

                    // 外れ値更新
                    binData.UpdateData();

					return binData;
				}
				catch
				{
					// On any failure the partly filled buffer is disposed before the exception is
					// rethrown, so the caller never receives partial data.
					if (binData != null)
					{
						binData.Dispose();
						binData = null;
					}

					throw;
				}
			}
			else
				throw new InvalidOperationException();
		}

        /// <summary>
        /// Releases the DIB persister or deletes the temporary file, whichever path was used.
        /// </summary>
        private void Clear()
        {
            if (dibPersister != null)
            {
                dibPersister.Dispose();
                dibPersister = null;
            }
            else if (!string.IsNullOrEmpty(binExportFile) && File.Exists(binExportFile))
            {
                System.IO.File.Delete(binExportFile);
            }
        }

        DibBitsPersister dibPersister;

        string binExportFile;
        System.Drawing.Size binDataSize;
        System.Drawing.Size binImageSize;
        private bool binUseInvalidPixel;
    }
}
