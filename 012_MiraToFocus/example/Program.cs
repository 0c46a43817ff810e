/*
 * Runs one focus composition from start to finish: it allocates the unit, initializes it with the
 * temp folder, starts a two-dimensional selection, adds each file, composes, then reads the
 * composed size and terminates. Every native string is an unmanaged UTF-16 copy freed with
 * FreeHGlobal. After allocation, the finally block frees the unit on every path.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.Focus;

namespace FocusExample
{
	/// <summary>
	/// Opens the focus-composition unit, starts a two-dimensional composition, adds the image
	/// files given on the command line at 1 um steps and makes the composed image.
	/// Usage: FocusExample [image files...]
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			VsfErrorCauses cause;
			IntPtr focus = VsFocusAPIDLL.VsfAllocFocusComposition(out cause);
			// A zero handle means allocation failed, and cause tells why.
			if (focus == IntPtr.Zero)
			{
				Console.WriteLine("no focus-composition unit (cause: {0})", cause);
				return 1;
			}

			IntPtr tempDirectory = Marshal.StringToHGlobalUni(System.IO.Path.GetTempPath());
			try
			{
				VsfFocusInitializeParameter init = new VsfFocusInitializeParameter();
				init.TempDirectory = tempDirectory;
				VsfResult result = VsFocusAPIDLL.VsfFocusInitialize(focus, ref init, false);
				Console.WriteLine("initialize: {0}", result);
				if (result != VsfResult.OK)
				{
					return 1;
				}

				VsfFocusComposition2DSelectionParameter selection = new VsfFocusComposition2DSelectionParameter();
				// The matching-area array is given four elements before the structure is passed to
				// the start call.
				selection.AutoPositioningParameter.MatchingAreaLocation = new MiraTo.VsPoint[4];
				Console.WriteLine("start: {0}", VsFocusAPIDLL.VsfFocusStart2DSelection(focus, ref selection));

				for (int i = 0; i < args.Length; i++)
				{
					IntPtr fileName = Marshal.StringToHGlobalUni(args[i]);
					try
					{
						Console.WriteLine("add {0}: {1}", args[i],
							VsFocusAPIDLL.VsfFocusAddImageFileWidthHeight(focus, fileName, i, false, IntPtr.Zero));
					}
					finally
					{
						Marshal.FreeHGlobal(fileName);
					}
				}

				Console.WriteLine("compose: {0}", VsFocusAPIDLL.VsfFocusMakeCompImage(focus, false, IntPtr.Zero));
				int width, height, pixelFormat;
				if (VsFocusAPIDLL.VsfFocusGetCompImageInfo(focus, out width, out height, out pixelFormat) == VsfResult.OK)
				{
					Console.WriteLine("composed image {0}x{1}", width, height);
				}
				// Terminate runs only on this path; a failed initialize returns early and relies
				// on the finally block alone.
				VsFocusAPIDLL.VsfFocusTerminate(focus, false);
			}
			finally
			{
				Marshal.FreeHGlobal(tempDirectory);
				VsFocusAPIDLL.VsfFreeFocusComposition(focus);
			}
			// Returns 0 whatever the add and compose calls reported.
			return 0;
		}
	}
}
