/*
 * Reads and writes values in one INI file through the Windows private-profile API, with text, int
 * and double overloads. FileName must be set first, because every call passes it to Windows. All
 * reads share one 1024-character buffer, so calls on one instance must not overlap.
 */
using System.Runtime.InteropServices;
using System.Text;
using System;

namespace MiraTo
{
	public class IniFile 
	{
		[DllImport("KERNEL32.DLL")]
		static extern uint 
			GetPrivateProfileString(string lpAppName ,
			string lpKeyName ,
			string lpDefault ,
			StringBuilder lpReturnedString ,
			uint nSize ,
			string lpFileName) ;

		[DllImport("KERNEL32.DLL")]
		static extern uint 
			WritePrivateProfileString(string lpAppName ,
			string lpKeyName ,
			string lpString ,
			string lpFileName) ;

		string fileName = string.Empty;
		StringBuilder buffer = new StringBuilder(1024) ;

		public IniFile() 
		{
		}
		
		public string FileName 
		{
			get{return fileName;}
			set{fileName = value;}
		}

		public string GetValue(string section , string key, string def)
		{
			buffer.Remove(0,buffer.Length);
			// Windows truncates values longer than the buffer capacity.
			GetPrivateProfileString(section,key ,def, buffer, (uint)buffer.Capacity, fileName) ;
			return buffer.ToString();
		}

		public void SetValue(string section , string key , string value)
		{
			WritePrivateProfileString(section,key ,value, fileName) ;
		}

		public int GetValue(string section , string key, int def)
		{
			buffer.Remove(0,buffer.Length);
			// The read uses an empty default, so a missing key fails to parse just like
			// non-numeric text. For example, "12x" or an absent key returns def.
			GetPrivateProfileString(section,key ,"", buffer, (uint)buffer.Capacity, fileName) ;

			try{
				return Int32.Parse(buffer.ToString());
			}
			catch{
				return def;
			}
		}

		public void SetValue(string section , string key , int value)
		{
			SetValue(section,key,value.ToString());
		}

		public double GetValue(string section , string key, double def)
		{
			buffer.Remove(0,buffer.Length);
			GetPrivateProfileString(section,key ,"", buffer, (uint)buffer.Capacity, fileName) ;

			try{
				// Double.Parse here and ToString in SetValue both use the current culture.
				return Double.Parse(buffer.ToString());
			}
			catch{
				return def;
			}
		}

		public void SetValue(string section , string key , double value)
		{
			SetValue(section,key,value.ToString());
		}
	}
}
