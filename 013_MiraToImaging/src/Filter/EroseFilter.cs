/*
 * Runs a morphological erosion as a MorphFilterBase2 subclass. The base class prepares the
 * pointers, ROI and parameter, and this override only pins the parameter struct and calls the
 * native erosion routine.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// エロージョンフィルタです。
	/// </summary>
	public class EroseFilter : MorphFilterBase2
	{
		#region DllImport

		/// <summary>
		/// エロージョンフィルタです。縮退の処理が行われます。
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static unsafe extern void VsiFilterErose(
			IntPtr pSrcImage, IntPtr pDstImage, VsRect* pRoi,
			MorphFilterParameter2.VsiFilterMorphParameter2* pParameter,
			ref int rTime, bool parallelProc);

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EroseFilter()
		{
		}

		#region MorphFilterBase2 のメンバ

		/// <summary>
		/// numberOfTimes goes by ref, so a value the native code writes there reaches the caller.
		/// </summary>
		unsafe protected override void DoFilterMorph(IntPtr pSrc, IntPtr pDest, VsRect* pRect, MorphFilterParameter2 parameter, ref int numberOfTimes, bool parallelProc)
		{
			// The parameter object's struct field is pinned for the duration of the native call,
			// so its pointer stays valid.
			fixed (MorphFilterParameter2.VsiFilterMorphParameter2* pParam = &parameter.parameter)
			{
				VsiFilterErose(pSrc, pDest, pRect, pParam, ref numberOfTimes, parallelProc);
			}
		}

		#endregion
	}
}
