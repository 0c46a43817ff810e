/*
 * Wraps the native 3D mouse library through P/Invoke. The constructor opens a device handle for a
 * window, instance members pass that handle to the native calls, and Dispose closes it. The button
 * number list is queried from the library without a handle and cached for the whole process.
 * Property getters and setters throw InvalidOperationException when the native call reports
 * failure. The event and assignment methods return the native success flag instead.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.M3DApp.Common.Device.D3connexion
{
	internal class D3connexion3DMouse : IDisposable
	{
		#region DllImport
		const string D3xDllName = "D3connexion3DMouse.dll";

		[DllImport(D3xDllName, EntryPoint = "D3xInit")]
		static extern IntPtr D3xInit(IntPtr hWnd, IntPtr appName);

		[DllImport(D3xDllName, EntryPoint = "D3xClose")]
		static extern void D3xClose(IntPtr pD3xHandle);

		[DllImport(D3xDllName, EntryPoint = "D3xGetEvent")]
		static extern bool D3xGetEvent(IntPtr pD3xHandle, int message, IntPtr wParam, IntPtr lParam, ref D3xMouseEvent mouseEvent);

		[DllImport(D3xDllName, EntryPoint = "D3xSetButtonAssignment")]
		static extern bool D3xSetButtonAssignment(IntPtr pD3xHandle, uint buttonNumber, D3xMouseFunctions function);

		[DllImport(D3xDllName, EntryPoint = "D3xGetDeviceInformation")]
		static extern bool D3xGetDeviceInformation(IntPtr pD3xHandle, ref D3xMouseDeviceInformation deviceInfo);

		[DllImport(D3xDllName, EntryPoint = "D3xGetButtonNumbersSize")]
		static extern int D3xGetButtonNumbersSize();

		[DllImport(D3xDllName, EntryPoint = "D3xGetButtonNumbers")]
		static extern void D3xGetButtonNumbers(IntPtr buttonNumbers);

		[DllImport(D3xDllName, EntryPoint = "D3xGetAxesState")]
		static extern bool D3xGetAxesState(IntPtr pD3xHandle, ref D3xMouseAxesState axesState);

		[DllImport(D3xDllName, EntryPoint = "D3xSetAxesState")]
		static extern bool D3xSetAxesState(IntPtr pD3xHandle, ref D3xMouseAxesState axesState);

		[DllImport(D3xDllName, EntryPoint = "D3xGetButtonAssignment")]
		static extern bool D3xGetButtonAssignment(IntPtr pD3xHandle, uint buttonNumber, ref int function);
		#endregion

		public D3connexion3DMouse(IntPtr hWnd, string applicationName)
		{
			IntPtr derivative = IntPtr.Zero;

			try
			{
				// The application name is copied into unmanaged ANSI memory for the native call;
				// finally frees it whether or not D3xInit succeeds.
				derivative = Marshal.StringToHGlobalAnsi(applicationName);
				pD3xHandle = D3xInit(hWnd, derivative);
				// A zero handle means the library could not open the device. This is reported as
				// InvalidOperationException, and no usable object results.
				if (pD3xHandle == IntPtr.Zero)
					throw new InvalidOperationException();
			}
			catch
			{
				pD3xHandle = IntPtr.Zero;
				throw;
			}
			finally
			{
				if (derivative != IntPtr.Zero)
					Marshal.FreeHGlobal(derivative);
			}
		}

		public void Dispose()
		{
			// Closes the handle once; later calls find it zero and do nothing. After that,
			// GetEvent and SetButtonAssignment return false.
			if (pD3xHandle != IntPtr.Zero)
			{
				D3xClose(pD3xHandle);
				pD3xHandle = IntPtr.Zero;
			}
		}

		private IntPtr pD3xHandle = IntPtr.Zero;

		static uint[] buttonNumbers = null;

		public static uint[] ButtonNumbers
		{
			get
			{
				// Filled on first read and reused afterwards, so every instance sees the same
				// array. The count comes from D3xGetButtonNumbersSize, and the native side writes
				// that many ints into a temporary buffer.
				if (buttonNumbers == null)
				{
					int numberOfButtons = D3xGetButtonNumbersSize();

					IntPtr tmpButtonNumbers = IntPtr.Zero;
					try
					{
						tmpButtonNumbers = Marshal.AllocHGlobal(sizeof(int) * numberOfButtons);
						D3xGetButtonNumbers(tmpButtonNumbers);

						int[] intButtonNumbers = new int[numberOfButtons];
						Marshal.Copy(tmpButtonNumbers, intButtonNumbers, 0, numberOfButtons);

						// The ints are converted to the uint button numbers that the assignment
						// calls take.
						buttonNumbers = new uint[numberOfButtons];
						for (int i = 0; i < numberOfButtons; i++)
							buttonNumbers[i] = (uint)intButtonNumbers[i];
					}
					finally
					{
						// The temporary buffer is freed even when the native call or the copy
						// throws.
						if (tmpButtonNumbers != IntPtr.Zero)
						{
							Marshal.FreeHGlobal(tmpButtonNumbers);
							tmpButtonNumbers = IntPtr.Zero;
						}
					}
				}

				return buttonNumbers;
			}
		}

		/// <exception cref="InvalidOperationException">
		/// Thrown when the device information cannot be read.
		/// </exception>
		public D3xMouseDeviceInformation DeviceInformation
		{
			get 
			{
				// A fresh struct is passed by ref for the native side to fill.
				D3xMouseDeviceInformation deviceInfo = new D3xMouseDeviceInformation();
				if (!D3xGetDeviceInformation(pD3xHandle, ref deviceInfo))
					throw new InvalidOperationException();
				return deviceInfo;
			}
		}

		/// <exception cref="InvalidOperationException">
		/// Thrown when the axes state cannot be read or written.
		/// </exception>
		public D3xMouseAxesState AxesState
		{
			get
			{
				D3xMouseAxesState axesState = new D3xMouseAxesState();
				if (!D3xGetAxesState(pD3xHandle, ref axesState))
					throw new InvalidOperationException();
				return axesState;
			}

			set
			{
				// The new state is passed by ref to the native call; failure throws.
				if (!D3xSetAxesState(pD3xHandle, ref value))
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Meant to receive every window message. Returns true when the native layer recognized a
		/// mouse event and filled mouseEvent.
		/// </summary>
		public bool GetEvent(int message, IntPtr wParam, IntPtr lParam, ref D3xMouseEvent mouseEvent)
		{
			if (pD3xHandle == IntPtr.Zero)
				return false;

			return D3xGetEvent(pD3xHandle, message, wParam, lParam, ref mouseEvent);
		}

		public bool SetButtonAssignment(uint buttonNumber, D3xMouseFunctions function)
		{
			if (pD3xHandle == IntPtr.Zero)
				return false;

			return D3xSetButtonAssignment(pD3xHandle, buttonNumber, function);
		}

		public bool GetButtonFunction(uint buttonNumber, ref D3xMouseFunctions function)
		{
			// メーカのコードがバグっているためheaderで定義してあるenumは利用できない。
			int intFunction = -1;
			// The assignment is read into an int and cast to D3xMouseFunctions only when the call
			// succeeds; on failure, function keeps the value passed in.
			bool ret = D3xGetButtonAssignment(pD3xHandle, buttonNumber, ref intFunction);
			if (ret)
			{
				try
				{
					function = (D3xMouseFunctions)intFunction;
				}
				catch
				{
					function = D3xMouseFunctions.Undefined;
				}
			}

			return ret;
		}
	}
}
