/*
 * Holds one loaded bin data set: its file and data names, its size and origin, and Z calibration
 * with range, all set within the assembly. It also owns two MemoryBlocks, for raw height and
 * light, and an optional Dib of the height data. Dispose frees these buffers. XYUnit comes from
 * the optional log data, or is "mm" when there is none.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
  public partial class BinFileData : ID3FileData
  {
    private String m_fileName;
    private String m_dataName;

    private Boolean m_hasEmptyPoint;
    private String m_zCalibUnit;
    private Size m_dataSize;
    private ImageDataOrigin m_origin;

    private MemoryBlock m_rawHeightData;
    private MemoryBlock m_lightData;
    private BinFormatLogData m_logData;

    private Dib m_dibHeightData;

    private Double m_zCalibration;
    private Double m_zMin;
    private Double m_zMax;

    public BinFileData()
    {
      m_rawHeightData = null;
      m_lightData = null;
      m_logData = null;
      m_dibHeightData = null;

      // Calibration and range start as NaN, which marks them as not set. Every comparison with NaN
      // is false, so callers must check with Double.IsNaN rather than compare.
      m_zCalibration = Double.NaN;
      m_zMin = Double.NaN;
      m_zMax = Double.NaN;
    }

    /// <summary>
    /// Frees both memory blocks through DibMemoryManager and disposes the Dib, nulling each field
    /// so a repeated Dispose frees nothing twice. The log data is not disposed here.
    /// </summary>
    private void CleanUp()
    {
      MemoryBlock rawHeightData = m_rawHeightData;
      if (rawHeightData != null)
      {
        DibMemoryManager.Free(rawHeightData);
        m_rawHeightData = null;
      }
      IDisposable dibHeightData = m_dibHeightData;
      if (dibHeightData != null)
      {
        ((IDisposable)dibHeightData).Dispose();
        m_dibHeightData = null;
      }
      MemoryBlock lightData = m_lightData;
      if (lightData != null)
      {
        DibMemoryManager.Free(lightData);
        m_lightData = null;
      }
    }

    public virtual String FileName
    {
      get
      {
        return m_fileName;
      }
      internal set
      {
        m_fileName = value;
      }
    }

    public virtual Size ImageSize
    {
      get
      {
        return Size.Empty;
      }
    }

    public virtual Boolean HasEmptyPoint
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_hasEmptyPoint;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      internal set
      {
        m_hasEmptyPoint = value;
      }
    }

    public virtual Double ZMin
    {
      get
      {
        return m_zMin;
      }
      internal set
      {
        m_zMin = value;
      }
    }

    public virtual Double ZMax
    {
      get
      {
        return m_zMax;
      }
      internal set
      {
        m_zMax = value;
      }
    }

    public virtual Double XYCalibration
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    public virtual String XYUnit
    {
      get
      {
        BinFormatLogData logData = m_logData;
        // With no log data attached, the XY unit falls back to "mm".
        if (logData == null)
        {
          return "mm";
        }
        return logData.XYUnit;
      }
    }

    public virtual Double ZCalibration
    {
      get
      {
        return m_zCalibration;
      }
      internal set
      {
        m_zCalibration = value;
      }
    }

    public virtual String ZUnit
    {
      get
      {
        return m_zCalibUnit;
      }
      internal set
      {
        m_zCalibUnit = value;
      }
    }

    internal virtual String DataName
    {
      get
      {
        return m_dataName;
      }
      set
      {
        m_dataName = value;
      }
    }

    internal Size DataSize
    {
      get
      {
        return m_dataSize;
      }
      set
      {
        m_dataSize = value;
      }
    }

    /// <summary>
    /// The setter does not free a block it replaces. Only the block held when Dispose runs is
    /// freed, so a block that is swapped out must be freed by whoever swaps it.
    /// </summary>
    internal MemoryBlock RawHeightData
    {
      get
      {
        return m_rawHeightData;
      }
      set
      {
        m_rawHeightData = value;
      }
    }

    /// <summary>
    /// Like the memory-block properties, replacing this Dib does not dispose the old one.
    /// </summary>
    internal Dib DibHeightData
    {
      get
      {
        return m_dibHeightData;
      }
      set
      {
        m_dibHeightData = value;
      }
    }

    internal MemoryBlock LightData
    {
      get
      {
        return m_lightData;
      }
      set
      {
        m_lightData = value;
      }
    }

    internal ImageDataOrigin Origin
    {
      get
      {
        return m_origin;
      }
      set
      {
        m_origin = value;
      }
    }

    public BinFormatLogData LogData
    {
      get
      {
        return m_logData;
      }
      internal set
      {
        m_logData = value;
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
