/*
 * Keeps a raw brightness buffer together with a native brightness buffer of the same data size. It
 * also keeps two line maps with one entry per image column and row, built from the data and image
 * sizes. It can clone itself, re-analyze its data, and hand out streams that read the native
 * buffer and line maps. Dispose frees both buffers and drops the maps.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.ArrayData;

namespace MiraTo.D3Viewer.Core
{
  public partial class BinFormatBrightnessData : IBrightnessData, ICloneable
  {
    private EventHandler m_change;

    private Size m_dataSize;
    private MemoryBlock m_rawData;
    private unsafe BrightnessBuffer* m_dibData;
    private Double m_dibDataMinValue;
    private Double m_dibDataMaxValue;
    private Double m_dibDataCalib;

    private Boolean m_hasInvalidData;
    private Size m_imageSize;
    private Int32[] m_imageXLineMap;
    private Int32[] m_imageYLineMap;
    private Boolean m_useInvalidPixel;

    /// <summary>
    /// Used only by Clone, which allocates its own buffers before copying.
    /// </summary>
    private BinFormatBrightnessData() { }

    public unsafe BinFormatBrightnessData(Size dataSize, Size imageSize)
    {
      this.m_dataSize = dataSize;
      this.m_rawData = null;
      this.m_dibData = null;
      this.m_imageSize = imageSize;
      this.m_useInvalidPixel = false;
      // Allocates 4 bytes per data point. For example, 640×480 gives 640 * 480 * 4 = 1,228,800
      // bytes.
      uint size = (uint)(dataSize.Width * dataSize.Height * 4L);
      this.m_rawData = DibMemoryManager.Allocate(size);
      this.m_dibData = Module1.AllocBrightnessBuffer(dataSize.Width, dataSize.Height);
      // The line maps have one entry per image column and row, and must exist before Module1.CreateEnlargeLineMap
      // receives them.
      this.m_imageXLineMap = new Int32[this.m_imageSize.Width];
      this.m_imageYLineMap = new Int32[this.m_imageSize.Height];
      Module1.CreateEnlargeLineMap(this.m_dataSize, this.m_imageSize, this.m_imageXLineMap, this.m_imageYLineMap);
    }

    /// <summary>
    /// Takes ownership of the given block, which CleanUp frees later. Unlike the public
    /// constructor, it runs AnalyzeData at once on the supplied data.
    /// </summary>
    internal unsafe BinFormatBrightnessData(MemoryBlock data, Size dataSize, Size imageSize)
    {
      this.m_dataSize = dataSize;
      this.m_rawData = data;
      this.m_dibData = null;
      this.m_imageSize = imageSize;
      this.m_useInvalidPixel = false;
      this.m_dibData = Module1.AllocBrightnessBuffer(dataSize.Width, dataSize.Height);
      this.m_imageXLineMap = new Int32[this.m_imageSize.Width];
      this.m_imageYLineMap = new Int32[this.m_imageSize.Height];
      Module1.CreateEnlargeLineMap(this.m_dataSize, this.m_imageSize, this.m_imageXLineMap, this.m_imageYLineMap);
      this.AnalyzeData();
    }

    /// <summary>
    /// Frees the raw block through DibMemoryManager and the native buffer through Module1, and
    /// nulls both. A repeated call therefore frees nothing twice.
    /// </summary>
    private unsafe void CleanUp()
    {
      MemoryBlock rawData = m_rawData;
      if (rawData != null)
      {
        DibMemoryManager.Free(rawData);
        m_rawData = null;
      }
      BrightnessBuffer* dibData = m_dibData;
      if (dibData != null)
      {
        Module1.FreeBrightnessBuffer(dibData);
        m_dibData = null;
      }
      m_imageXLineMap = null;
      m_imageYLineMap = null;
    }

    /// <summary>
    /// Both accessors are synchronized on the instance, so concurrent subscribe and unsubscribe
    /// calls do not lose handlers.
    /// </summary>
    public virtual event EventHandler Change
    {
      [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        m_change = (EventHandler)Delegate.Combine(m_change, value);
      }
      [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        m_change = (EventHandler)Delegate.Remove(m_change, value);
      }
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected virtual void raise_Change(Object value0, EventArgs value1)
    {
      // Copies the delegate to a local first, so a handler removed between the null check and the
      // call cannot cause a null invocation.
      EventHandler change = m_change;
      if (change != null)
      {
        change(value0, value1);
      }
    }

    /// <summary>
    /// The size is narrowed to Int32. It reads the raw block, so it fails once the object is
    /// disposed.
    /// </summary>
    public virtual Int32 ByteCount => (Int32)m_rawData.Size;

    public IntPtr Data
    {
      get
      {
        return m_rawData.Address;
      }
    }

    public Size DataSize
    {
      get
      {
        return m_dataSize;
      }
    }

    public Size ImageSize
    {
      get
      {
        return m_imageSize;
      }
    }

    public Boolean UseInvalidPixel
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_useInvalidPixel;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_useInvalidPixel = value;
      }
    }

    internal Int32[] ImageXLineMap
    {
      get
      {
        return m_imageXLineMap;
      }
    }

    internal Int32[] ImageYLineMap
    {
      get
      {
        return m_imageYLineMap;
      }
    }

    internal unsafe BrightnessBuffer* DibData
    {
      get
      {
        return m_dibData;
      }
    }

    public virtual unsafe Object Clone()
    {
      BinFormatBrightnessData brightnessData = new BinFormatBrightnessData();
      brightnessData.m_dataSize = this.m_dataSize;
      brightnessData.m_imageSize = this.m_imageSize;
      // The maps and buffers are created at the source's sizes before Copy runs, so Copy has
      // destinations of matching length.
      brightnessData.m_imageXLineMap = new Int32[this.m_imageXLineMap.Length];
      brightnessData.m_imageYLineMap = new Int32[this.m_imageYLineMap.Length];
      brightnessData.m_rawData = DibMemoryManager.Allocate(this.m_rawData.Size);
      brightnessData.m_dibData = Module1.AllocBrightnessBuffer(this.m_dataSize.Width, this.m_dataSize.Height);
      brightnessData.Copy(this);
      return brightnessData;
    }

    /// <summary>
    /// Each call returns a new stream that reads this object's native buffer and maps when opened.
    /// This object must outlive any open stream.
    /// </summary>
    public virtual IBrightnessDataStream GetDataStream()
    {
      return new BinFormatBrightnessDataStream(this);
    }

    public void UpdateData()
    {
      AnalyzeData();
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
