using System.Text;
using System;

namespace MiraTo
{
	public static class ByteUtil
	{
		public static string UnicodeBytesToString(byte[] b)
		{
			return ToString(b, Encoding.Unicode, 2);
		}

		public static string AsciiBytesToString(byte[] b)
		{
			return ToString(b, Encoding.ASCII, 1);
		}

		/// <summary>
		/// Trims trailing zero bytes, keeping up to the end of the character that holds the last non-zero byte.
		/// Example: UTF-16 "A" as {0x41,0,0,0} keeps 2 bytes.
		/// </summary>
		static string ToString(byte[] b, Encoding e, int charByte)
		{
			int lastIndex = -1;
			for(int i=b.Length-1; i>=0; i--){
				if(b[i] != 0){
					lastIndex = i;
					break;
				}
			}

			// All zero or empty input is decoded whole.
			if(lastIndex < 0){
				return e.GetString(b);
			}

			int end = Math.Min((lastIndex / charByte + 1) * charByte, b.Length);
			byte[] temp = new byte[end];
			Array.Copy(b, temp, end);

			return e.GetString(temp);
		}
	}
}
