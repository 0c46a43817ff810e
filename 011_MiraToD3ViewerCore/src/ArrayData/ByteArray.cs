/*
 * Holds a pointer to a native BlockByteArray and passes whole-array fill and copy operations to
 * Module1 routines. Dispose(true) leads to CleanUp.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core.ArrayData
{
  public partial class ByteArray : IDisposable
  {
    private unsafe BlockByteArray* m_datas;

    public unsafe void SetAll(Byte value)
    {
      Module1.SetAllByte(this.m_datas, value);
    }

    public unsafe void CopyTo(ByteArray dest)
    {
      // Passes both native pointers. The destination must still hold its buffer, that is, it must
      // not be disposed.
      Module1.CopyByte(this.m_datas, dest.m_datas);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
    {
      if (disposing)
      {
        this.CleanUp();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
