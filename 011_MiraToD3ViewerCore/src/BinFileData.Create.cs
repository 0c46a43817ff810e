using System;
using System.Drawing;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
  /// <summary>
  /// Builds the display data of a BIN data set. The data points are DataSize; their X and Y
  /// spacing (calibration) and the corner the first point lies in (origin) come from the log data,
  /// else from the BinD3ViewerDataCreateParameter. The image has square pixels of the smaller
  /// spacing, so the data is stretched along the axis with the larger spacing.
  /// </summary>
  public partial class BinFileData
  {
    /// <summary>
    /// The file's heights and the document's Z (ZUnit) are millimetres; the height data holds
    /// micrometres, as the data-process filters read it.
    /// </summary>
    private const double MicrometresPerMillimetre = 1000;

    public virtual D3ViewerData CreateD3ViewerData(ID3ViewerDataCreateParameter dataCreateParam)
    {
      D3ViewerDataCreateParameter param = (D3ViewerDataCreateParameter)dataCreateParam;
      BinD3ViewerDataCreateParameter binParam = (param as BinD3ViewerDataCreateParameter) ?? new BinD3ViewerDataCreateParameter();
      float xCalib = binParam.XCalibration;
      float yCalib = binParam.YCalibration;
      ImageDataOrigin origin = binParam.Origin;
      BinFormatLogData logData = m_logData;
      if (logData != null)
      {
        // Values the log does not give keep their float.MinValue default and are not taken.
        if (logData.XCalibration > 0f)
        {
          xCalib = logData.XCalibration;
        }
        if (logData.YCalibration > 0f)
        {
          yCalib = logData.YCalibration;
        }
        origin = logData.Origin;
      }
      float xyCalib = Math.Min(xCalib, yCalib);
      Size imageSize = new Size(
        Math.Max(m_dataSize.Width, (int)Math.Round(m_dataSize.Width * (double)xCalib / xyCalib)),
        Math.Max(m_dataSize.Height, (int)Math.Round(m_dataSize.Height * (double)yCalib / xyCalib)));

      BinFormatHeightData heightData = null;
      BinFormatBrightnessData lightData = null;
      D3ViewerData data = null;
      try
      {
        heightData = new BinFormatHeightData(CopyToTopLeft(m_rawHeightData, origin, MicrometresPerMillimetre), m_dataSize, imageSize);
        if (m_lightData != null)
        {
          lightData = new BinFormatBrightnessData(CopyToTopLeft(m_lightData, origin, 1), m_dataSize, imageSize);
        }

        data = new D3ViewerData(imageSize, null, lightData, param.D2ImageCreateParam.MaxImageSize, param.D3TextureImageCreateParam.MaxImageSize, true);
        data.BeginUpdate();
        data.FileName = FileName;
        HeightData blank = data.ModelData.HeightData;
        data.ModelData.HeightData = heightData;
        blank.Dispose();
        heightData = null;
        lightData = null;

        BinFormatHeightData height = (BinFormatHeightData)data.ModelData.HeightData;
        data.ModelData.Calibration = xyCalib;
        data.ModelData.CalibrationUnitString = XYUnit;
        data.ModelData.GCalibration = height.DataCalibration / MicrometresPerMillimetre;
        data.ModelData.GCalibrationUnitString = ZUnit;
        data.ModelData.Offset = height.DataMinValue / MicrometresPerMillimetre;
        data.ModelData.ExistMax = HeightData.MaxValue;

        BinFormatDependentData fdd = new BinFormatDependentData();
        fdd.DataName = m_dataName;
        fdd.XCalibration = xCalib;
        fdd.YCalibration = yCalib;
        fdd.LogData = (logData != null) ? logData.Clone() : null;
        data.FormatDependentData = fdd;

        if (data.ApplicationData.IsValidD2DispMode(DisplayMethods.Brightness))
        {
          data.ApplicationData.D2DispMode = DisplayMethods.Brightness;
        }
        // As the LEXT data: the brightness image lies on the 3D surface when there is one (the
        // document's first display method is the texture).
        data.ApplicationData.D3DispMode = data.ApplicationData.IsValidD3DispMode(DisplayMethods.Brightness)
          ? DisplayMethods.Brightness : DisplayMethods.Surface;
        data.EndUpdate();
        return data;
      }
      catch (Exception e)
      {
        TraceLog.WriteExceptionInfo(e);
        if (heightData != null)
        {
          heightData.Dispose();
        }
        if (lightData != null)
        {
          lightData.Dispose();
        }
        throw;
      }
    }

    /// <summary>
    /// A copy of the float data times scale whose first row is the top and first column the left:
    /// data whose first point lies at the bottom or the right is turned over.
    /// </summary>
    private unsafe MemoryBlock CopyToTopLeft(MemoryBlock src, ImageDataOrigin origin, double scale)
    {
      int width = m_dataSize.Width;
      int height = m_dataSize.Height;
      bool bottom = origin == ImageDataOrigin.BottomLeft || origin == ImageDataOrigin.BottomRight;
      bool right = origin == ImageDataOrigin.TopRight || origin == ImageDataOrigin.BottomRight;
      MemoryBlock dest = DibMemoryManager.Allocate((ulong)width * (ulong)height * sizeof(float));
      float* s = (float*)src.Address.ToPointer();
      float* d = (float*)dest.Address.ToPointer();
      for (int y = 0; y < height; y++)
      {
        float* srcLine = s + (long)(bottom ? height - 1 - y : y) * width;
        float* destLine = d + (long)y * width;
        for (int x = 0; x < width; x++)
        {
          destLine[x] = (float)(srcLine[right ? width - 1 - x : x] * scale);
        }
      }
      return dest;
    }
  }
}
