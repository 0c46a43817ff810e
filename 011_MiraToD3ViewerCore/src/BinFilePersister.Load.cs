using System;
using System.Drawing;
using System.IO;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
  /// <summary>
  /// Reading of a BIN data set: from any one of its files (the .bin file, the height file or the
  /// brightness file) GetFileName gives the others; the height file is required, the brightness
  /// file and the log are read when they exist.
  /// </summary>
  partial class BinFilePersister
  {
    public virtual ID3FileData LoadD3FileData(string strFileName, ID3FileDataLoadParameter parameter)
    {
      MemoryBlock heightData = null;
      MemoryBlock lightData = null;
      try
      {
        string logFileName, heightFileName, lightFileName, dataName;
        this.GetFileName(strFileName, out logFileName, out heightFileName, out lightFileName, out dataName);
        BinFormatLogData logData = this.LoadLogData(logFileName);

        BinTransferDataReader reader = new BinTransferDataReader();
        Size dataSize;
        heightData = reader.Read(heightFileName, out dataSize);
        if (File.Exists(lightFileName))
        {
          Size lightSize;
          lightData = reader.Read(lightFileName, out lightSize);
          // The brightness belongs point by point to the heights.
          if (lightSize != dataSize)
          {
            throw new InvalidDataException(lightFileName);
          }
        }

        BinFileData fileData = this.CreateFileData(strFileName, dataName, logData, heightData, lightData, dataSize);
        heightData = null;
        lightData = null;

        // The Z range of the finite heights; the step is that range over the 16-bit image.
        float min, max;
        unsafe
        {
          BinFormatHeightData.GetFiniteRange((float*)fileData.RawHeightData.Address.ToPointer(), (long)dataSize.Width * dataSize.Height, out min, out max);
        }
        fileData.ZMin = min;
        fileData.ZMax = max;
        fileData.ZCalibration = ((double)max - min) / HeightData.MaxValue;
        return fileData;
      }
      catch (Exception ex)
      {
        TraceLog.WriteExceptionInfo(ex);
        if (heightData != null)
        {
          DibMemoryManager.Free(heightData);
        }
        if (lightData != null)
        {
          DibMemoryManager.Free(lightData);
        }
        throw;
      }
    }

    /// <summary>BIN data sets are only read.</summary>
    public virtual void Save(string strFileName, D3ViewerData data, Rectangle rect)
    {
      throw new NotSupportedException();
    }
  }
}
