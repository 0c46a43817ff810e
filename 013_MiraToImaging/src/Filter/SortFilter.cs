/*
 * Sort filter that hands the images, optional rectangle and the SortFilterParameter struct to the
 * native sort routine through the VsFilterBase DoFilter hook.
 */
using System;
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// Sort フィルタ。
	/// </summary>    
    public class SortFilter : VsFilterBase
    {
        /// <summary>
        /// Takes the sort parameter struct by reference from the caller's object.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe extern static private void VsiFilterSort(
            IntPtr pSrcImage,
            IntPtr pDstImage,
            VsRect* pRoi,
            ref SortFilterParameter.VsiFilterSortParameter parameter,
            bool parallelProc);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SortFilter()
        {
        }

        /// <summary>
        /// Sortフィルタ
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // Null and wrong types both throw ArgumentException before native code runs. Validate
            // is not called here.
            if (parameter == null || !(parameter is SortFilterParameter))
                throw new ArgumentException();

            SortFilterParameter fparam = (SortFilterParameter)parameter;
            // Passes the struct field where it lives, so native code reads the current settings.
            VsiFilterSort(pSrc, pDest, pRect, ref fparam.parameter, parallelProc);
        }
	}
}
