/*
 * Runs a native surface roughness measurement on one image. Measure turns the image into a native
 * data pointer and, when a ROI is given, limits the work to the ROI's outer rectangle. It copies
 * the parameter's packed struct and lets VsiMeasureSurfaceRoughness fill a zeroed result struct,
 * which is then wrapped in a SurfaceRoughnessResult. The parameter's unmanaged G table is only
 * borrowed during the call, so that parameter must not be disposed before Measure returns.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo;
namespace MiraTo.Imaging
{
	/// <summary>
	/// 表面粗さを測定するクラスです。　
	/// </summary>
	public class SurfaceRoughness
	{
		/// <summary>
		/// 表面粗さを測定する関数です。
		/// </summary>
		/// <param name="imageData">測定対象の画像データ</param>
		/// <param name="roi">測定範囲</param>
		/// <param name="parameter">測定に必要なパラメータ</param>
		/// <returns>測定結果</returns>
		public unsafe SurfaceRoughnessResult Measure(IVsiImage imageData, IRoi roi, SurfaceRoughnessParameter parameter)
		{
			IntPtr dataPtr = ImageDataUtil.GetVsiImageData(imageData);
			// Images with no native data pointer cannot be measured and raise
			// NotSupportedException before any native call is made.
			if (dataPtr == IntPtr.Zero)
				throw new NotSupportedException();

			// With a null roi this pointer stays null and the native call gets no rectangle;
			// otherwise it points at a stack copy of the ROI's outer rectangle, computed from the
			// image width and height.
			VsRect* rectPtr = null;
			VsRect rect;
			if (roi != null)
			{
				rect = roi.GetOuterRectangle(imageData.Width, imageData.Height).VsRect;
				// Taking the address of a local needs no fixed block, because locals live on the
				// stack and cannot be moved by the garbage collector.
				rectPtr = &rect;
			}

			// This copies the struct, but the GCalibrationTable pointer inside it still refers to
			// the parameter's unmanaged buffer. A null parameter throws NullReferenceException
			// here.
			SurfaceRoughnessParameter.VsiMeasureSurfaceRoughnessParameter param = (parameter).parameter;

			SurfaceRoughnessParameter.VsiMeasureSurfaceRoughnessParameter* paramPtr = &param;


			SurfaceRoughnessResult.VsiMeasureSurfaceRoughnessResult result = new SurfaceRoughnessResult.VsiMeasureSurfaceRoughnessResult();
			SurfaceRoughnessResult.VsiMeasureSurfaceRoughnessResult* resultPtr = &result;
			// Measure is the only caller here and always passes a null progress pointer.
			VsiMeasureSurfaceRoughness(dataPtr, rectPtr, paramPtr, resultPtr, null);
			return new SurfaceRoughnessResult(result);
		}

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe void VsiMeasureSurfaceRoughness(IntPtr pImageData, VsRect* pRect, SurfaceRoughnessParameter.VsiMeasureSurfaceRoughnessParameter* pParameter, SurfaceRoughnessResult.VsiMeasureSurfaceRoughnessResult* pResult, VsiProgress* pProgress);


	}
}
