/*
 * XYZ plane background flattening takes two steps: a memory check sized by the image dimensions
 * and the optional data, then the flatten call.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
	internal interface IFlattenBackgroundXyzCore
	{
		IMemorySizeChecker GetMemorySize(int imageWidth, int imageHeight, bool hasAttatchImages, bool hasMaskData);

		/// <summary>
		/// Returns the new calibration through the out parameter newGClb, which must be assigned
		/// before the call returns.
		/// </summary>
		void XyzPlaneFlattenBackground(
			Dib srcHeightImage,
			Dib destHeightImage,
			MaskData destMaskData,
			Dib[] srcAttatchImages,
			Dib[] destAttatchImages,
			Calibration clb, Calibration gClb,
			double c1, double i1, double c2, double i2,
			out Calibration newGClb);
	}
}
