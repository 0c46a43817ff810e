/*
 * X-direction dilate filter that pins an XDilateFilterParameter struct and calls the native
 * routine. It throws a VsiException with the Parameter error when that routine reports failure.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// X方向のDilateフィルタ。
	/// </summary>
    public class XDilateFilter : VsFilterBase
    {
        /// <summary>
        /// This native routine takes no parallel flag, so parallelProc has no effect on this
        /// filter.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private bool VsiFilterXDilate(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            XDilateFilterParameter.VsiFilterXDilateParameter* pParameter,
            ref int rTime);


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XDilateFilter()
        {
        }

        /// <summary>
        /// X方向のDilateフィルタ処理
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            if(parameter == null || !(parameter is XDilateFilterParameter))
                throw new ArgumentException();

            XDilateFilterParameter filterParam = (XDilateFilterParameter)parameter;            
            // Local counter passed by reference. Whatever native code writes to it is not read
            // afterwards.
            int rTime = 0;
            // Pinning gives native code a stable address for the struct field during the call.
            fixed(XDilateFilterParameter.VsiFilterXDilateParameter* pParam = &filterParam.parameter)
            {
                if(!VsiFilterXDilate(pSrc, pDest, pRect, pParam, ref rTime))
                {
                    throw new VsiException(VsiException.Errors.Parameter);
                }
            }
        }
	}
}
