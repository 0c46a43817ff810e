/*
 * Runs one pass over the accessories of a Scope (lamps, shutter, aperture stop, filter block
 * cassette, Z drive and presets), printing a heading before each group. Status changes arrive
 * through the single OnStatusChanged handler attached first, with the device index, so each later
 * step can be followed in the output.
 */
using System;
using System.Threading;
using TorsaTro;
using TorsaTroDevice;

namespace TorsaTroExample
{
	/// <summary>
	/// Drives the microscope's accessories through the TorsaTro interop interfaces. Without the
	/// COM server the objects come from the stand-in microscope (stubs/TorsaTroDevice).
	/// </summary>
	internal static class Program
	{
		private static void Main()
		{
			Scope scope = new Scope();
			((_IDevicesEvents_Event)scope).OnStatusChanged += (index, status) => Console.WriteLine("  [device " + index + "] " + status);

			Console.WriteLine("Epi lamp on, two steps brighter, then the camera voltage:");
			EpiLamp epiLamp = scope.EpiLamp;
			epiLamp.On();
			epiLamp.Increase();
			epiLamp.Increase();
			epiLamp.SetVoltageForCamera();

			Console.WriteLine("Dia lamp off:");
			DiaLamp diaLamp = scope.DiaLamp;
			diaLamp.Off();

			Console.WriteLine("Epi shutter opened for 100 ms:");
			EpiShutter shutter = scope.EpiShutter;
			// Sleeping 300 after the timed opening keeps Main from moving on until well past the
			// 100 given to OpenWithTimer.
			shutter.OpenWithTimer(100);
			Thread.Sleep(300);

			Console.WriteLine("Aperture stop one step down, then back to its default:");
			EpiApertureStop aperture = scope.EpiApertureStop;
			aperture.Decrease();
			aperture.SetApertureDefaults();

			Console.WriteLine("Filter blocks mounted:");
			scope.Cassette.Blocks.Add(new FilterBlockDevice(1, "FITC", "EX470/40", "DM495", "BA525/50"));
			scope.Cassette.Blocks.Add(new FilterBlockDevice(2, "TRITC", "EX545/30", "DM570", "BA620/60"));
			// FilterBlocks declares only GetEnumerator, so foreach walks the blocks through the
			// enumerator marshaler and unboxes each item as the FilterBlockData struct.
			FilterBlocks blocks = scope.Cassette.Blocks;
			foreach (FilterBlockData block in blocks)
				Console.WriteLine("  slot " + block.Element.ElementPosition + ": " + block.Element.ElementName + " = " + block.Composition.ExcitationFilter.ElementName + " / " + block.Composition.DichroicMirror.ElementName + " / " + block.Composition.BarrierFilter.ElementName);

			Console.WriteLine("Cassette forward, interlock on, back round past slot 1:");
			FilterBlockCassette cassette = scope.Cassette;
			cassette.Forward();
			// The interlock is enabled after the forward step and before both reverse steps, so
			// only the reverse moves run with it on.
			cassette.EnableInterlock();
			cassette.Reverse();
			cassette.Reverse();

			Console.WriteLine("Z drive: limit the travel, escape, refocus, autofocus:");
			ZDrive z = scope.ZDrive;
			z.MoveAbsolute(45000);
			// CurrentToSoftwareUpperLimit is called at 45000, so the relative move of 2000 aims at
			// 47000, above that position, while 40000 lies below it.
			z.CurrentToSoftwareUpperLimit();
			z.MoveRelative(2000);
			z.MoveAbsolute(40000);
			z.ZEscape();
			z.Refocus();
			z.SearchAF(EnumAfSearch.AfSearchMode1);
			z.InitSoftwareUpperLimit();

			Console.WriteLine("Presets: memorize the Epi level for bright field, change it, apply the presets:");
			Presets presets = scope.Presets;
			// The Epi level is memorized and then lowered with Decrease, so ApplyPresets for
			// bright field has a difference to act on.
			presets.UpdateObservationInfo();
			presets.AdjustMemorizedPresets(EnumAccessory.AccessoryEpiLampVoltage);
			epiLamp.Decrease();
			presets.ApplyPresets(EnumObservationMode.BrightField);
			// IsDefault returns an int, so != 0 turns it into the printed bool; it is read again
			// after SetPresetsToDefault for comparison.
			Console.WriteLine("  memorized Epi level: " + presets.ReadMemorizedPresets(EnumAccessory.AccessoryEpiLampVoltage, EnumObservationMode.BrightField, 1)
				+ ", default: " + presets.ReadDefaultPresets(EnumAccessory.AccessoryEpiLampVoltage, 1)
				+ ", bright field at objective 1 is default: " + (presets.IsDefault(EnumObservationMode.BrightField, 1) != 0));
			presets.SetPresetsToDefault(EnumObservationMode.BrightField, 1);
			Console.WriteLine("  after SetPresetsToDefault, is default: " + (presets.IsDefault(EnumObservationMode.BrightField, 1) != 0));
		}
	}
}
