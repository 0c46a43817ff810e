/*
 * Turns a chosen file path into the matching log, height and light file names, loads optional log
 * data, and builds BinFileData objects. Load gets file data for a path and converts it to
 * D3ViewerData, taking the image sizes from the load parameter. Saving with a background worker is
 * not supported.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
  partial class BinFilePersister : IFilePersister, ID3FileDataPersister
  {
    public BinFilePersister()
    {
    }

    public virtual bool IsNeedsTexture
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets a shared data name from the path and rebuilds all three companion names from the
    /// directory plus that name. For example, "dir\sample" followed by the height suffix and any
    /// extension gives the data name "sample", the height name
    /// "dir\sample"+heightSuffix+datExtension, and the light name with lightSuffix. A bin extension
    /// is matched case-insensitively and keeps the whole base name. The suffix checks are
    /// case-sensitive, and the height suffix is tested first.
    /// </summary>
    public unsafe void GetFileName(string strFileName, out string strLogFileName, out string strHeightFileName, out string strLingtFileName, out string strDataName)
    {
      // Each Module1 value is a character pointer copied into a managed string up to its null
      // terminator.
      string extension = new string(Module1.DatExtension);
      string heightSuffix = new string(Module1.HeightSuffix);
      string lightSuffix = new string(Module1.LightSuffix);
      string bin = new string(Module1.BinExtension);
      string name = Path.GetFileNameWithoutExtension(strFileName);
      string dataName;
      if (Path.GetExtension(strFileName).ToLower() == bin.ToLower())
      {
        dataName = name;
      }
      else if (name.EndsWith(heightSuffix))
      {
        dataName = name.Substring(0, name.Length - heightSuffix.Length);
      }
      else if (name.EndsWith(lightSuffix))
      {
        dataName = name.Substring(0, name.Length - lightSuffix.Length);
      }
      else
      {
        dataName = name;
      }
      string basePath = Path.Combine(Path.GetDirectoryName(strFileName), dataName);
      string heightFileName = string.Format("{0}{1}{2}", basePath, heightSuffix, extension);
      string lightFileName = string.Format("{0}{1}{2}", basePath, lightSuffix, extension);
      // The log name comes from a format string with the base path as argument {0}.
      strLogFileName = string.Format(new string(Module1.LogFileNameFormat), basePath);
      strHeightFileName = heightFileName;
      strLingtFileName = lightFileName;
      strDataName = dataName;
    }

    public BinFormatLogData LoadLogData(string strFileName)
    {
      // A missing log file gives null, which CreateFileData accepts.
      if (File.Exists(strFileName))
        return Module1.ReadLogData(strFileName);
      return null;
    }

    public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
    {
      // No extra parameter is passed to LoadD3FileData. Only the 2D and texture maximum image
      // sizes are copied from the load parameter.
      ID3FileData fileData = this.LoadD3FileData(strFileName, null);
      BinD3ViewerDataCreateParameter param = new BinD3ViewerDataCreateParameter();
      param.D2ImageCreateParam.MaxImageSize = parameter.D2ImageSize;
      param.D3TextureImageCreateParam.MaxImageSize = parameter.D3TextureImageSize;
      return fileData.CreateD3ViewerData(param);
    }

    public virtual void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker)
    {
      throw new NotSupportedException();
    }

    public virtual void Save(string strFileName, D3ViewerData data)
    {
      // Forwards to another overload with Rectangle.Empty as the third argument.
      this.Save(strFileName, data, Rectangle.Empty);
    }

    /// <summary>
    /// The new object takes the given memory blocks and frees them when disposed. ZUnit is always
    /// "mm". The origin is TopLeft unless log data supplies one.
    /// </summary>
    public BinFileData CreateFileData(string strFileName, string strDataName, BinFormatLogData logData, MemoryBlock heightData, MemoryBlock lightData, Size dataSize)
    {
      BinFileData binFileData = new BinFileData();
      binFileData.FileName = strFileName;
      binFileData.DataName = strDataName;
      binFileData.HasEmptyPoint = false;
      binFileData.ZUnit = "mm";
      ImageDataOrigin imageDataOrigin = ImageDataOrigin.TopLeft;
      if (logData != null)
      {
        binFileData.LogData = logData;
        imageDataOrigin = binFileData.LogData.Origin;
      }
      binFileData.RawHeightData = heightData;
      binFileData.LightData = lightData;
      binFileData.DataSize = dataSize;
      binFileData.Origin = imageDataOrigin;
      return binFileData;
    }
  }
}
