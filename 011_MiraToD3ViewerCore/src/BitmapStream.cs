/*
 * Exposes a System.Drawing Bitmap row by row. Open locks the whole image as 24-bit RGB for
 * read/write and moves to row 0, and Close unlocks it. Dispose closes the stream but leaves the
 * Bitmap itself to its owner.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
  partial class BitmapStream : IImageStream
  {
    private Bitmap m_image;
    private BitmapData m_bitmapData;
    private unsafe Byte* m_currentLine;
    private Int32 m_stride;
    private Int32 m_imageWidth;
    private Int32 m_imageHeight;

    public unsafe BitmapStream(Bitmap image)
    {
      this.m_image = image;
      this.m_bitmapData = null;
      this.m_currentLine = null;
      // The stride comes from Dib.GetScanSize for the width, not from the stride LockBits reports.
      this.m_stride = Dib.GetScanSize(image.Width);
      this.m_imageWidth = this.m_image.Width;
      this.m_imageHeight = this.m_image.Height;
    }

    private void CleanUp()
    {
      if (m_image != null)
      {
        Close();
        m_image = null;
      }
    }

    public virtual Int32 Height
    {
      get
      {
        return m_imageHeight;
      }
    }

    public virtual Int32 Width
    {
      get
      {
        return m_imageWidth;
      }
    }

    public virtual void Open()
    {
      try
      {
        Rectangle rect = new Rectangle(0, 0, this.m_image.Width, this.m_image.Height);
        this.m_bitmapData = this.m_image.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      }
      catch (OutOfMemoryException ex)
      {
        if (D3ViewerLogger.Logger != null)
        {
          D3ViewerLogger.Logger.WriteExceptionInfo(ex);
        }
        // On out-of-memory, it logs when a logger exists, forces a collection and tries LockBits
        // once more. A second failure propagates to the caller.
        GC.Collect();
        Rectangle rect = new Rectangle(0, 0, this.m_image.Width, this.m_image.Height);
        this.m_bitmapData = this.m_image.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      }
      this.MoveY(0);
    }

    public virtual unsafe void Close()
    {
      if (this.m_bitmapData != null)
      {
        // Clears the row pointer before unlocking, because it points into the locked pixel memory,
        // which is no longer valid after UnlockBits.
        this.m_currentLine = null;
        this.m_image.UnlockBits(this.m_bitmapData);
        this.m_bitmapData = null;
      }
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
