/*
 * Sobel edge filter that always runs the native routine in the Add edge mode, whatever parameter
 * the caller passes.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Sobel フィルタ。
	/// </summary>    
    public class SobelFilter : VsFilterBase
    {
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterSobel(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref VsiFilterEdgeParameter parameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SobelFilter()
        {
        }

        /// <summary>
        /// Sobelフィルタ
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>                
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {

            // Built fresh on each call. The caller's parameter is never read, even when null, so
            // the edge mode cannot be changed through it.
            VsiFilterEdgeParameter filPara = new VsiFilterEdgeParameter();
            filPara.FilterEdgeProc = VsiFilterEdgeProc.Add;

            // The struct goes by reference from this local, so nothing native code writes reaches
            // the caller.
            VsiFilterSobel(pSrc, pDest, pRect, ref filPara, parallelProc);
        }
	}
}
