/*
 * Mirror filter that forwards the images, optional rectangle and the mirror-direction struct to
 * the native mirror routine through the VsFilterBase DoFilter hook.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// ミラーフィルタ。
	/// </summary>
	public class MirrorFilter : VsFilterBase
    {
        /// <summary>
        /// Takes the mirror parameter by reference; that struct holds only the mirror direction.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterMirror(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref MirrorFilterParameters.VsiFilterMirrorParameter parameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MirrorFilter()
        {
        }

        /// <summary>
        /// ミラー映像反転フィルタ処理
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {            
            // Null and any type other than MirrorFilterParameters both throw ArgumentException
            // before native code runs.
            if (parameter == null || !(parameter is MirrorFilterParameters))
                throw new ArgumentException();

            MirrorFilterParameters filterParameter = (MirrorFilterParameters)parameter;
            // Passes the stored field directly, so the native side sees exactly the current
            // MirrorType.
            VsiFilterMirror(pSrc, pDest, pRect, ref filterParameter.parameter, parallelProc);            
        }
	}
}
