using System;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// Omron独自のヘッダ情報に関する処理を提供するクラス
	/// </summary>
	internal class OlsImageDescription : IDisposable
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// 
		public OlsImageDescription(string description)
		{
			// Header text is split on '\n' only. Lines between [Description] and [Description End]
			// go verbatim into Comment. Any other line without '=' starts a new section, and the
			// remaining lines are key=value pairs stored under the most recent section.
			string[] descriptions = description.Split('\n');	// ヘッダ情報の行 配列

			descriptionTable = new Hashtable();

			char[] splitLine = new char[] { '=' };	// 行を分割する文字

			StringBuilder commentString;

			Hashtable subList = null;

			bool isComment = false;

			commentString = new StringBuilder();

			for (int i = 0; i < descriptions.Length; i++)
			{
				if (isComment)
				{
					if (descriptions[i].Equals(Section_DescriptionEnd))
					{
						isComment = false;
					}
					else
					{
						// Each line keeps a trailing '\n'. The whole text is trimmed at the end,
						// so leading and trailing blank lines are dropped.
						commentString.Append(descriptions[i]);
						commentString.Append("\n");
					}
				}
				else if (descriptions[i] != "")
				{
					string[] line = descriptions[i].Split(splitLine);
					if (line.Length < 2)
					{
						// [Description] is recognised only as an exact whole line and gets no
						// table of its own.
						if (descriptions[i].Equals(Section_Description))
						{
							isComment = true;
						}
						else
						{
							subList = new Hashtable();

							if (!descriptionTable.ContainsKey(descriptions[i]))
							{
								descriptionTable.Add(descriptions[i], subList);
							}
						}
					}
					else
					{
						// Key and value are trimmed; text after a second '=' is not kept.
						string key = line[0].Trim();
						string value = line[1].Trim();

						// A section header must come before the first key=value line, because
						// subList is null until then. A repeated key in a section overwrites the
						// earlier value.
						subList[key] = value;
					}
				}
			}

			this.comment = commentString.ToString().Trim();
		}

		#endregion

		#region 定数

		/// <summary>
		/// [Version Info]の文字列を取得する。
		/// </summary>
		public static string Section_VersionInfo
		{
			// Section names include the square brackets because headers are matched as whole
			// lines.
			get
			{
				return "[Version Info]";
			}
		}

		/// <summary>
		/// [Acquisition Parameters]の文字列を取得する
		/// </summary>
		public static string Section_AcquisitionParameters
		{
			get
			{
				return "[Acquisition Parameters]";
			}
		}

		/// <summary>
		/// [Acquisition Parameters 2]の文字列を取得する
		/// </summary>
		public static string Section_AcquisitionParameters2
		{
			get
			{
				return "[Acquisition Parameters 2]";
			}
		}

		/// <summary>
		/// [Data 2 Info]の文字列を取得する。
		/// </summary>
		public static string Section_Data2Info
		{
			get
			{
				return "[Data 2 Info]";
			}
		}

		/// <summary>
		/// [Extended Acquire Conditions]の文字列を取得する。
		/// </summary>
		public static string Section_ExtendedAcquireConditions
		{
			get
			{
				return "[Extended Acquire Conditions]";
			}
		}

		/// <summary>
		/// [Multi Level Gain]の文字列を取得する。
		/// </summary>
		public static string Section_MultiLevelGain
		{
			get
			{
				return "[Multi Level Gain]";
			}
		}

		/// <summary>
		/// [Description]の文字列を取得する。
		/// </summary>
		public static string Section_Description
		{
			get
			{
				return "[Description]";
			}
		}

		/// <summary>
		/// [Description End]の文字列を取得する
		/// </summary>
		public static string Section_DescriptionEnd
		{
			get
			{
				return "[Description End]";
			}
		}

		#endregion

		#region 定数(キー)

		/// <summary>
		/// FileVersion
		/// </summary>
		public static string Key_FileVersion
		{
			// Keys are looked up case-sensitively, with inner spaces exact, against the trimmed
			// text before '='.
			get
			{
				return "File Version";
			}
		}
		
		/// <summary>
		/// ColorExtend
		/// </summary>
		public static string Key_ColorExtend
		{
			get
			{
				return "Color Extend";
			}
		}

		/// <summary>
		/// Color Extend Path
		/// </summary>
		public static string Key_ColorExtendPath
		{
			get
			{
				return "Color Extend Path";
			}
		}

		/// <summary>
		/// キャリブレーション値XY
		/// </summary>
		public static string Key_XYConvertValue
		{
			get
			{
				return "XY Convert Value";
			}
		}

		/// <summary>
		/// キャリブレーション値Z
		/// </summary>
		public static string Key_ZConvertValue
		{
			get
			{
				return "Z Convert Value";
			}
		}

		/// <summary>
		/// Magnification
		/// </summary>
		public static string Key_Magnification
		{
			get
			{
				return "Magnification";
			}
		}

		/// <summary>
		/// Zoom Size
		/// </summary>
		public static string Key_ZoomSize
		{
			get
			{
				return "Zoom Size";
			}
		}

		/// <summary>
		/// Multi Level Gain
		/// </summary>
		public static string Key_MultiLevelGain
		{
			get
			{
				return "Multi Level Gain";
			}
		}

		/// <summary>
		/// PMT Voltage Ch1
		/// </summary>
		public static string Key_PMTVoltageCh1
		{
			get
			{
				return "PMT Voltage Ch1";
			}
		}

		/// <summary>
		/// PMT Voltage Ch1_E
		/// </summary>
		public static string Key_PMTVoltageCh1_E
		{
			get
			{
				return "PMT Voltage Ch1_E";
			}
		}

		/// <summary>
		/// Confcal
		/// </summary>
		public static string Key_Confcal
		{
			get
			{
				return "Confcal";
			}
		}

		/// <summary>
		/// Scan Mode
		/// </summary>
		public static string Key_ScanMode
		{
			get
			{
				return "Scan Mode";
			}
		}

		/// <summary>
		/// Real Lower Pos
		/// </summary>
		public static string Key_RealLowerPos
		{
			get
			{
				return "Real Lower Pos";
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// コメントを取得する。
		/// </summary>
		public string Comment
		{
			get
			{
				return comment;
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 整数値を取得する。
		/// </summary>
		/// <param name="section">セクション</param>
		/// <param name="key">キー</param>
		public int GetInt(string section, string key)
		{
			// A missing key reaches Convert as null, which yields 0 rather than an exception.
			// Non-numeric text throws FormatException.
			return Convert.ToInt32(GetString(section, key));
		}

		/// <summary>
		/// 浮動小数点値を取得する。
		/// </summary>
		/// <param name="section">セクション</param>
		/// <param name="key">キー</param>
		public double GetDouble(string section, string key)
		{
			// The same null-to-0 rule applies. Parsing follows the current culture's number
			// format.
			return Convert.ToDouble(GetString(section, key));
		}

		/// <summary>
		/// 文字列値を取得する。
		/// </summary>
		/// <param name="section">セクション</param>
		/// <param name="key">キー</param>
		public string GetString(string section, string key)
		{
			// The section must exist; otherwise the cast table is null and the lookup throws
			// NullReferenceException. A missing key returns null.
			return (string)((Hashtable)descriptionTable[section])[key];
		}

		#endregion

		#region IDisposable メンバ

		/// <summary>
		/// 全てのリソースを解放する。
		/// </summary>
		private void ReleaseResources()
		{
		}

		///--------------------------------------------------
		///  <summary>
		///  このオブジェクトが使用しているすべてのリソースを解放する。
		///  </summary>
		///  <param name="disposing">
		///  マネージ リソースとアンマネージ リソースを解放するには true を指定する。
		///  アンマネージ リソースのみを解放するには false を指定する。
		///  </param>
		///--------------------------------------------------
		protected virtual void Dispose(
			[MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if(disposing)
			{
				this.ReleaseResources();
			}
		}

		///--------------------------------------------------
		///  <summary>
		///  アプリケーションが、プログラムで使用している
		///  アンマネージドリソースを解放するために呼び出す。
		///  </summary>
		///--------------------------------------------------
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		private Hashtable descriptionTable;		// Omron独自文字列Hashtable
		private string comment;                 // システム情報
	}
}
