/*
 * Abstract base for filters that take a MorphFilterParameter2. DoFilter checks the parameter and
 * forwards to the subclass's DoFilterMorph, along with a per-instance counter passed by ref.
 */
using System;

namespace MiraTo.Imaging.Filter
{
    public abstract class MorphFilterBase2 : VsFilterBase
    {
        protected abstract unsafe void DoFilterMorph(IntPtr pSrc, IntPtr pDest, VsRect* pRect,
            MorphFilterParameter2 parameter, ref int numberOfTimes, bool parallelProc);

        /// <summary>
        /// Lives on the filter instance and is passed by ref, so whatever DoFilterMorph stores
        /// carries over to the next call on the same instance.
        /// </summary>
        private int numberOfTimes;

        protected override unsafe void DoFilter(IntPtr pSrc, IntPtr pDest, VsRect* pRect, IVsFilterParameters parameter,
            bool parallelProc)
        {
            // Null throws ArgumentNullException, and a parameter of the wrong type throws
            // ArgumentException.
            if (parameter == null)
            {
                throw new ArgumentNullException();
            }

            if (parameter is MorphFilterParameter2 == false)
            {
                throw new ArgumentException();
            }

            MorphFilterParameter2 morphParam = (MorphFilterParameter2)parameter;

            DoFilterMorph(pSrc, pDest, pRect, morphParam, ref this.numberOfTimes, parallelProc);
        }
    }
}
