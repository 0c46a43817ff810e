// Stand-in for the MipParam COM controls, which are not had here: the collection of value/text
// pairs (DisplayRawPairCollection) that maps a parameter's raw values to the texts shown for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MIPPARAMLib;

namespace MipParamDevice
{
	/// <summary>
	/// Value/text pairs in the order added. A raw value matches a stored one of equal value,
	/// numbers of any type by their value. A text or value not in the list, or any look-up in an
	/// empty list, fails with the EMIPPAR_ERROR HRESULT.
	/// </summary>
	public class PairList : DisplayRawPairCollection
	{
		private readonly List<DisplayRawPair> pairs = new List<DisplayRawPair>();

		public int Count => pairs.Count;

		public IEnumerator GetEnumerator()
		{
			foreach (DisplayRawPair pair in pairs)
				yield return pair;
		}

		public void Add(object varRawValue, string bstrDisplayString)
		{
			pairs.Add(new DisplayRawPair { DisplayString = bstrDisplayString, RawValue = varRawValue });
		}

		public DisplayRawPairCollection Clone()
		{
			PairList clone = new PairList();
			clone.pairs.AddRange(pairs);
			return clone;
		}

		public object ConvertDisplayStringToRawValue(string bstrDisplay)
		{
			CheckNotEmpty();
			int index = pairs.FindIndex(p => p.DisplayString == bstrDisplay);
			if (index < 0)
				throw Error(EMIPPAR_ERROR.E_NOT_IN_ENUMSET);
			return pairs[index].RawValue;
		}

		public string ConvertRawValueToDisplayString(ref object pvarValue)
		{
			return pairs[ConvertRawValueToIndex(ref pvarValue)].DisplayString;
		}

		/// <summary>The stored raw value equal to the given one, in its stored type.</summary>
		public object LookupRawValue(object varRawValue)
		{
			return pairs[ConvertRawValueToIndex(ref varRawValue)].RawValue;
		}

		public int ConvertRawValueToIndex(ref object pvarValue)
		{
			CheckNotEmpty();
			object value = pvarValue;
			int index = pairs.FindIndex(p => Same(p.RawValue, value));
			if (index < 0)
				throw Error(EMIPPAR_ERROR.E_NOT_IN_ENUMSET);
			return index;
		}

		public object RawValueAt(int index)
		{
			return pairs[index].RawValue;
		}

		private void CheckNotEmpty()
		{
			if (pairs.Count == 0)
				throw Error(EMIPPAR_ERROR.E_ENUMSET_IS_EMPTY);
		}

		private static bool Same(object a, object b)
		{
			return Equals(a, b) || IsNumber(a) && IsNumber(b) && Convert.ToDouble(a) == Convert.ToDouble(b);
		}

		private static bool IsNumber(object value)
		{
			TypeCode code = Convert.GetTypeCode(value);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		/// <summary>The failure a COM call answers with, as its HRESULT.</summary>
		internal static COMException Error(EMIPPAR_ERROR code)
		{
			return new COMException(code.ToString(), (int)code);
		}
	}
}
