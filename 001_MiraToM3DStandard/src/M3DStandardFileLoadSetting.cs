/*
 * Turns raw INI strings from M3DSettingsIni into typed file-load options once, in the constructor.
 * A missing or unparsable value keeps the field's initial default: NaN for the empty value, false
 * for the flags and 4000 for the base pixel size. The read-enable flags count "1" as on rather
 * than using bool text. The VK flag is also forced on when the product has the VK3 option file.
 * Only the three read-enable flags have setters; all other values are fixed after construction.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// 標準版Config、標準ファイル読み込み設定クラス
	/// </summary>
	class M3DStandardFileLoadSetting : IFileLoadSetting
	{
		/// <summary>
		/// CSVファイルEMPTY値
		/// </summary>
		private double csvFileEmptyValue = Double.NaN;

		/// <summary>
		/// CSVファイルY値反転フラグ
		/// </summary>
		private bool csvFileInvertY;

		/// <summary>
		/// CSVファイルZ値反転フラグ
		/// </summary>
		private bool csvFileInvertZ;

		/// <summary>
		/// VKファイル読み込み許可
		/// </summary>
		private bool vkFileReadEnable;

		/// <summary>
		/// ZRPファイル読み込み許可
		/// </summary>
		private bool zrpFileReadEnable;

		/// <summary>
		/// 奥多摩ファイル読み込み許可
		/// </summary>
		private bool olympusFileReadEnable;

		/// <summary>
		/// ベース画素サイズ
		/// </summary>
		private int csvFileBasePixelSize = 4000;

		/// <summary>
		/// ZRP読込専用アプリケーションの使用有無
		/// </summary>
		private string zrpFileLoadApplication;

		/// <summary>
        /// M3DStandardFileLoadSetting
        /// </summary>
		public M3DStandardFileLoadSetting()
        {
			double value1;
			if (Double.TryParse(M3DSettingsIni.CsvFileEmptyValue, out value1))
			{
				csvFileEmptyValue = value1;
			}

			bool value2;
			// Boolean.TryParse accepts only "True" or "False" text, in any case, so an INI value
			// of "1" fails here and the flag stays false.
			if (Boolean.TryParse(M3DSettingsIni.CsvFileInvertY, out value2))
			{
				csvFileInvertY = value2;
			}

			bool value3;
			if (Boolean.TryParse(M3DSettingsIni.CsvFileInvertZ, out value3))
			{
				csvFileInvertZ = value3;
			}

			int value4;
			// A missing or non-numeric value, for example "" or "abc", leaves the default of 4000.
			if (Int32.TryParse(M3DSettingsIni.CsvFileBasePixelSize, out value4))
			{
				csvFileBasePixelSize = value4;
			}

			// Stored unparsed; it is "" when the key is missing or Initialize has not run.
			zrpFileLoadApplication = M3DSettingsIni.ZrpFileLoadApplication;

			// value5 is reused for three flags. Only an integer exactly equal to 1 enables a flag;
			// 0, 2 or non-numeric text leaves it false.
			int value5 = 0;
			if (Int32.TryParse(M3DSettingsIni.VKFileReadEnable, out value5))
			{
				if (value5 == 1)
				{
					vkFileReadEnable = true;
				}
			}
			if (Int32.TryParse(M3DSettingsIni.ZrpFileReadEnable, out value5))
			{
				if (value5 == 1)
				{
					zrpFileReadEnable = true;
				}
			}
			if (Int32.TryParse(M3DSettingsIni.OlympusFileReadEnable, out value5))
			{
				if (value5 == 1)
				{
					olympusFileReadEnable = true;
				}
			}
			// Applied last, so the option file turns VK reading on even when the INI value is 0 or
			// missing.
			if (StandardProductInfo.HasOptionFile(StandardOptionFiles.FileVK3))
			{
				vkFileReadEnable = true;
			}
        }

		/// <summary>
		/// CSVファイルEMPTY値
		/// </summary>
		public double CsvFileEmptyValue
		{
			get { return this.csvFileEmptyValue; }
		}

		/// <summary>
		/// CSVファイルY値反転フラグ
		/// </summary>
		public bool CsvFileInvertY
		{
			get { return this.csvFileInvertY; }
		}

		/// <summary>
		/// CSVファイルZ値反転フラグ
		/// </summary>
		public bool CsvFileInvertZ
		{
			get { return this.csvFileInvertZ; }
		}

		/// <summary>
		/// CSVファイルベース画素サイズ
		/// </summary>
		public int CsvFileBasePixelSize
		{
			get { return this.csvFileBasePixelSize; }
		}

		/// <summary>
		/// VKファイル読み込み許可
		/// </summary>
		public bool VKFileReadEnable
		{
			get { return this.vkFileReadEnable; }
			set { this.vkFileReadEnable = value; }
		}

		/// <summary>
		/// ZRPファイル読み込み許可
		/// </summary>
		public bool ZrpFileReadEnable
		{
			get { return this.zrpFileReadEnable; }
			set { this.zrpFileReadEnable = value; }
		}

		/// <summary>
		/// ZRP読込専用アプリケーションの使用有無
		/// </summary>
		public string ZrpFileLoadApplication
		{
			get { return this.zrpFileLoadApplication; }
		}

		/// <summary>
		/// 奥多摩ファイル読込許可
		/// </summary>
		public bool OlympusFileReadEnable
		{
			get { return olympusFileReadEnable; }
			set { olympusFileReadEnable = value; }
		}

	}
}
