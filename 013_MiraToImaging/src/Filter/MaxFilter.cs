/*
 * Max filter that passes the source, destination, optional rectangle and a FilterParameters struct
 * straight to the native routine through the VsFilterBase DoFilter hook.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Max フィルタ。
	/// </summary>
	public class MaxFilter : VsFilterBase
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterMax(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect*pRoi,
            ref FilterParameters.VsiFilterParameter parameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MaxFilter()
        {
        }

        /// <summary>
        /// 最大フィルタ処理
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // Null, or any type other than FilterParameters, ends in ArgumentException. Validate
            // is not called here.
            if (parameter == null || !(parameter is FilterParameters))
                throw new ArgumentException();

            FilterParameters fparam = (FilterParameters)parameter;
            // The embedded struct field goes by reference directly, without first being copied
            // into a local.
            VsiFilterMax(pSrc, pDest, pRect, ref fparam.parameter, parallelProc);            
        }	
	}
}
