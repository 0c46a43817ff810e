/*
 * Removes the background from an image through one native call, as a VsFilterBase override. The
 * base class turns the images and ROI into pointers and then calls DoFilter, which only accepts a
 * FilterSplineParameter. Native failures come back through an error record instead of a return
 * value.
 */
using System;
using System.Runtime.InteropServices;

using MiraTo.Win32;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	///背景差分処理をおこなうフィルタです。
	/// </summary>
	/// <seealso cref="MiraTo.Imaging.Filter.FilterSplineParameter"/>

	public class BackgroundRemoveFilter : VsFilterBase
	{
		#region DllImport

		/// <summary>
		/// The error record goes by reference, and the native routine reports its status through
		/// it.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe void VsiFilterBackgroundRemove(
			IntPtr pSrcImage,
			IntPtr pDstImage,
			VsRect* pRoi,
			ref FilterSplineParameter.VsiFilterSplineParameter parameter,
			bool parallelProc,
			ref VsError pError
		);

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BackgroundRemoveFilter()
		{
		}

		#region VsFilterBaseのOverRaid

		unsafe protected override void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
		{
			// A null parameter or one of any other type is rejected before any native work starts.
			if (parameter == null ||
				!(parameter is FilterSplineParameter))
				throw new ArgumentException();

			// Starts zeroed, so a routine that returns without touching it counts as success.
			VsError error = new VsError();
			FilterSplineParameter paraConcrete = (FilterSplineParameter)parameter;
			// The spline struct is passed by ref straight from the parameter object's field.
			VsiFilterBackgroundRemove(pSrc, pDest, pRect, ref paraConcrete.parameter, parallelProc, ref error);
			// A non-zero code in the error record means the native removal failed.
			if (error.Code != 0)
				throw new VsiException(VsiException.Errors.VsError);
		}

		#endregion
	}
}
