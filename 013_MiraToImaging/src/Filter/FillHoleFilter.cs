/*
 * Fills holes in an image through one native call, as a VsFilterBase override. The base class
 * supplies the pointers and ROI, and DoFilter checks the parameter and turns a false native result
 * into an exception.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Fill Hole
	/// </summary>
	/// <seealso cref="MiraTo.Imaging.Filter.FilterFillHoleParameter"/>
	public class FillHoleFilter : VsFilterBase
	{
		#region DllImport

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static unsafe extern bool VsiFilterFillHole(
			IntPtr pSrcImage,
			IntPtr pDstImage,
			VsRect* pRoi,
			ref FilterFillHoleParameter.VsiFilterFillHoleParameter pParameter
		);

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FillHoleFilter()
		{
		}

		#region VsFilterBaseのOverRaid

		/// <summary>
		/// parallelProc arrives from the base class, but the native routine here takes no such
		/// flag.
		/// </summary>
		unsafe protected override void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
		{
			// A missing parameter gives ArgumentNullException, while a parameter of the wrong type
			// gives ArgumentException.
			if (parameter == null)
				throw new ArgumentNullException();

			if (!(parameter is FilterFillHoleParameter))
				throw new ArgumentException();

			FilterFillHoleParameter paraConcrete = (FilterFillHoleParameter)parameter;
			// A false return from native code becomes a DllFunctionException.
			if (!VsiFilterFillHole(pSrc, pDest, pRect, ref paraConcrete.parameter))
				throw new VsiException(VsiException.Errors.DllFunctionException);
		}
		#endregion
	}
}
