/*
 * Wraps a pointer to a native BlockUshortArray block and forwards each fill or copy call to the
 * matching Module1 routine, passing that pointer with a value, a raw address or another array's
 * pointer. Dispose(true) sends cleanup to CleanUp, which is declared in another part of this
 * partial class.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core.ArrayData
{
    public partial class UshortArray : IDisposable
    {
        unsafe private BlockUshortArray* m_datas;

        unsafe public void SetAll(ushort value)
        {
            Module1.SetAllUshort(this.m_datas, value);
        }

        unsafe public void CopyTo(IntPtr dest)
        {
            Module1.CopyUshort(this.m_datas, dest);
        }

        unsafe public void CopyTo(UshortArray dest)
        {
            // Reads dest.m_datas directly, so a null dest throws NullReferenceException before
            // Module1 is reached.
            Module1.CopyUshort(this.m_datas, dest.m_datas);
        }

        unsafe public void Copy(IntPtr src)
        {
            Module1.CopyUshortFrom(this.m_datas, src);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only an explicit Dispose goes through CleanUp. With disposing false, nothing is freed.
            if (disposing)
            {
                this.CleanUp();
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
