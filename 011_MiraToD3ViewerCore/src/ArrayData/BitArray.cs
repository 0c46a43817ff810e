/*
 * Tracks a fixed number of bits, packed eight to a byte, in a ByteArray it owns. Setting all bits
 * and copying are passed on to that byte store, and disposing the BitArray disposes the byte
 * store.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core.ArrayData
{
  public class BitArray : IDisposable
  {
    private ByteArray m_datas;
    private Int32 m_dataCount;

    public BitArray(Int32 size)
    {
      this.m_dataCount = size;
      // Rounds the byte count up so that partial bytes are kept. For example, size 10 gives 10 / 8
      // = 1 with remainder 2, so 2 bytes are allocated. Size 0 allocates 0 bytes.
      Int32 num = size / 8;
      if (size % 8 > 0)
        ++num;
      this.m_datas = new ByteArray(num);
    }

    /// <summary>
    /// Nulls the field after disposing it, so a second Dispose does nothing. After this, SetAll or
    /// CopyTo would dereference null.
    /// </summary>
    private void CleanUp()
    {
      ByteArray datas = m_datas;
      if (datas != null)
      {
        ((IDisposable)datas).Dispose();
        m_datas = null;
      }
    }

    /// <summary>
    /// Gives the bit count passed to the constructor, not the byte count.
    /// </summary>
    public Int32 Count
    {
      get
      {
        return m_dataCount;
      }
    }

    public void SetAll([MarshalAs(UnmanagedType.U1)] Boolean value)
    {
      // Fills whole bytes, so the padding bits in the last byte are set too. For example, true
      // writes 255 to every byte.
      Int32 num = !value ? 0 : byte.MaxValue;
      m_datas.SetAll((Byte)num);
    }

    public void CopyTo(BitArray dest)
    {
      this.m_datas.CopyTo(dest.m_datas);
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
