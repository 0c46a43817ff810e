/*
 * Holds the options for building height data: an empty-value method, Interpolated by default, and
 * a manual value, 0.0 by default. Disposing does nothing beyond suppressing finalization.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
    public class HeightDataCreateParameter: IDisposable
    {
        private HeightDataEmptyValueMethod m_emptyValueMethod;
        private double m_emptyManualValue;

        public HeightDataCreateParameter()
        {
            m_emptyValueMethod = HeightDataEmptyValueMethod.Interpolated;
            m_emptyManualValue = 0.0;
        }

        public HeightDataEmptyValueMethod EmptyValueMethod
        {
            get
            {
                return m_emptyValueMethod;
            }
            set
            {
                m_emptyValueMethod = value;
            }
        }

        /// <summary>
        /// Stored independently of EmptyValueMethod; nothing here clears or checks it when the
        /// method changes, so it keeps its value whichever method is chosen.
        /// </summary>
        public double EmptyManualValue
        {
            get
            {
                return m_emptyManualValue;
            }
            set
            {
                m_emptyManualValue = value;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
