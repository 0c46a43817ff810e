/*
 * Abstract base for 3D models. It carries a virtual Enabled flag that starts true and leaves
 * Render to subclasses. Dispose(bool) is an empty hook that subclasses override to release their
 * own resources.
 */
using System;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public abstract partial class D3ModelBase : ID3Model, IDisposable
    {
        private bool m_enabled;

        public D3ModelBase()
        {
            m_enabled = true;
        }

        public virtual bool Enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                m_enabled = value;
            }
        }

        /// <summary>
        /// Render
        /// </summary>
        public abstract void Render();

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
