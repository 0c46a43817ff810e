/*
 * Skeleton filter whose native routine reports success as a bool. A false result becomes a
 * VsiException with the Parameter error.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// スケルトンフィルタ。
	/// </summary>    
    public class SkeletonFilter : VsFilterBase
    {
        /// <summary>
        /// A bool return from DllImport is marshaled by default as a 4-byte native BOOL.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private bool VsiFilterSkeleton(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref SkeletonFilterParameter.VsiFilterSkeletonParameter pParameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SkeletonFilter()
        {
        }

        /// <summary>
        /// スケルトンフィルタ
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // Null or a wrong type throws ArgumentException before native code runs. The
            // parameter's Validate is not called here.
            if (parameter == null || !(parameter is SkeletonFilterParameter))
                throw new ArgumentException();

            SkeletonFilterParameter fparam = (SkeletonFilterParameter)parameter;
            // Any rejection from the native side surfaces only as this exception, and whatever may
            // already be in the destination is left as it is.
            if(!VsiFilterSkeleton(pSrc, pDest, pRect, ref fparam.parameter, parallelProc))
            {
                 throw new VsiException(VsiException.Errors.Parameter);
            }
        }
	}    
}
