/*
 * Holds one viewer operation option: a mouse-wheel zoom direction flag that defaults to false.
 * Dispose follows the standard pattern, but ReleaseResources is empty, so disposing changes no
 * state.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    public class V2D3ViewerControlOperationSetting : IDisposable
    {
        private bool m_wheelZoomDirection = false;

        private void ReleaseResources()
        {
        }

        public bool WheelZoomDirection
        {
            // U1 marshals the bool as a single byte when it crosses into native code.
            [return: MarshalAs(UnmanagedType.U1)]
            get => this.m_wheelZoomDirection;
            [param: MarshalAs(UnmanagedType.U1)]
            set => this.m_wheelZoomDirection = value;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
                return;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
