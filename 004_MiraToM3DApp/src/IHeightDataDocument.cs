/*
 * Keeps backup copies of a document's height data with optional texture, brightness and mask:
 * allocate them, query their presence and size, get or clear each part, or set them all at once.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp
{
	public interface IHeightDataDocument
	{
		bool HasBackupHeightData { get; }
		int BackupDataSize { get; }
		bool HasBackupTextureData { get; }
		bool HasBackupBrightnessData { get; }
		bool HasBackupMaskData { get; }

		bool AllockBackupHeightData(bool withTexture, bool withBrightnessData, bool withMaskData);

		void ClearBackupHeightData();
		void ClearBackupTexture();
		void ClearBackupBrightnessData();
		void ClearBackupMaskData();

		HeightData GetBackupHeightData();
		Dib GetBackupTexture();
		IBrightnessData GetBackupBrightnessDib();
		MaskData GetBackupMaskData();
		Calibration GetBackupGCalibration();

		/// <summary>
		/// Sets all parts, the G calibration included, in one call, while clearing goes part by
		/// part.
		/// </summary>
		void SetBackupHeightData(HeightData heightData, Dib texture, IBrightnessData brightnessDib,
			MaskData maskData, Calibration gCalib);
	}
}
