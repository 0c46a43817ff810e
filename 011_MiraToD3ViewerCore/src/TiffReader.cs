/*
 * Wraps a native TIFF handle, passing directory reads to Module1 and closing the handle on Close
 * or Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
  class TiffReader : IDisposable
  {
    private unsafe tiff* m_tiff;

    public unsafe TiffReader()
    {
      m_tiff = null;
    }

    private void CleanUp()
    {
      this.Close();
    }

    public unsafe void Close()
    {
      // Nulls the handle after TIFFClose, so repeated Close or Dispose calls close it only once.
      tiff* handle = m_tiff;
      if (handle != null)
      {
        Module1.TIFFClose(handle);
        m_tiff = null;
      }
    }

    /// <summary>
    /// Passes the current handle through and returns the native result unchanged.
    /// </summary>
    public unsafe int ReadDirectory()
    {
      return Module1.TIFFReadDirectory(m_tiff);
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
