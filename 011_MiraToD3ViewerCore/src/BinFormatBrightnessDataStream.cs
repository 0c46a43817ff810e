/*
 * Steps through a BinFormatBrightnessData line by line. Open caches its line maps, native buffer
 * pointer and row length, then moves to row 0. Close drops those cached references without freeing
 * them, since the data object still owns them.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.ArrayData;

namespace MiraTo.D3Viewer.Core
{
  partial class BinFormatBrightnessDataStream : IBrightnessDataStream
  {
    private Object m_data;
    private Int32 m_lineLength;

    private unsafe BrightnessBuffer* m_pData;

    private unsafe short* m_pLine;

    private Int32[] m_imageXLineMap;
    private Int32[] m_imageYLineMap;

    public BinFormatBrightnessDataStream(Object data)
    {
      // Throws InvalidCastException unless the argument is a BinFormatBrightnessData.
      this.m_data = (BinFormatBrightnessData)data;
    }

    private void CleanUp()
    {
      // Closing only while data is held lets Dispose be called more than once.
      if (m_data != null)
      {
        Close();
        m_data = null;
      }
    }

    public virtual unsafe void Open()
    {
      BinFormatBrightnessData data = (BinFormatBrightnessData)m_data;
      m_imageXLineMap = data.ImageXLineMap;
      m_imageYLineMap = data.ImageYLineMap;
      m_pData = data.DibData;
      // The line length is the data width, not the image width.
      this.m_lineLength = data.DataSize.Width;
      this.MoveY(0);
    }

    public virtual unsafe void Close()
    {
      m_imageXLineMap = null;
      m_imageYLineMap = null;
      m_pData = null;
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
