using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;

/// <summary>
/// Brightness values of a BIN data set at data resolution (BinFormatBrightnessData): Width x Height
/// shorts, row after row; 0 to 255 is a brightness, a negative value a pixel without measurement.
/// </summary>
internal unsafe struct BrightnessBuffer
{
	internal short* Data;
	internal int Width;
	internal int Height;
}

/// <summary>
/// Module1's members for the BIN data set (BinFilePersister, BinFormatBrightnessData): the file
/// names of a data set, the log reader and the brightness value buffer.
/// </summary>
internal partial class Module1
{
	/// <summary>Log file name of a data set, formatted with its base path (folder and data name).</summary>
	internal static readonly char[] LogFileNameFormat = "{0}.log".ToCharArray();

	/// <summary>Extension of the data set file the user opens.</summary>
	internal static readonly char[] BinExtension = ".bin".ToCharArray();

	/// <summary>Name suffix of the brightness (light) file.</summary>
	internal static readonly char[] LightSuffix = "_light".ToCharArray();

	/// <summary>Name suffix of the height file.</summary>
	internal static readonly char[] HeightSuffix = "_height".ToCharArray();

	/// <summary>Extension of the height and brightness files (BIN transfer data, BinTransferDataReader).</summary>
	internal static readonly char[] DatExtension = ".dat".ToCharArray();

	/// <summary>Allocates a brightness value buffer of width x height, all zero.</summary>
	internal static unsafe BrightnessBuffer* AllocBrightnessBuffer(int width, int height)
	{
		BrightnessBuffer* buffer = (BrightnessBuffer*)Marshal.AllocHGlobal(sizeof(BrightnessBuffer));
		buffer->Width = width;
		buffer->Height = height;
		long bytes = (long)width * height * sizeof(short);
		buffer->Data = (short*)Marshal.AllocHGlobal(new IntPtr(Math.Max(1L, bytes)));
		MiraTo.D3Viewer.Core.ArrayData.BlockArray.Fill((byte*)buffer->Data, bytes, 0);
		return buffer;
	}

	/// <summary>Frees a buffer that AllocBrightnessBuffer allocated.</summary>
	internal static unsafe void FreeBrightnessBuffer(BrightnessBuffer* buffer)
	{
		Marshal.FreeHGlobal(new IntPtr(buffer->Data));
		Marshal.FreeHGlobal(new IntPtr(buffer));
	}

	/// <summary>
	/// Reads the log of a data set: one "Name=Value" per line, the names of BinFormatLogData's
	/// properties (Origin as an ImageDataOrigin name; XCalibration, YCalibration, BoundaryTop and
	/// BoundaryBottom as invariant-culture numbers; XYUnit as text). Other lines are skipped, and a
	/// value not given keeps its default.
	/// </summary>
	internal static BinFormatLogData ReadLogData(string strFileName)
	{
		BinFormatLogData logData = new BinFormatLogData();
		logData.FilePath = strFileName;
		foreach (string line in File.ReadAllLines(strFileName))
		{
			int separator = line.IndexOf('=');
			if (separator <= 0)
			{
				continue;
			}
			string name = line.Substring(0, separator).Trim();
			string value = line.Substring(separator + 1).Trim();
			switch (name)
			{
			case "Origin":
				logData.Origin = (ImageDataOrigin)Enum.Parse(typeof(ImageDataOrigin), value, true);
				break;
			case "XCalibration":
				logData.XCalibration = float.Parse(value, CultureInfo.InvariantCulture);
				break;
			case "YCalibration":
				logData.YCalibration = float.Parse(value, CultureInfo.InvariantCulture);
				break;
			case "XYUnit":
				logData.XYUnit = value;
				break;
			case "BoundaryTop":
				logData.BoundaryTop = float.Parse(value, CultureInfo.InvariantCulture);
				break;
			case "BoundaryBottom":
				logData.BoundaryBottom = float.Parse(value, CultureInfo.InvariantCulture);
				break;
			}
		}
		return logData;
	}
}
