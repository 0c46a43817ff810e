/*
 * Dispatchable COM sink that receives value-changed, info-changed and disconnect notifications and
 * can be attached to a source object along with a window, message and wParam. The Reset methods
 * clear the matching change flags, whose kinds appear in EMIPPAR_EVENTDIRTYFLAG.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	[TypeLibType(4160), ComImport, Guid("441590F0-07ED-4E5E-8A60-5B79F46A8EEC")]
	public interface IMipParamEventSink {
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnValueChanged();

		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnInfoChanged();

		[DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Disconnect();

		/// <summary>
		/// The source arrives as plain IUnknown, not as a typed interface.
		/// </summary>
		[DispId(0x0b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Advise([In, MarshalAs(UnmanagedType.IUnknown)] object piuSource, [In] int hWnd, [In] int uMsg, [In] int wParam);

		[DispId(0x0c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void UnAdvise();

		[DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ResetValueChangedFlag();

		[DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ResetInfoChangedFlag();

		/// <summary>
		/// Returns the object through its ref parameter rather than as a return value.
		/// </summary>
		[DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Source([MarshalAs(UnmanagedType.IUnknown)] ref object pVal);
	}
}
