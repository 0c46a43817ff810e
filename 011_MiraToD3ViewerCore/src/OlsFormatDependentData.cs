/*
 * Holds the acquisition settings of one OLS-format image (magnification, zoom, scan mode, color,
 * brightness change, confcal state, height presence, amp) and turns them into short label strings.
 * Callers set the properties, then read GetOb, GetZoom, GetAcq and GetInfo, each of which formats
 * from the current fields without changing them. Clone gives a separate instance with the same
 * values, and Dispose has nothing to release.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
  public class OlsFormatDependentData : IFormatDependentData
  {
    private int m_lMagnification;
    private double m_dZoomSize;
    private bool m_bDigitalZoom;
    private string m_scanMode;
    private bool m_bColor;
    private bool m_bChangedBright;
    private string m_strConfcal;
    private bool m_bHeightExists;
    private string m_strAmp;

    /// <summary>
    /// Builds a new Hashtable on every read that maps scan-mode names to acquisition codes; a
    /// missing key yields null and a null key throws ArgumentNullException, both of which GetAcq
    /// has to handle.
    /// </summary>
    private static Hashtable AcqTable
    {
      get
      {
        Hashtable hashtable = new Hashtable();
        hashtable["XY"] = (object) "XY";
        hashtable["Extended+Height"] = (object) "XYZ";
        hashtable["XZ"] = (object) "XZ";
        hashtable["Minute+Height"] = (object) "XYZ-M";
        hashtable["Standard+Height"] = (object) "XYZ-S";
        hashtable["Fast+Height"] = (object) "XYZ-F";
        return hashtable;
      }
    }

    private static string ACQ_COLOR
    {
      get
      {
        return "-C";
      }
    }

    private static string ACQ_MULTI_LEVEL_GAIN
    {
      get
      {
        return "*";
      }
    }

    private static string CONFCAL_IN
    {
      get
      {
        return "IN";
      }
    }

    private static string CONFCAL_OUT
    {
      get
      {
        return "OUT";
      }
    }

    private static string INFO_CONFCAL_IN_H
    {
      get
      {
        return "CF-H";
      }
    }

    private static string INFO_CONFCAL_OUT_H
    {
      get
      {
        return "NCF-H";
      }
    }

    private static string INFO_CONFCAL_IN_I
    {
      get
      {
        return "CF-I";
      }
    }

    private static string INFO_CONFCAL_OUT_I
    {
      get
      {
        return "NCF-I";
      }
    }

    /// <summary>
    /// Scan mode and confcal start as empty strings rather than null, so GetAcq and GetInfo work on
    /// a fresh instance; amp is left null.
    /// </summary>
    public OlsFormatDependentData()
    {
      this.m_lMagnification = 1;
      this.m_dZoomSize = 1.0;
      this.m_bDigitalZoom = false;
      string empty = string.Empty;
      this.m_scanMode = empty;
      this.m_bColor = false;
      this.m_bChangedBright = false;
      this.m_strConfcal = empty;
      this.m_bHeightExists = false;
    }

    private void ReleaseManagedResources()
    {
    }

    public int Magnification
    {
      get
      {
        return this.m_lMagnification;
      }
      set
      {
        this.m_lMagnification = value;
      }
    }

    public double ZoomSize
    {
      get
      {
        return this.m_dZoomSize;
      }
      set
      {
        this.m_dZoomSize = value;
      }
    }

    public bool DigitalZoom
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        return this.m_bDigitalZoom;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        this.m_bDigitalZoom = value;
      }
    }

    public string ScanMode
    {
      get
      {
        return this.m_scanMode;
      }
      set
      {
        this.m_scanMode = value;
      }
    }

    public bool Color
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        return this.m_bColor;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        this.m_bColor = value;
      }
    }

    public bool ChangedBright
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        return this.m_bChangedBright;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        this.m_bChangedBright = value;
      }
    }

    public string Confcal
    {
      get
      {
        return this.m_strConfcal;
      }
      set
      {
        this.m_strConfcal = value;
      }
    }

    public bool HeightExists
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        return this.m_bHeightExists;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        this.m_bHeightExists = value;
      }
    }

    public string Amp
    {
      get
      {
        return this.m_strAmp;
      }
      set
      {
        this.m_strAmp = value;
      }
    }

    /// <summary>
    /// The null checks mean a source holding null scan mode or confcal leaves the clone with the
    /// constructor's empty strings instead, while amp is copied as is and may stay null.
    /// </summary>
    public virtual object Clone()
    {
      OlsFormatDependentData formatDependentData = new OlsFormatDependentData();
      formatDependentData.m_lMagnification = this.m_lMagnification;
      formatDependentData.m_dZoomSize = this.m_dZoomSize;
      formatDependentData.m_bDigitalZoom = this.m_bDigitalZoom;
      if (this.m_scanMode != null)
        formatDependentData.m_scanMode = (string) this.m_scanMode.Clone();
      formatDependentData.m_bColor = this.m_bColor;
      formatDependentData.m_bChangedBright = this.m_bChangedBright;
      if (this.m_strConfcal != null)
        formatDependentData.m_strConfcal = (string) this.m_strConfcal.Clone();
      formatDependentData.m_bHeightExists = this.m_bHeightExists;
      formatDependentData.m_strAmp = this.m_strAmp;
      return (object) formatDependentData;
    }

    public string GetOb()
    {
      // A magnification of 20 gives "20x".
      return string.Format("{0}x", (object) this.m_lMagnification.ToString());
    }

    /// <summary>
    /// Uses one decimal place in the current culture; a zoom of 2.5 gives "2.5x", or "(2.5x)" when
    /// digital zoom is on.
    /// </summary>
    public string GetZoom()
    {
      if (!this.m_bDigitalZoom)
        return string.Format("{0}x", (object) this.m_dZoomSize.ToString("F1"));
      return string.Format("({0}x)", (object) this.m_dZoomSize.ToString("F1"));
    }

    public string GetAcq()
    {
      string str = string.Empty;
      // A null scan mode makes the Hashtable indexer throw; the exception is logged and the result
      // stays empty.
      try
      {
        // An unknown scan mode returns null here, which skips both suffixes below and is returned
        // as null.
        str = (string) OlsFormatDependentData.AcqTable[(object) this.m_scanMode];
      }
      catch (Exception ex)
      {
        if (D3ViewerLogger.Logger != null)
          D3ViewerLogger.Logger.WriteExceptionInfo(ex);
      }
      // Suffixes stack in this order: "Standard+Height" with color and changed brightness gives
      // "XYZ-S-C*".
      if (!string.IsNullOrEmpty(str) && this.m_bColor)
        str = string.Format("{0}{1}", (object) str, (object) "-C");
      if (!string.IsNullOrEmpty(str) && this.m_bChangedBright)
        str = string.Format("{0}{1}", (object) str, (object) "*");
      return str;
    }

    public string GetInfo()
    {
      string str = !this.m_strConfcal.Equals("IN") ? (!this.m_bHeightExists ? "NCF-I" : "NCF-H") : (!this.m_bHeightExists ? "CF-I" : "CF-H");
      // A non-empty amp is appended after a hyphen, so "IN" with height and amp "A" gives
      // "CF-H-A".
      if (this.m_strAmp != null && this.m_strAmp.Length > 0)
        str = string.Format("{0}-{1}", (object) str, (object) this.m_strAmp);
      return str;
    }

    /// <summary>
    /// Managed cleanup runs only on the disposing path, which the public Dispose always takes.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.ReleaseManagedResources();
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
  }
}
