using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 自動二値化の、処理フィルタです。
	/// </summary>
	public class AutoThresholdFilter : IVsFilter
	{
		/// <summary>
		/// 指定したROIから敷居値を求めます。
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe bool VsiGetThreshold(
			IntPtr pSrcImage,
			VsRect *pRoi,
			IntPtr pMaskImage,
			ref AutoThresholdParameters.VsiFilterAutoThresholdParameter pParameter,
			ref VsRange pThreshold
		);

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AutoThresholdFilter()
		{
		}

		/// <summary>
		/// 指定したROIに対して処理フィルタをかけます。
		/// 内部的に GetThreshold() を呼び出し、そこから求めた最適敷居値で ThresholdFilter を呼び出します。
		/// 結果画像の二値化のパラメータは白255黒0です。
		/// </summary>
		/// <param name="src">入力画像</param>
		/// <param name="dest">出力画像</param>
		/// <param name="roi">処理対象範囲</param>
		/// <param name="parameter">敷居値決定用のパラメータ</param>
		public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
		{
			// Parallel processing is on by default; use the five-argument overload to turn it off.
			Do(src, dest, roi, parameter, true);
		}

		/// <summary>
		/// 指定したROIに対して処理フィルタをかけます。(詳細)
		/// 内部的に GetThreshold() を呼び出し、そこから求めた最適敷居値で ThresholdFilter を呼び出します。
		/// 結果画像の二値化のパラメータは白255黒0です。
		/// </summary>
		/// <param name="src">入力画像</param>
		/// <param name="dest">出力画像</param>
		/// <param name="roi">処理対象範囲</param>
		/// <param name="parameter">敷居値決定用のパラメータ</param>
		/// <param name="parallelProc">内部での並列処理の有無を指定します。</param>
		public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
		{
			// Only AutoThresholdParameters is accepted. A null or any other parameter type throws
			// ArgumentException before any image data is touched.
			if (parameter == null ||
			   !(parameter is AutoThresholdParameters))	// 想定外のパラメータ指定
				throw new ArgumentException();

			// 最適敷居値をsrcの輝度から計算します。(0～255)
			AutoThresholdParameters p = (AutoThresholdParameters)parameter;
			// The threshold is taken from the same ROI that is binarized afterwards, so the two
			// steps always cover the same area.
			VsRange threshold = GetThreshold(src, roi, p);

			// ThresholdFilterを呼び出します。ただし白255黒0とする。
			ThresholdFilterParameters r = new ThresholdFilterParameters();
			// Only Threshold is copied over. Every other binarization setting keeps the
			// ThresholdFilterParameters default, which gives white 255 and black 0.
			r.Threshold = threshold;

			ThresholdFilter filter = new ThresholdFilter();
			// The original roi (possibly null) goes to ThresholdFilter, not the whole-image
			// rectangle that GetThreshold builds internally.
			filter.Do(src, dest, roi, r, parallelProc);
		}

		/// <summary>
		/// 指定したROI内から最適な敷居値(VsRange構造体)を求める。(詳細)
		/// </summary>
		/// <param name="src">入力画像</param>
		/// <param name="roi">処理対象範囲</param>
		/// <param name="parameter">敷居値決定用のパラメータ</param>
		/// <returns>求めた最適敷居値(VsRange)</returns>
		unsafe public VsRange GetThreshold(IVsiImage src, IRoi roi, AutoThresholdParameters parameter)
		{
			IntPtr pSrc = ImageDataUtil.GetVsiImageData(src);
			// pRect stays null when roi is null, and the native call then sees no rectangle. A
			// mask is still always supplied below.
			VsRect *pRect = null;
			VsRect rect = new VsRect();
			if (roi != null)
			{
				rect = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
				pRect = &rect;
			}

			// Roiがnullだったら、画像全体の矩形roiでMask作成
			if (roi == null)
			{
				// Corners are inclusive pixel coordinates. For a 640x480 image this is
				// (0,0)-(639,479).
				MiraTo.D2Figure.D2Rectangle whole = new MiraTo.D2Figure.D2Rectangle(0, 0, src.Width - 1, src.Height - 1);
				RectangleRoi rectRoi = new RectangleRoi();
				rectRoi.SetRectangle(whole);
				roi = rectRoi;
			}
			// The mask is always non-null here, because a missing roi has been replaced by the
			// whole-image rectangle above.
			IntPtr pMask = ImageDataUtil.GetVsiImageData(roi.GetMask(src.Width, src.Height));

			VsRange threshold = new VsRange();
			// A false return from the native call becomes a VsiException. The threshold value is
			// used only on success.
			if (!VsiGetThreshold(pSrc, pRect, pMask, ref parameter.parameter, ref threshold))
				throw new VsiException(VsiException.Errors.VsError);

			return threshold;
		}

	}
}
