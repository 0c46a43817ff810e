/*
 * Builds one enumerated parameter, maps its values to display texts and back, and watches its
 * change events and an advised sink. It then fills the parameter, value/text pair and plain value
 * collections and prints each. All objects are made here in managed code and used through the
 * MIPPARAMLib coclass interfaces, so the casts to Parameter and EventSink depend on the concrete
 * types created in this method.
 */
using System;
using System.Runtime.InteropServices;
using MIPPARAMLib;
using MipParamDevice;

namespace MipParamExample
{
	/// <summary>
	/// Uses parameters, their value lists, events and collections through the MIPPARAMLib interop
	/// interfaces. Without the COM controls the objects come from stubs/MipParamDevice.
	/// </summary>
	internal static class Program
	{
		private static void Main()
		{
			// The parameter starts at the Automatic value; both handlers are attached before
			// EnumAdd and the value changes, so they can report them.
			Parameter exposureMode = new Parameter("Exposure mode", (int)AutoManual.Automatic);
			MipParameter mode = exposureMode;
			mode.Title(out string title);
			((IMipParameterEvents_Event)mode).OnValueChanged += () => Console.WriteLine("  value changed: " + exposureMode.RawValue);
			((IMipParameterEvents_Event)mode).OnInfoChanged += () => Console.WriteLine("  allowed values changed");

			Console.WriteLine(title + ": allowed values");
			mode.EnumAdd((int)AutoManual.Automatic, "Automatic");
			mode.EnumAdd((int)AutoManual.Manual, "Manual");

			Console.WriteLine("Set to \"Manual\":");
			exposureMode.RawValue = mode.ConvertDisplayStringToRawValue("Manual");
			Console.WriteLine("  text " + mode.ConvertRawValueToDisplayString(exposureMode.RawValue) + ", index " + mode.ConvertRawValueToIndex(exposureMode.RawValue) + ", index 0 is " + mode.ConvertIndexToRawValue(0));
			try
			{
				// "Off" was never passed to EnumAdd, so this conversion is expected to fail with a
				// COMException, whose ErrorCode the handler prints as an EMIPPAR_ERROR name.
				mode.ConvertDisplayStringToRawValue("Off");
			}
			catch (COMException e)
			{
				Console.WriteLine("  \"Off\" is refused: " + (EMIPPAR_ERROR)e.ErrorCode);
			}

			Console.WriteLine("A sink advised on the parameter posts once until its flag is reset:");
			IMipParamEventSink sink = null;
			// AdviseAsync fills sink through the ref argument, which must be an EventSink for the
			// cast below; Posted is attached before the value changes so their posts are printed.
			mode.AdviseAsync(0x1234, 0x8001, 7, ref sink);
			((EventSink)sink).Posted += (hWnd, uMsg, wParam) => Console.WriteLine("  posted message 0x" + uMsg.ToString("X") + " (wParam " + wParam + ") to window 0x" + hWnd.ToString("X"));
			// Two changes, then a flag reset, then one more change: the printed posts show which
			// of these changes the sink reported.
			exposureMode.RawValue = 0;
			exposureMode.RawValue = 1;
			sink.ResetValueChangedFlag();
			exposureMode.RawValue = 0;
			// Release comes before Source, so the output shows what the sink is advised on
			// afterwards; the ?? covers a null source.
			exposureMode.Release();
			object source = null;
			sink.Source(ref source);
			Console.WriteLine("  after the parameter is released the sink is advised on " + (source ?? "nothing"));

			Console.WriteLine("Parameters sorted by title:");
			MipParameterCollection parameters = new ParameterList();
			parameters.Add(mode);
			parameters.Add(new Parameter("Gain", 1.5));
			parameters.Add(new Parameter("Binning", 2));
			parameters.Sort(1);
			foreach (IMipParameter parameter in parameters)
			{
				parameter.Title(out string name);
				// Every item added is a Parameter, so the cast for RawValue holds; an item of any
				// other type would throw InvalidCastException.
				Console.WriteLine("  " + name + " = " + parameter.ConvertRawValueToDisplayString(((Parameter)parameter).RawValue));
			}

			Console.WriteLine("Value/text pairs, cloned; a short 1 is looked up as the stored value:");
			DisplayRawPairCollection pairs = new PairList();
			pairs.Add(0, "Off");
			pairs.Add(1, "On");
			DisplayRawPairCollection copy = pairs.Clone();
			foreach (DisplayRawPair pair in copy)
				Console.WriteLine("  " + pair.RawValue + " = " + pair.DisplayString);
			// The key is an Int16, while the pairs were added with int literals; printing the type
			// name shows which value the lookup hands back.
			object stored = copy.LookupRawValue((short)1);
			Console.WriteLine("  found " + stored + " (" + stored.GetType().Name + ")");

			Console.WriteLine("Plain values:");
			VariantCollection values = new ValueList();
			values.Add(1);
			values.Add("two");
			values.Add(3.0);
			foreach (object value in values)
				Console.WriteLine("  " + value);
		}
	}
}
