/*
 * Template for native filters. Do validates the parameter, resolves the native pointers, and
 * requires equal sizes and, by default, identical pixel formats. It then turns the ROI into an
 * outer-rectangle pointer, calls the subclass's DoFilter, and finally restores source pixels
 * outside non-rectangular or reversed ROIs. Subclasses override DoFilter, and override CheckFormat
 * when input and output formats differ.
 */
using System;

namespace MiraTo.Imaging.Filter
{
    public abstract class VsFilterBase : IVsFilter
    {
        public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
        {
            this.Do(src, dest, roi, parameter, true);
        }

        public virtual unsafe void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter,
            bool parallelProc)
        {
            // A null parameter skips validation, so filters that need a parameter reject null
            // themselves.
            if (parameter != null && !parameter.Validate(src))
            {
                throw new VsiException(VsiException.Errors.Filter_InvalidParameter);
            }

            IntPtr pSrc = IntPtr.Zero;
            IntPtr pDest = IntPtr.Zero;
            FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDest);

            //　画像の大きさが異なった場合、例外を発生
            FilterUtil.CheckSameSizeImage(pSrc, pDest);

            //　フィルタの出力形式の判定と試行
            //　判定に失敗した場合は例外を発生
            this.CheckFormat(pSrc, pDest);

            VsRect* pRect = null;
            if (roi != null)
            {
                // The rectangle is computed from the source's size. With no ROI the pointer stays
                // null.
                VsRect r = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
                pRect = &r;
            }

            // The ROI restore runs only after DoFilter returns, so dest already holds the filtered
            // pixels.
            this.DoFilter(pSrc, pDest, pRect, parameter, parallelProc);

            //　ROI反転処理
            FilterUtil.ReflectInRoi(pSrc, pDest, roi);
        }

        /// <summary>
        /// The default throws NotSupportedException, so every concrete filter must override it.
        /// </summary>
        protected virtual unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect,
            IVsFilterParameters parameter, bool parallelProc)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The default rule is the same pixel format in and out, and a mismatch throws
        /// ArgumentException.
        /// </summary>
        protected virtual void CheckFormat(IntPtr pSrc, IntPtr pDest)
        {
            if (VSImaginDLL.VsiIsSamePixelFormat(pSrc, pDest) == false)
            {
                throw new ArgumentException();
            }
        }
    }
}
