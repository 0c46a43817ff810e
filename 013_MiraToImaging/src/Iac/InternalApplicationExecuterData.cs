/*
 * Converts an ApplicationExecuterData into the packed struct that the native launch and transfer
 * calls expect. Each non-null string is copied into unmanaged UTF-16 memory, while the window
 * handle, flags and wait time are copied as they are. This object owns that memory until Dispose
 * frees it. The transfer and executer classes therefore create it in a using block around a single
 * native call.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	internal class InternalApplicationExecuterData : IDisposable
	{
		[StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
		internal struct VsiExecuterApplicationData
		{
			public IntPtr ApplicationPath;	// アプリケーションのパス
			public IntPtr CommandArgs;		// 起動引数
			public IntPtr ClassName;		// ウィンドウのクラス名
			public IntPtr PropName;			// ウィンドウの本名
			public IntPtr RemoveHWND;		// 起動したアプリケーションのウインドウハンドルに対して PostMessage(WM_CLOSE) を送る。
			public bool ShowWindow;			// アプリケーションのウィンドウを表示するならtrue
			public bool Synchronize;		// 終了を待つなら True
			public int WaitTime;			// ウィンドウが作成されるまで待つ時間(ms)
		}

		internal	VsiExecuterApplicationData data;

        public unsafe InternalApplicationExecuterData(ApplicationExecuterData appExecData)
		{
			string appPath		= appExecData.ApplicationPath;
			string commandArgs	= appExecData.CommandArgs;
			string className	= appExecData.ClassName;
			string propName		= appExecData.PropName;

			// Zeroing the struct first leaves the pointer for any null string at IntPtr.Zero,
			// which Dispose relies on to decide what to free.
			fixed (VsiExecuterApplicationData* tmp = &data)
			{
				 MiraTo.Win32.Kernel32.ZeroMemory(tmp, (uint)sizeof(VsiExecuterApplicationData));
			}

			// A null string reaches native code as a null pointer, not as an empty string.
			if (appPath != null)
			{
                data.ApplicationPath = Marshal.StringToHGlobalUni(appPath);
			}
			if (commandArgs != null)
			{
                data.CommandArgs = Marshal.StringToHGlobalUni(commandArgs);
			}
			if (className != null)
			{
				data.ClassName = Marshal.StringToHGlobalUni(className);
			}
			if (propName != null)
			{
				data.PropName = Marshal.StringToHGlobalUni(propName);
			}

			data.RemoveHWND		= appExecData.RemoveHWnd;
			data.ShowWindow		= appExecData.ShowWindow;
			data.Synchronize	= appExecData.Synchronize;
			data.WaitTime		= appExecData.WaitTime;
		}

        #region IDisposable メンバ
        public void Dispose()
        {
			// Only pointers allocated in the constructor are nonzero, so only those are released.
			if (data.ApplicationPath != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(data.ApplicationPath);
			}
			if (data.CommandArgs != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(data.CommandArgs);
			}
			if (data.ClassName != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(data.ClassName);
			}
			if (data.PropName != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(data.PropName);
			}
        }
        #endregion
    }
}
