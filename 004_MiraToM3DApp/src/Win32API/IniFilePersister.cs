/*
 * Reads and writes typed settings in an INI file by section and key through the Kernel32
 * profile-string calls. Every typed reader calls the string ReadValue with a null default, parses
 * the text, and on any failure returns the caller's default; every typed writer formats its value
 * as text and calls the string WriteValue. The path from the constructor or FileName is used by
 * each call. Formats pair up between reader and writer: byte is stored in hex, Point and Size as
 * two comma-separated integers, Rectangle as four.
 */
using System;
using System.IO;
using System.Text;

namespace MiraTo.M3DApp.Win32API
{
	//------------------------------------------------------------
	/// <summary>
	/// アプリケーションの設定を記憶するのにINIファイルを使う。
	/// 読み込み・書き込みのメソッド実装
	/// </summary>
	//------------------------------------------------------------
	public class IniFilePersister
	{
		//------------------------------------------------------------
		// ファイルのパス名
		private string strFileName_ = String.Empty;
		//------------------------------------------------------------


		//------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//------------------------------------------------------------
		public	IniFilePersister()
		{
		}

		//------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="strFileName">ini ファイル名</param>
		//------------------------------------------------------------
		public IniFilePersister(string strFileName)
		{
			// Only stores the path; the file need not exist until something is read.
			FileName = strFileName;
		}


		//------------------------------------------------------------
		/// <summary>
		/// ファイル名プロパティー
		/// </summary>
		//------------------------------------------------------------
		public string FileName
		{
			set
			{
				// Not checked; the value is handed as-is to every read and write.
				strFileName_ = value;
			}
			get
			{
				return	strFileName_;
			}
		}

		//------------------------------------------------------------
		/// <summary>
		/// 読み込み可かどうか調べる
		/// </summary>
		//------------------------------------------------------------
		public bool CanRead
		{
			get
			{
				// Stays false for a null or empty name.
				bool bResult = false;

				if ((strFileName_ != null) && (strFileName_.Length > 0))
				{
					// FileInfo throws for a malformed path; the catch turns that into false
					// instead of an exception.
					try
					{
						FileInfo fileInfo = new System.IO.FileInfo(strFileName_);
						// Checks existence only, so true does not mean opening the file will
						// succeed.
						if (fileInfo.Exists)
						{
							bResult = true;
						}
					}
					catch
					{
					}
				}

				return bResult;
			}
		}



		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから文字列の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="strDefValue">デフォルト値</param>
		/// <returns>文字列値</returns>
		//------------------------------------------------------------
		public string ReadValue(string strSection, string strKey, string strDefValue)
		{
			// Returned unchanged when the file does not exist or the call throws.
			string	strResult = strDefValue;
			uint	uiGetResult;

			try
			{
				// Checked first so a missing file returns strDefValue itself; the typed readers
				// pass null here and use the null to skip parsing.
				if (File.Exists(strFileName_))
				{
					// The capacity, 1024 characters, is also passed as the size limit, so a stored
					// value longer than that cannot come back whole.
					StringBuilder	sbTemp = new StringBuilder(1024);

					// iniファイルから取得
					uiGetResult = Kernel32.GetPrivateProfileString(strSection , strKey , strDefValue , sbTemp , (uint)sbTemp.Capacity , strFileName_ );

					// 戻り値がバッファサイズ以内の場合のみ取得値を使う
					if (uiGetResult <= (uint)sbTemp.Capacity)
					{
						// When the key is missing from an existing file, the buffer holds the
						// default that was passed to the call.
						strResult = sbTemp.ToString();
					}
				}
			}
			catch {}

			return	strResult;
		}

		

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから 8 ビット符号付き整数の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="sbDefValue">デフォルト値</param>
		/// <returns>8 ビット符号付き整数値</returns>
		//------------------------------------------------------------
		public sbyte ReadValue(string strSection, string strKey, sbyte sbDefValue)
		{
			sbyte	sbResult = sbDefValue;

			try
			{
				// A missing file gives null and the parse is skipped. Any text that is not a valid
				// sbyte, such as an empty value or 200, makes Parse throw and the default is kept.
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					sbResult = sbyte.Parse(strValue);
				}
			}
			catch
			{
			}

			return	sbResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから 16 ビット符号付き整数の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="sDefValue">デフォルト値</param>
		/// <returns>16 ビット符号付き整数値</returns>
		//------------------------------------------------------------
		public short ReadValue(string strSection, string strKey, short sDefValue)
		{
			short	sResult = sDefValue;

			try
			{
				// Same pattern as the sbyte reader; 40000 is out of range for short and falls back
				// to sDefValue.
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					sResult = short.Parse(strValue);
				}
			}
			catch
			{
			}

			return	sResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから 32 ビット符号付き整数の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="iDefValue">デフォルト値</param>
		/// <returns>32 ビット符号付き整数値</returns>
		//------------------------------------------------------------
		public int ReadValue(string strSection, string strKey, int iDefValue)
		{
			int		iResult = iDefValue;

			try
			{
				// int.Parse uses the current culture and allows surrounding spaces and a sign, so
				// " -12 " reads as -12, while 1.5 throws and iDefValue is returned.
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					iResult = int.Parse(strValue);
				}
			}
			catch
			{
			}

			return	iResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから 64 ビット符号付き整数の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="lDefValue">デフォルト値</param>
		/// <returns>64 ビット符号付き整数値</returns>
		//------------------------------------------------------------
		public long ReadValue(string strSection, string strKey, long lDefValue)
		{
			long	lResult = lDefValue;

			try
			{
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					// Text beyond the long range, such as a twenty-digit number, throws an
					// overflow that the empty catch turns into lDefValue.
					lResult = long.Parse(strValue);
				}
			}
			catch
			{
			}

			return	lResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから 8 ビット符号なし整数の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="bytDefValue">デフォルト値</param>
		/// <returns>8 ビット符号なし整数値</returns>
		//------------------------------------------------------------
		public byte ReadValue(string strSection, string strKey, byte bytDefValue)
		{
			byte	bytResult = bytDefValue;

			try
			{
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					// Parsed as hex to match WriteValue(byte): 200 is stored as c8 and reads back
					// as 200, while a hand-written 20 reads as 32.
					bytResult = byte.Parse(strValue, System.Globalization.NumberStyles.HexNumber);
				}
			}
			catch
			{
			}

			return	bytResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから 16 ビット符号なし整数の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="usDefValue">デフォルト値</param>
		/// <returns>16 ビット符号なし整数値</returns>
		//------------------------------------------------------------
		public ushort ReadValue(string strSection, string strKey, ushort usDefValue)
		{
			ushort	usResult = usDefValue;

			try
			{
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					// Decimal, unlike the byte reader; -1 is out of range for ushort and gives
					// usDefValue.
					usResult = ushort.Parse(strValue);
				}
			}
			catch
			{
			}

			return	usResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから 32 ビット符号なし整数の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="uiDefValue">デフォルト値</param>
		/// <returns>32 ビット符号なし整数値</returns>
		//------------------------------------------------------------
		public uint ReadValue(string strSection, string strKey, uint uiDefValue)
		{
			uint	uiResult = uiDefValue;

			try
			{
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					// Decimal text only; 4294967296 is one past the uint range and gives
					// uiDefValue.
					uiResult = uint.Parse(strValue);
				}
			}
			catch
			{
			}

			return	uiResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから 64 ビット符号なし整数の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="ulDefValue">デフォルト値</param>
		/// <returns>64 ビット符号なし整数値</returns>
		//------------------------------------------------------------
		public ulong ReadValue(string strSection, string strKey, ulong ulDefValue)
		{
			ulong	ulResult = ulDefValue;

			try
			{
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					// Decimal, like the other unsigned readers apart from byte; a minus sign or
					// non-digit text gives ulDefValue.
					ulResult = ulong.Parse(strValue);
				}
			}
			catch
			{
			}

			return	ulResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから ブール値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="bDefValue">デフォルト値</param>
		/// <returns>ブール値</returns>
		//------------------------------------------------------------
		public bool ReadValue(string strSection, string strKey, bool bDefValue)
		{
			bool	bResult = bDefValue;

			try
			{
				string	strValue = ReadValue(strSection, strKey, null);
				if (null != strValue)
				{
					// bool.Parse accepts True or False in any letter case, with surrounding
					// spaces, which is what WriteValue(bool) stores; 1 or yes throws and bDefValue
					// is returned.
					bResult = bool.Parse(strValue);
				}
			}
			catch
			{
			}

			return	bResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから double型の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="dDefValue">デフォルト値</param>
		/// <returns>double型の値</returns>
		//------------------------------------------------------------
		public double ReadValue(string strSection,string strKey,double dDefValue)
		{
			double dResult = dDefValue;

			try
			{
				string strValue = ReadValue(strSection,strKey,null);
				if (null != strValue)
				{
					// Parsing here and ToString in WriteValue(double) both use the current
					// culture, so under a comma decimal separator 1.5 is stored and read as 1,5.
					dResult = double.Parse(strValue);
				}
			}
			catch
			{
			}

			return	dResult;
		}
		
		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから float型の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="fDefValue">デフォルト値</param>
		/// <returns>float型の値</returns>
		//------------------------------------------------------------
		public float ReadValue(string strSection,string strKey,float fDefValue)
		{
			float fResult = fDefValue;

			try
			{
				string strValue = ReadValue(strSection,strKey,null);
				if (null != strValue)
				{
					// Same culture rule as the double reader; text that is not a number gives
					// fDefValue.
					fResult = float.Parse(strValue);
				}
			}
			catch
			{
			}

			return	fResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから decimal型の値を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="decDefValue">デフォルト値</param>
		/// <returns>decimal型の値</returns>
		//------------------------------------------------------------
		public decimal ReadValue(string strSection,string strKey,decimal decDefValue)
		{
			decimal decResult = decDefValue;

			try
			{
				string strValue = ReadValue(strSection,strKey,null);
				if (null != strValue)
				{
					// Default decimal parsing takes a sign, thousands separators and a decimal
					// point but no exponent, so 1e3 gives decDefValue.
					decResult = decimal.Parse(strValue);
				}
			}
			catch
			{
			}

			return	decResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから列挙型を取得する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="enmDefValue">エラー時のデフォルト値</param>
		/// <param name="type">列挙型情報</param>
		/// <param name="bIgnoreCase">読み込み時の大文字/小文字の区別(同じならTrue,違うならFalse)</param>
		/// <returns>指定した列挙型の定数</returns>
		//------------------------------------------------------------
		public Enum ReadValue(string strSection,string strKey,Enum enmDefValue,Type type,bool bIgnoreCase)
		{
			Enum enmResult = enmDefValue;

			try
			{
				string strValue = ReadValue(strSection,strKey,null);
				if (null != strValue)
				{
					// Enum.Parse takes a member name, comma-separated names for flag values, or a
					// numeric string, which is accepted even when no declared member has that
					// value; bIgnoreCase controls name matching.
					enmResult = (Enum)Enum.Parse(type,strValue,bIgnoreCase);
				}
			}
			catch
			{
				// Same result as falling through, since enmResult still holds the default at this
				// point.
				return enmDefValue;
			}

			return	enmResult;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから拡張した型の値を取得する(デフォルト値指定あり)
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="def">iniファイルから値が取得できない時に返す値</param>
		/// <param name="conv">拡張した型の変換オブジェクト.</param>
		/// <returns>指定した拡張した型の値</returns>
		//------------------------------------------------------------
		public object ReadValue(string strSection,string strKey,object def,IIniFileValueConverter conv)
		{
			// No try here: the converter gets null when the file is missing and the stored text
			// otherwise, and decides itself when to return def; exceptions from conv reach the
			// caller.
			return conv.ToObject(ReadValue(strSection,strKey,null),def);
		}
	

		
		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから拡張した型の値を取得する(デフォルト値指定あり)
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="defValue">iniファイルから値が取得できない時に返す値</param>
		/// <returns>指定した拡張した型の値</returns>
		/// <remarks>値にカンマが区切りで2つ数値が指定されていないとデフォルト値が返る</remarks>
		//------------------------------------------------------------
		public System.Drawing.Point ReadValue(string strSection,string strKey,System.Drawing.Point defValue)
		{
			try
			{
				string strValue = ReadValue(strSection,strKey,null);
				// Null, from a missing file, and empty text, from a missing key, both give
				// defValue.
				if (string.IsNullOrEmpty(strValue))
				{
					return defValue;
				}
				
				// 10,20 splits into two parts and becomes Point(10, 20); 10,20,30 has three parts
				// and gives defValue.
				string[] values = strValue.Split(new char[]{','});
				if (2 != values.Length)
				{
					return defValue;	// 整数値が2つ無い場合はデフォルト値を返す
				}
				
				int x;
				// TryParse allows surrounding spaces, so 10, 20 with a space still reads as (10,
				// 20).
				if (!int.TryParse(values[0],out x))
				{
					return defValue;	// xが変換不能ならデフォルト値を返す
				}
				
				int y;
				if (!int.TryParse(values[1],out y))
				{
					return defValue;	// yが変換不能ならデフォルト値を返す
				}
				return new System.Drawing.Point(x,y);
			}
			catch
			{
			}
			// Reached only when something in the block throws; every parse outcome above returns
			// on its own.
			return defValue;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから拡張した型の値を取得する(デフォルト値指定あり)
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="defValue">iniファイルから値が取得できない時に返す値</param>
		/// <returns>指定した拡張した型の値</returns>
		/// <remarks>値にカンマが区切りで2つ数値が指定されていないとデフォルト値が返る</remarks>
		//------------------------------------------------------------
		public System.Drawing.Size ReadValue(string strSection,string strKey,System.Drawing.Size defValue)
		{
			try
			{
				string strValue = ReadValue(strSection,strKey,null);
				if (string.IsNullOrEmpty(strValue))
				{
					return defValue;
				}
				
				// Same format as Point in width, height order: 640,480 gives Size(640, 480).
				// Negative numbers parse too, with no check for a positive size.
				string[] values = strValue.Split(new char[]{','});
				if (2 != values.Length)
				{
					return defValue;	// 整数値が2つ無い場合はデフォルト値を返す
				}
				
				int width;
				if (!int.TryParse(values[0],out width))
				{
					return defValue;	// widthが変換不能ならデフォルト値を返す
				}
				
				int height;
				if (!int.TryParse(values[1],out height))
				{
					return defValue;	// heightが変換不能ならデフォルト値を返す
				}
				return new System.Drawing.Size(width,height);
			}
			catch
			{
			}
			return defValue;
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルから拡張した型の値を取得する(デフォルト値指定あり)
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="defValue">iniファイルから値が取得できない時に返す値</param>
		/// <returns>指定した拡張した型の値</returns>
		/// <remarks>値にカンマが区切りで4つ数値が指定されていないとデフォルト値が返る</remarks>
		//------------------------------------------------------------
		public System.Drawing.Rectangle ReadValue(string strSection,string strKey,System.Drawing.Rectangle defValue)
		{
			try
			{
				string strValue = ReadValue(strSection,strKey,null);
				if (string.IsNullOrEmpty(strValue))
				{
					return defValue;
				}
				
				string[] values = strValue.Split(new char[]{','});
				// Four fields in x, y, width, height order, matching WriteValue(Rectangle):
				// 0,0,800,600 gives a rectangle at the origin 800 wide and 600 high.
				if (4 != values.Length)
				{
					return defValue;	// 整数値が4つ無い場合はデフォルト値を返す
				}
				
				int x;
				if (!int.TryParse(values[0],out x))
				{
					return defValue;	// xが変換不能ならデフォルト値を返す
				}
				
				int y;
				if (!int.TryParse(values[1],out y))
				{
					return defValue;	// yが変換不能ならデフォルト値を返す
				}

				int width;
				if (!int.TryParse(values[2],out width))
				{
					return defValue;	// widthが変換不能ならデフォルト値を返す
				}
				
				int height;
				if (!int.TryParse(values[3],out height))
				{
					return defValue;	// heightが変換不能ならデフォルト値を返す
				}
				return new System.Drawing.Rectangle(x,y,width,height);
			}
			catch
			{
			}
			return defValue;
		}
	


		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに文字列の値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="strValue">文字列値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,string strValue)
		{
			// Every typed writer ends here; the bool from Kernel32.WritePrivateProfileString is
			// passed back unchanged, with no exception handling.
			return Kernel32.WritePrivateProfileString(strSection,strKey,strValue,strFileName_);
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに 8 ビット符号付き整数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="sbValue">8 ビット符号付き整数値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection ,string strKey ,sbyte sbValue)
		{
			// Decimal text in the current culture, the form ReadValue(sbyte) parses back.
			return WriteValue(strSection,strKey,sbValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに 16 ビット符号付き整数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="sValue">16 ビット符号付き整数値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,short sValue)
		{
			return WriteValue(strSection,strKey,sValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに 32 ビット符号付き整数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="iValue">32 ビット符号付き整数値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,int iValue)
		{
			// Decimal text, so -12 is stored as -12 and read back by int.Parse.
			return WriteValue(strSection,strKey,iValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに 64 ビット符号付き整数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="lValue">64 ビット符号付き整数値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,long lValue)
		{
			return WriteValue(strSection,strKey,lValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに 8 ビット符号なし整数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="bytValue">8 ビット符号なし整数値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,byte bytValue)
		{
			// Lowercase hex without padding: 10 becomes a and 255 becomes ff, which
			// ReadValue(byte) parses back as hex.
			return WriteValue(strSection,strKey,bytValue.ToString("x"));
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに 16 ビット符号なし整数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="usValue">16 ビット符号なし整数値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,ushort usValue)
		{
			return WriteValue(strSection,strKey,usValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに 32 ビット符号なし整数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="uiValue">32 ビット符号なし整数値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,uint uiValue)
		{
			return WriteValue(strSection,strKey,uiValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに 64 ビット符号なし整数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="ulValue">64 ビット符号なし整数値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,ulong ulValue)
		{
			return WriteValue(strSection,strKey,ulValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルにブール値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="bValue">ブール値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,bool bValue)
		{
			return WriteValue(strSection,strKey,bValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに double型の数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="dValue">値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,double dValue)
		{
			// Uses the current culture's decimal separator, which ReadValue(double) also expects.
			return WriteValue(strSection,strKey,dValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに float型の数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="fValue">値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,float fValue)
		{
			return WriteValue(strSection,strKey,fValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに decimal型の数値を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="decValue">値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,decimal decValue)
		{
			return WriteValue(strSection,strKey,decValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに列挙型の定数を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="enmValue">列挙型の値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,Enum enmValue)
		{
			// Writes the member name, comma-joined names for a flags combination, or the number
			// when no member matches; ReadValue(Enum) accepts each of these.
			return WriteValue(strSection,strKey,enmValue.ToString());
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに拡張した型を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="val">拡張した型の値</param>
		/// <param name="conv">保存形式オブジェクト</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,object val,IIniFileValueConverter conv)
		{
			try
			{
				// Any exception, from the converter or from the write, becomes false, whereas the
				// converter reader lets exceptions through.
				return WriteValue(strSection,strKey,conv.ToKeyValue(val));
			}
			catch
			{
				return false;
			}
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに拡張した型を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="value">拡張した型の値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,System.Drawing.Point value)
		{
			// Point(10, 20) is stored as 10,20, the two-field form ReadValue(Point) splits on
			// commas.
			return WriteValue(strSection,strKey,string.Format("{0},{1}",value.X,value.Y));
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに拡張した型を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="value">拡張した型の値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,System.Drawing.Size value)
		{
			// Width then height, so Size(640, 480) is stored as 640,480 for ReadValue(Size).
			return WriteValue(strSection,strKey,string.Format("{0},{1}",value.Width,value.Height));
		}

		//------------------------------------------------------------
		/// <summary>
		/// iniファイルに拡張した型を保存する
		/// </summary>
		/// <param name="strSection">セクション</param>
		/// <param name="strKey">キー</param>
		/// <param name="value">拡張した型の値</param>
		/// <returns>成功ならTrue,失敗ならFalse</returns>
		//------------------------------------------------------------
		public bool WriteValue(string strSection,string strKey,System.Drawing.Rectangle value)
		{
			// Stored as x,y,width,height, the four-field order ReadValue(Rectangle) expects.
			return WriteValue(strSection,strKey,string.Format("{0},{1},{2},{3}",value.X,value.Y,value.Width,value.Height));
		}
	}
}
