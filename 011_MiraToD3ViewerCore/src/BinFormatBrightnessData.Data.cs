using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
  /// <summary>
  /// The raw brightness of BIN data is float, DataSize.Width x DataSize.Height, row after row. The
  /// value buffer (DibData) holds it as 0 to 255 over the range of the data; with UseInvalidPixel a
  /// brightness of 0 or less (or not finite) marks a point without measurement, held as -1.
  /// The image is drawn from the data through the line maps (image column/row to data column/row).
  /// </summary>
  public partial class BinFormatBrightnessData
  {
    private bool IsInvalid(float value)
    {
      return float.IsNaN(value) || float.IsInfinity(value) || (m_useInvalidPixel && value <= 0f);
    }

    /// <summary>
    /// Takes the range of the valid raw values and scales them to 0 to 255 in the value buffer;
    /// raises Change.
    /// </summary>
    private unsafe void AnalyzeData()
    {
      float* raw = (float*)m_rawData.Address.ToPointer();
      int count = m_dataSize.Width * m_dataSize.Height;
      double min = double.MaxValue;
      double max = double.MinValue;
      bool hasInvalid = false;
      for (int i = 0; i < count; i++)
      {
        if (IsInvalid(raw[i]))
        {
          hasInvalid = true;
          continue;
        }
        min = Math.Min(min, raw[i]);
        max = Math.Max(max, raw[i]);
      }
      if (min > max)
      {
        min = 0.0;
        max = 0.0;
      }
      double calib = (max - min) / 255.0;
      if (calib <= 0.0)
      {
        calib = 1.0;
      }
      m_dibDataMinValue = min;
      m_dibDataMaxValue = max;
      m_dibDataCalib = calib;
      m_hasInvalidData = hasInvalid;

      short* values = m_dibData->Data;
      for (int i = 0; i < count; i++)
      {
        if (IsInvalid(raw[i]))
        {
          values[i] = -1;
        }
        else
        {
          values[i] = (short)Math.Min(255.0, Math.Max(0.0, Math.Round((raw[i] - min) / calib)));
        }
      }
      raise_Change(this, EventArgs.Empty);
    }

    /// <summary>Brightness (0 to 255, -1 without measurement) at an image position.</summary>
    public virtual unsafe int GetPixel(int x, int y)
    {
      return m_dibData->Data[(long)m_imageYLineMap[y] * m_dataSize.Width + m_imageXLineMap[x]];
    }

    /// <summary>The brightness as a grey 24-bit image of ImageSize; points without measurement are black.</summary>
    public virtual Dib GetColorImage()
    {
      Dib dib = new Dib(m_imageSize, ImageTypes.RGB24);
      for (int y = 0; y < m_imageSize.Height; y++)
      {
        for (int x = 0; x < m_imageSize.Width; x++)
        {
          int value = Math.Max(0, GetPixel(x, y));
          dib.SetPixel(x, y, Dib.Plane.R, value);
          dib.SetPixel(x, y, Dib.Plane.G, value);
          dib.SetPixel(x, y, Dib.Plane.B, value);
        }
      }
      return dib;
    }

    /// <summary>
    /// Writes an image of ImageSize (as GetColorImage gives, edited) back into the raw data: each
    /// data point takes the grey (mean of R, G, B) of the first image pixel drawn from it, scaled
    /// back over the range of the data. Points without measurement stay as they are. Call
    /// UpdateData afterwards.
    /// </summary>
    public unsafe void CopyFromColorImage(Dib image)
    {
      int[] xMap = new int[m_dataSize.Width];
      int[] yMap = new int[m_dataSize.Height];
      Module1.CreateReduceLineMap(m_dataSize, m_imageSize, xMap, yMap);
      float* raw = (float*)m_rawData.Address.ToPointer();
      for (int y = 0; y < m_dataSize.Height; y++)
      {
        for (int x = 0; x < m_dataSize.Width; x++)
        {
          long index = (long)y * m_dataSize.Width + x;
          if (m_dibData->Data[index] < 0)
          {
            continue;
          }
          int gray = (image.GetPixel(xMap[x], yMap[y], Dib.Plane.R) + image.GetPixel(xMap[x], yMap[y], Dib.Plane.G) + image.GetPixel(xMap[x], yMap[y], Dib.Plane.B)) / 3;
          raw[index] = (float)(gray * m_dibDataCalib + m_dibDataMinValue);
        }
      }
    }

    /// <summary>
    /// Copies the raw data, the values, the line maps and the range of src, as far as both hold
    /// them (rows and columns from the top left).
    /// </summary>
    public virtual unsafe void Copy(IBrightnessData src)
    {
      BinFormatBrightnessData source = (BinFormatBrightnessData)src;
      int width = Math.Min(m_dataSize.Width, source.m_dataSize.Width);
      int height = Math.Min(m_dataSize.Height, source.m_dataSize.Height);
      float* srcRaw = (float*)source.m_rawData.Address.ToPointer();
      float* destRaw = (float*)m_rawData.Address.ToPointer();
      for (int y = 0; y < height; y++)
      {
        for (int x = 0; x < width; x++)
        {
          destRaw[(long)y * m_dataSize.Width + x] = srcRaw[(long)y * source.m_dataSize.Width + x];
          m_dibData->Data[(long)y * m_dataSize.Width + x] = source.m_dibData->Data[(long)y * source.m_dataSize.Width + x];
        }
      }
      Array.Copy(source.m_imageXLineMap, m_imageXLineMap, Math.Min(source.m_imageXLineMap.Length, m_imageXLineMap.Length));
      Array.Copy(source.m_imageYLineMap, m_imageYLineMap, Math.Min(source.m_imageYLineMap.Length, m_imageYLineMap.Length));
      m_dibDataMinValue = source.m_dibDataMinValue;
      m_dibDataMaxValue = source.m_dibDataMaxValue;
      m_dibDataCalib = source.m_dibDataCalib;
      m_hasInvalidData = source.m_hasInvalidData;
      m_useInvalidPixel = source.m_useInvalidPixel;
      raise_Change(this, EventArgs.Empty);
    }

    /// <summary>
    /// The part of the image in rect: the data points its columns and rows are drawn from, with
    /// their values and range kept.
    /// </summary>
    public virtual IBrightnessData GetClippingData(Rectangle rect)
    {
      int left = m_imageXLineMap[rect.Left];
      int top = m_imageYLineMap[rect.Top];
      Size dataSize = new Size(m_imageXLineMap[rect.Right - 1] - left + 1, m_imageYLineMap[rect.Bottom - 1] - top + 1);
      return CreateResampled(dataSize, rect.Size, left, top, 1.0, 1.0);
    }

    /// <summary>
    /// The data resized to an image of size: the data size scales with the image (at least 1),
    /// sampled by nearest neighbour, values and range kept.
    /// </summary>
    public virtual IBrightnessData GetResizeData(Size size)
    {
      double fx = (double)size.Width / m_imageSize.Width;
      double fy = (double)size.Height / m_imageSize.Height;
      Size dataSize = new Size(Math.Max(1, (int)(m_dataSize.Width * fx)), Math.Max(1, (int)(m_dataSize.Height * fy)));
      return CreateResampled(dataSize, size, 0, 0, (double)m_dataSize.Width / dataSize.Width, (double)m_dataSize.Height / dataSize.Height);
    }

    /// <summary>
    /// New data of dataSize/imageSize whose point (x, y) is this data's point
    /// (left + x * scaleX, top + y * scaleY).
    /// </summary>
    private unsafe BinFormatBrightnessData CreateResampled(Size dataSize, Size imageSize, int left, int top, double scaleX, double scaleY)
    {
      BinFormatBrightnessData data = new BinFormatBrightnessData(dataSize, imageSize);
      float* srcRaw = (float*)m_rawData.Address.ToPointer();
      float* destRaw = (float*)data.m_rawData.Address.ToPointer();
      for (int y = 0; y < dataSize.Height; y++)
      {
        int srcY = Math.Min(m_dataSize.Height - 1, top + (int)(y * scaleY));
        for (int x = 0; x < dataSize.Width; x++)
        {
          int srcX = Math.Min(m_dataSize.Width - 1, left + (int)(x * scaleX));
          long srcIndex = (long)srcY * m_dataSize.Width + srcX;
          long destIndex = (long)y * dataSize.Width + x;
          destRaw[destIndex] = srcRaw[srcIndex];
          data.m_dibData->Data[destIndex] = m_dibData->Data[srcIndex];
        }
      }
      data.m_dibDataMinValue = m_dibDataMinValue;
      data.m_dibDataMaxValue = m_dibDataMaxValue;
      data.m_dibDataCalib = m_dibDataCalib;
      data.m_hasInvalidData = m_hasInvalidData;
      data.m_useInvalidPixel = m_useInvalidPixel;
      return data;
    }
  }

  partial class BinFormatBrightnessDataStream
  {
    /// <summary>Moves to image row y (the data row it is drawn from).</summary>
    public virtual unsafe void MoveY(int y)
    {
      m_pLine = m_pData->Data + (long)m_imageYLineMap[y] * m_lineLength;
    }

    /// <summary>Brightness at image column x of the current row (0 to 255, -1 without measurement).</summary>
    public virtual unsafe int ReadPixelValue(int x)
    {
      return m_pLine[m_imageXLineMap[x]];
    }
  }
}
