/*
 * Wraps the basic protect-key calls of DorveTra.dll around one VsiHasp struct that every call
 * passes by reference, so values the native side writes stay in the hasp field for later calls.
 * The caller sets Folder, then calls Initialize, then IsEnableAppType, and finally Uninitialize.
 * Failed native codes are turned into VsiException codes by GetErrorCode.
 */
using System.Runtime.InteropServices;
using System;

namespace MiraTo
{
	public class Hasp
	{
		/// <summary>
		/// Pack = 1 and the Unicode character set fix the field layout and text encoding. Folder is
		/// a fixed 260-character buffer held inside the struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
			struct VsiHasp
		{
			public IntPtr hInstance;
			public IntPtr ChkHasp;
			public IntPtr ChkOption;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
				public string Folder;

			public int DosvOrPC98;		
			public IntPtr GetHaspCount;
			public IntPtr GetHaspID;
		}

		/// <summary>
		/// The values run from 0 in this order and are compared directly with the native return
		/// codes.
		/// </summary>
		public enum VsiHaspErrors
		{
			Success,
			NotFoundDll,
			LoadDll,
			NotFoundFunction,
			ConnectProtectKey
		}

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiInitializeHasp")]
			private static extern VsiHaspErrors VsiInitializeHasp(ref VsiHasp pHasp);

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiUninitializeHasp")]
			private static extern void VsiUninitializeHasp(ref VsiHasp pHasp);

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiIsHaspEnableAppType")]
			private static extern bool VsiIsHaspEnableAppType(ref VsiHasp pHasp,int applType);

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiCheckHasp")]
			private static extern VsiHaspErrors VsiCheckHasp(ref VsiHasp pHasp,ref int pKeys,bool pResults,int count);

		VsiHasp hasp;

		#region プロパティ 

			/// <summary>
			/// Folder starts as an empty string, not null. The two trailing pointer fields keep
			/// their default zero.
			/// </summary>
			public Hasp()
		{
			hasp.ChkHasp = System.IntPtr.Zero;
			hasp.ChkOption = System.IntPtr.Zero;
			hasp.DosvOrPC98 = 0;
			hasp.Folder = string.Empty;
			hasp.hInstance = System.IntPtr.Zero;
		}

		public string Folder
		{
			get{return hasp.Folder;}
			set{hasp.Folder = value;}
		}

		#endregion

			#region メソッド 

		public void Initialize()
		{
			// Any code other than Success throws. Passing hasp by reference keeps whatever the
			// native call wrote for the later calls.
			VsiHaspErrors err = VsiInitializeHasp(ref hasp);
			if(err != VsiHaspErrors.Success){
				throw new VsiException(GetErrorCode(err));
			}
		}

		public void Uninitialize()
		{
			VsiUninitializeHasp(ref hasp);
		}
		public bool IsEnableAppType(int applType)
		{
			return VsiIsHaspEnableAppType(ref hasp, applType);
		}

		/// <summary>
		/// Success, and any code without a case, map to ErrNoError.
		/// </summary>
		static VsiException.Errors GetErrorCode(VsiHaspErrors e)
		{
			switch(e){
				case VsiHaspErrors.NotFoundDll:
					return VsiException.Errors.ErrNotFoundHaspDll;
				case VsiHaspErrors.LoadDll:
					return VsiException.Errors.ErrLoadHaspDll;
				case VsiHaspErrors.NotFoundFunction:
					return VsiException.Errors.ErrNotFoundHaspFunction;
				case VsiHaspErrors.ConnectProtectKey:
					return VsiException.Errors.ErrConnectProtectKey;
				default:
					return VsiException.Errors.ErrNoError;
			}       
		}      
		#endregion
	}          
} 
