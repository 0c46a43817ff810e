// Stand-in for the MipParam COM controls, which are not had here: the event sink that tells a
// window of a parameter's changes. There are no windows here, so its message is the Posted event.
using System;
using MIPPARAMLib;

namespace MipParamDevice
{
	/// <summary>
	/// Sink advised on one parameter. The first value (or info) change posts the message and
	/// sets a flag; later changes post nothing until the flag is reset. Disconnect unadvises.
	/// </summary>
	public class EventSink : MipParamEventSink, IMipParamEventSink
	{
		private object source;
		private int hWnd;
		private int uMsg;
		private int wParam;

		/// <summary>Stands for the window message: hWnd, uMsg, wParam.</summary>
		public event Action<int, int, int> Posted;

		public bool ValueChanged { get; private set; }

		public bool InfoChanged { get; private set; }

		public void Advise(object piuSource, int hWnd, int uMsg, int wParam)
		{
			UnAdvise();
			IMipParameterEvents_Event events = (IMipParameterEvents_Event)piuSource;
			events.OnValueChanged += OnValueChanged;
			events.OnInfoChanged += OnInfoChanged;
			events.Disconnect += Disconnect;
			source = piuSource;
			this.hWnd = hWnd;
			this.uMsg = uMsg;
			this.wParam = wParam;
		}

		public void UnAdvise()
		{
			if (source == null)
				return;
			IMipParameterEvents_Event events = (IMipParameterEvents_Event)source;
			events.OnValueChanged -= OnValueChanged;
			events.OnInfoChanged -= OnInfoChanged;
			events.Disconnect -= Disconnect;
			source = null;
		}

		public void OnValueChanged()
		{
			if (ValueChanged)
				return;
			ValueChanged = true;
			Posted?.Invoke(hWnd, uMsg, wParam);
		}

		public void OnInfoChanged()
		{
			if (InfoChanged)
				return;
			InfoChanged = true;
			Posted?.Invoke(hWnd, uMsg, wParam);
		}

		public void Disconnect()
		{
			UnAdvise();
		}

		public void ResetValueChangedFlag()
		{
			ValueChanged = false;
		}

		public void ResetInfoChangedFlag()
		{
			InfoChanged = false;
		}

		public void Source(ref object pVal)
		{
			pVal = source;
		}
	}
}
