/*
 * Read-only options for loading files: the CSV empty value, Y and Z inversion and base pixel size,
 * per-format read switches, and a ZRP loading application.
 */
namespace MiraTo.M3DApp.M3DProperties
{
	public interface IFileLoadSetting
	{
		double CsvFileEmptyValue { get; }
		bool CsvFileInvertY { get; }
		bool CsvFileInvertZ { get; }
		int CsvFileBasePixelSize { get; }

		bool VKFileReadEnable { get; }
		bool ZrpFileReadEnable { get; }

		string ZrpFileLoadApplication { get; }

		bool OlympusFileReadEnable { get; }
	}
}
