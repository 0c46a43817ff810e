// Stand-in for the MipParam COM controls, which are not had here: a parameter holding a value,
// with an optional list of allowed values. It serves as MipParameter, MipParamMember and
// MipParamCtrl, which have the same members.
using System;
using System.Globalization;
using MIPPARAMLib;

namespace MipParamDevice
{
	/// <summary>
	/// A titled parameter. RawValue is its value (the default member); once values have been
	/// added with EnumAdd, only those are allowed. A change of value raises OnValueChanged, a
	/// change of the allowed values OnInfoChanged.
	/// </summary>
	public class Parameter : MipParamCtrl, MipParameter, MipParamMember
	{
		private readonly string title;
		private object rawValue;
		private PairList enumSet = new PairList();

		public event IMipParameterEvents_OnValueChangedEventHandler OnValueChanged;

		public event IMipParameterEvents_OnInfoChangedEventHandler OnInfoChanged;

		public event IMipParameterEvents_DisconnectEventHandler Disconnect;

		public Parameter(string title, object rawValue)
		{
			this.title = title;
			this.rawValue = rawValue;
		}

		public object RawValue
		{
			get { return rawValue; }
			set
			{
				if (enumSet.Count > 0)
					value = enumSet.LookupRawValue(value);
				rawValue = value;
				OnValueChanged?.Invoke();
			}
		}

		/// <summary>Empties the value and the allowed values.</summary>
		public void ClearParam()
		{
			rawValue = null;
			enumSet = new PairList();
			OnInfoChanged?.Invoke();
			OnValueChanged?.Invoke();
		}

		public object ConvertDisplayStringToRawValue(string bstrDisplay)
		{
			return enumSet.ConvertDisplayStringToRawValue(bstrDisplay);
		}

		/// <summary>The allowed value's text, or the value itself as text when there is no list.</summary>
		public string ConvertRawValueToDisplayString(object varValue)
		{
			if (enumSet.Count == 0)
				return Convert.ToString(varValue, CultureInfo.InvariantCulture);
			return enumSet.ConvertRawValueToDisplayString(ref varValue);
		}

		public void EnumAdd(object varRawValue, string bstrDisplayString)
		{
			enumSet.Add(varRawValue, bstrDisplayString);
			OnInfoChanged?.Invoke();
		}

		/// <summary>
		/// Advises the sink (a new one when pLink is null) on this parameter, to be told by the
		/// message uMsg with wParam to the window hWnd.
		/// </summary>
		public void AdviseAsync(int hWnd, int uMsg, int wParam, ref IMipParamEventSink pLink)
		{
			if (pLink == null)
				pLink = new EventSink();
			pLink.Advise(this, hWnd, uMsg, wParam);
		}

		public void Title(out string pVal)
		{
			pVal = title;
		}

		public int ConvertRawValueToIndex(object varValue)
		{
			return enumSet.ConvertRawValueToIndex(ref varValue);
		}

		public object ConvertIndexToRawValue(int iIndex)
		{
			return enumSet.RawValueAt(iIndex);
		}

		/// <summary>The parameter goes away: every listener is told to let go of it.</summary>
		public void Release()
		{
			Disconnect?.Invoke();
		}
	}
}
