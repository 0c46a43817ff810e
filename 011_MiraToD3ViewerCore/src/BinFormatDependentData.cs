/*
 * Carries format-specific values for bin data: a data name, X and Y calibration, and optional log
 * data. Clone returns an independent copy.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
  public class BinFormatDependentData : IFormatDependentData
  {
    private String m_dataName;
    private BinFormatLogData m_logData;
    private Single m_xCalib;
    private Single m_yCalib;

    public BinFormatDependentData()
    {
      m_dataName = null;
      m_logData = null;
    }

    private void CleanUp()
    {
    }

    public String DataName
    {
      get
      {
        return m_dataName;
      }
      internal set
      {
        m_dataName = value;
      }
    }

    public Single XCalibration
    {
      get
      {
        return m_xCalib;
      }
      internal set
      {
        m_xCalib = value;
      }
    }

    public Single YCalibration
    {
      get
      {
        return m_yCalib;
      }
      internal set
      {
        m_yCalib = value;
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

    /// <summary>
    /// Clones the log data rather than sharing it, and leaves it null when the source has none. The
    /// name and both calibrations are copied by value.
    /// </summary>
    public virtual Object Clone()
    {
      BinFormatDependentData dependentData = new BinFormatDependentData();
      BinFormatLogData logData = m_logData;
      if (logData != null)
      {
        dependentData.m_logData = logData.Clone();
      }
      dependentData.m_dataName = m_dataName;
      dependentData.m_xCalib = m_xCalib;
      dependentData.m_yCalib = m_yCalib;
      return (Object)dependentData;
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
