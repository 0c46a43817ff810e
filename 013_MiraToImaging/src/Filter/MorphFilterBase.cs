using System;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// モルフォロジーフィルタの基底クラス。
	/// </summary>
    public abstract class MorphFilterBase : VsFilterBase
    {
        /// <summary>
        /// Holds the repeat count that the native call writes back through ref. It is shared by
        /// every call on this instance, so calls from several threads at once would overwrite each
        /// other's count.
        /// </summary>
        private int numberOfTimes;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MorphFilterBase()
        {
        }

        /// <summary>
        /// モルフォロジーフィルタ処理
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter, bool parallelProc)
        {
            // A null parameter gets ArgumentNullException and a wrong type gets ArgumentException,
            // unlike the single check used in the other filters.
            if (parameter == null)
                throw new ArgumentNullException();

            if(!(parameter is MorphFilterParameter))
                throw new ArgumentException();

            MorphFilterParameter morphparam = (MorphFilterParameter)parameter;
            // The field is passed by ref so the native routine can report a count back, and it is
            // kept here between calls.
            DoFilterMorph(pSrc, pDest, pRect, morphparam, ref numberOfTimes, parallelProc);
        }

        /// <summary>
        /// モルフォロジーフィルタ処理(アンマネージド)
        /// </summary>
        /// <param name="pSrc">元画像のポインタ</param>
        /// <param name="pDest">出力画像のポインタ</param>
        /// <param name="pRect">フィルタ処理を行う画像内の矩形領域</param>
        /// <param name="parameter">フィルタ処理を行うときのパラメータ</param>
        /// <param name="numberOfTimes">繰り返し回数</param>
        /// <param name="parallelProc">並列化するかどうかのフラグ(true:並列化する、false:並列化しない)</param>
        protected abstract unsafe void DoFilterMorph(IntPtr pSrc, IntPtr pDest, VsRect* pRect, MorphFilterParameter parameter, ref int numberOfTimes, bool parallelProc);

    }
}
