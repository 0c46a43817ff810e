/*
 * Wraps the extended protect-key API of DorveTra.dll around an opaque native handle. The caller
 * fills the parameter struct through Folder, LicenseFile1-3 and HaspType, then calls Initialize to
 * get the handle. The check methods, the USB and Net type properties, GetHaspCount and GetHaspID
 * all pass that handle. Uninitialize or Dispose releases it. IsEnableAppType also stores the
 * expiration date that GetOverExpirationDate returns, so that call must come first. Failed native
 * codes become VsiException codes through GetErrorCode, and two static helpers resolve licence
 * file paths without needing a handle.
 */
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
namespace MiraTo
{
	/// <summary> 
	/// Hasp[プロテクトキー]拡張モジュールクラス
	/// </summary>  
	public class HaspEx : IDisposable
	{
		#region 定数／列挙型定義

		/// <summary>追加API戻り値</summary>
		public enum Result {OK,Failed,OverExpirationDay}

		/// <summary>HASP内部エラーコード</summary>
		enum VsiHaspErrors
		{
			/// <summary>
			/// Values run from 0 in this order. The first five match Hasp.VsiHaspErrors, and the
			/// rest add handle and network-licence codes.
			/// </summary>
			Success,
			NotFoundDll,
			LoadDll,
			NotFoundFunction,
			ConnectProtectKey,
			InvalidHandle,
			NetRentalOver,
			NetPCHard,
			NetOther,
			NetException,
			/// <summary>
			/// Only this code makes IsEnableAppType return OverExpirationDay. GetErrorCode has no
			/// case for it, so it maps to ErrNoError.
			/// </summary>
			NetOverExpirationDay,
		}

		#endregion

		#region ネイティブコード用構造体

		/// <summary>初期化用パラメータ情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
			struct VsiHaspExParameter
		{
			/// <summary>
			/// Each path is a fixed 260-character Unicode buffer inside the struct. The properties
			/// set these buffers, and Initialize reads them.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string Folder;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string IniFilePath1;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string IniFilePath2;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string IniFilePath3;

			public VsiHaspTypes HaspType;
		}

		///<summary>機能チェック用パラメータ情報</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
			struct VsiHaspAppTypeExParameter
		{
			/// <summary>
			/// Three packed ints. The one-argument IsEnableAppType sends 0 for both version
			/// numbers.
			/// </summary>
			public int ApplType;
			public int MajorVersion;
			public int MinorVersion;
		}

		///<summary>機能チェック用実行結果情報</summary>
		struct VsiHaspAppTypeExResult
		{
			/// <summary>
			/// The native check fills this struct. IsEnableAppType copies the three date fields
			/// into the instance.
			/// </summary>
			public VsiHaspErrors Result;
			public int OverExpirationYear;
			public int OverExpirationMonth;
			public int OverExpirationDay;
		}

		#endregion

		#region DLLインポート定義(プロテクトキー関連のDLL)

		/// <summary>
		/// With the Unicode character set, fileName goes out as a wide string. The native side
		/// writes the path into the StringBuilder and gets bufSize as the room it may use.
		/// </summary>
		[DllImport("DorveTra.dll",
			 CharSet = CharSet.Unicode, 
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiGetNetLicenceFilePath")]
			 private static extern void VsiGetNetLicenceFilePath(string fileName, StringBuilder filePath,uint bufSize);

		[DllImport("DorveTra.dll",
			CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall,
			EntryPoint = "VsiGetNetLicenceFilePathForCloudVersion")]
			private static extern void VsiGetNetLicenceFilePathForCloudVersion(string fileName, StringBuilder filePath, uint bufSize);

		/// <summary>
		/// Returns the handle that every later instance call uses. Errors are reported separately
		/// through pErrorHasp and pErrorNet.
		/// </summary>
		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiInitializeHaspEx")]
			private static extern IntPtr VsiInitializeHaspEx(ref VsiHaspExParameter pParameter, ref VsiHaspErrors pErrorHasp, ref VsiHaspErrors pErrorNet);

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiUninitializeHaspEx")]
			private static extern VsiHaspErrors VsiUninitializeHaspEx(IntPtr hHasp);

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiIsHaspEnableAppTypeEx")]
			private static extern void VsiIsHaspEnableAppTypeEx(IntPtr hHasp, ref VsiHaspAppTypeExParameter pParameter, ref VsiHaspAppTypeExResult pResult);

		/// <summary>
		/// Keys and results are parallel int arrays of length count. Int arrays are blittable, so
		/// they are pinned for the call and the native side writes results straight into the
		/// managed array.
		/// </summary>
		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiCheckHaspEx")]
			private static extern VsiHaspErrors VsiCheckHaspEx(IntPtr hHasp, int[] pKeys, int[] pResults, int count);

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiIsHaspTypeUSB")]
			private static extern VsiHaspErrors VsiIsHaspTypeUSB(IntPtr hHasp, out bool pEnable);

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiIsHaspTypeNet")]
			private static extern VsiHaspErrors VsiIsHaspTypeNet(IntPtr hHasp, out bool pEnable);

		[DllImport("DorveTra.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiGetHaspCount")]
			private static extern int VsiGetHaspCount(IntPtr hHasp);

		/// <summary>
		/// No buffer size is passed, so the StringBuilder's capacity is the only room the ID has.
		/// </summary>
		[DllImport("DorveTra.dll",
			CharSet =  CharSet.Unicode,
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsiGetHaspID")]
			private static extern VsiHaspErrors VsiGetHaspID(IntPtr hHasp,int index, StringBuilder id);

		#endregion

		#region インスタンス変数 

		/// <summary>
		/// Backing store for the settings properties. The native side reads it only while
		/// Initialize runs.
		/// </summary>
		VsiHaspExParameter parameter;

		// 有効期限のオーバー(P) 
		int overExpirationYear;
		int overExpirationMonth;
		int overExpirationDay;

		/// <summary>
		/// Zero means not initialized. Uninitialize resets it to zero, so a second Uninitialize or
		/// Dispose does nothing.
		/// </summary>
		IntPtr handle = IntPtr.Zero;

		#endregion

			#region コンストラクタ 

		public HaspEx()
		{
		}

		#endregion

			#region Dispose 

		/// <summary>
		/// Lets a using block release the handle, and it is harmless to call more than once.
		/// </summary>
		public void Dispose()
		{
			Uninitialize();
		}

		#endregion

			#region プロパティ 

		/// <summary> 
		/// Hasp[プロテクトキー]情報のINIファイルがあるフォルダを設定、または取得します
		/// </summary>
		public string Folder
		{
			get{return parameter.Folder;}
			set{parameter.Folder = value;}
		}

		/// <summary> 
		/// Hasp[プロテクトキー]情報が記述されたINIファイルパスを設定、または取得します
		/// </summary>
		public string LicenseFile1
		{
			get{return parameter.IniFilePath1;}
			set{parameter.IniFilePath1 = value;}
		}

		/// <summary> 
		/// Hasp[プロテクトキー]情報が記述されたINIファイルパスを設定、または取得します
		/// </summary>
		public string LicenseFile2
		{
			get{return parameter.IniFilePath2;}
			set{parameter.IniFilePath2 = value;}
		}

		/// <summary> 
		/// Hasp[プロテクトキー]情報が記述されたINIファイルパスを設定、または取得します
		/// </summary>
		public string LicenseFile3
		{
			get{return parameter.IniFilePath3;}
			set{parameter.IniFilePath3 = value;}
		}

		/// <summary>
		/// チェック対象とするHASPの種類を設定、または取得します
		/// </summary>
		public VsiHaspTypes HaspType
		{
			get{return parameter.HaspType;}
			set{parameter.HaspType = value;}
		}

		/// <summary>
		/// HASPアダプタ種別がUSB接続タイプか調べます
		/// </summary>
		/// <remarks>
		/// このプロパティは、HASPに接続後でしか使用できません
		/// 初期化する前にプロパティを使用した場合、VsiException の例外が発生します
		/// </remarks>
		public bool IsHaspTypeUSB
		{
			get
			{
				bool enable = false;
				// Every non-Success code throws, so a value returned here always comes from a
				// successful native call.
				VsiHaspErrors ret = VsiIsHaspTypeUSB(handle,out enable);
				if(ret != VsiHaspErrors.Success){
					throw new VsiException(GetErrorCode(ret));
				}

				return enable;
			}
		}

		/// <summary>
		/// HASPアダプタ種別がネットワークライセンスか調べます
		/// </summary>
		/// <remarks>
		/// このプロパティは、HASPに接続後でしか使用できません
		/// 初期化する前にプロパティを使用した場合、VsiException の例外が発生します
		/// </remarks>
		public bool IsHaspTypeNet
		{
			get
			{
				bool enable = false;
				// Same pattern as IsHaspTypeUSB, for the network-licence check.
				VsiHaspErrors ret = VsiIsHaspTypeNet(handle,out enable);
				if(ret != VsiHaspErrors.Success){
					throw new VsiException(GetErrorCode(ret));
				}

				return enable;
			}
		}
		#endregion

			#region インスタンスメソッド 

		/// <summary> 
		/// 使用するHasp[プロテクトキー]情報のINIファイルパスを取得します
		/// </summary>
		/// <param name="fileName">使用するHasp[プロテクトキー]情報のINIファイル名</param>
		/// <returns> 
		/// 使用するHasp[プロテクトキー]情報のINIファイルパス
		/// </returns>
		/// <remarks> 
		/// ・ファイルパスの取得順位についてですが、
		///   まずはネットライセンスの記述されたファイルのパスを返し、
		///   そのファイルが存在しない場合に拡張子をNETからUSBにして、
		///   USB用のライセンスファイルを調べ、結果に返します
		///   ネットライセンス用のファイル名はINIのファイル名の最後の文字を"N"に変更します
		///   USBは"U"になります
		///   ディレクトリはPhysical_Product_Memory_Infoフォルダを探し、存在しない場合は
		///   C:\\Program Files\\DORVETRA.NETに"Physical_Product_Memory_Info"が存在しないか探します
		///   それでも、存在しない場合はAPPにそのまま渡されます
		///    このクラスを使用するような、MiraTo内で使用するアプリケーションでは
		///    上記のような処理を行う必要がない場合があるため、GetNetlicenceFilePathForCloudVersion API
		///    を作成しました
		///   このAPIはクラウド高速化で使われるようなAPIで、C:\\Program Files\\DORVETRA.NETを
		///    フォルダ階層の起点としています。以下、動作です。 なお、ファイル名は毎回引数で指定します
		///    1.C:\\Program Files\\DORVETRA.NET\\Physical_Product_Memory_Info\\001\\fileName.iniを探す
		///    2.C:\\Program Files\\DORVETRA.NET\\Physical_Product_Memory_Info\\fileName.iniを探す
		///    3.C:\\Program Files\\DORVETRA.NET\\001\\fileName.iniを探す
		///    4.C:\\Program Files\\DORVETRA.NET\\fileName.iniを探す
		///    5.fileName.iniを探す
		///    6.fileNameを返す
		/// </remarks>
		public static string GetNetLicenceFilePath(string fileName)
		{
			// The builder's capacity of 255 is passed as the buffer size, and the result is
			// whatever text the native call wrote.
			StringBuilder filePath = new StringBuilder(255);
			VsiGetNetLicenceFilePath(fileName,filePath,(uint)filePath.Capacity);
			return filePath.ToString();
		}

		public static string GetNetLicenceFilePathForCloudVersion(string fileName)
		{
			// Same buffer handling as GetNetLicenceFilePath, but it calls the cloud-version
			// lookup.
			StringBuilder filePath = new StringBuilder(255);
			VsiGetNetLicenceFilePathForCloudVersion(fileName, filePath, (uint)filePath.Capacity);
			return filePath.ToString();
		}

		/// <summary>
		/// HASPモジュールの初期化を行います
		/// </summary>
		public void Initialize()
		{
			// Both codes start as Success, so the check below depends only on what the native call
			// writes.
			VsiHaspErrors errorHasp = VsiHaspErrors.Success;
			VsiHaspErrors errorNet = VsiHaspErrors.Success;

			// The handle is stored before the error check, so it stays set even when this method
			// throws.
			handle = VsiInitializeHaspEx(ref parameter, ref errorHasp, ref errorNet);

			// Throws only when both codes fail, so one success is enough for initialization to
			// count as done. The exception carries the Hasp code: errorHasp ConnectProtectKey with
			// errorNet NetOther gives ErrConnectProtectKey.
			if(errorHasp != VsiHaspErrors.Success && errorNet != VsiHaspErrors.Success){
				throw new VsiException(GetErrorCode(errorHasp));
			}
		}

		public void Uninitialize()
		{
			// The native return code is ignored, and the handle is cleared either way.
			if(handle != IntPtr.Zero){
				VsiUninitializeHaspEx(handle);
				handle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// 指定されたエディションで実行可能かどうか調べます
		/// </summary>
		/// <param name="applType">0:Visual Strudio 0.3 Edition / 1:Professionl Edition / 2:Developper Edition</param>
		/// <returns> 
		///0:使用OKです/1:使用失敗です/2:有効期限切れです 
		///</returns>
		/// <remarks> 
		/// 存在チェックを簡易にするため、0以外のエラーは発生しません<br></br>
		///戻り値を確認し不正のプロテクトキーと判断樹下さい
		///有効期限得失ですが、アプリケーション側でその専用APIを用いて取得して下さい
		///</remarks>
		public Result IsEnableAppType(int applType)
		{
			return IsEnableAppType(applType, 0, 0);
		}

		/// <summary>
		/// 指定されたエディションで実行可能かどうか調べます
		/// </summary>
		/// <param name="applType">0:Visual Strudio 0.3 Edition / 1:Professionl Edition / 2:Developper Edition</param>
		/// <param name="majorVersion">プログラムのメジャーバージョン</param>
		/// <param name="minorVersion">プログラムのマイナーバージョン</param>
		/// <returns> 
		///0:使用OKです/1:使用失敗です/2:有効期限切れです 
		///</returns>
		public Result IsEnableAppType(int applType, int majorVersion, int minorVersion)
		{
			VsiHaspAppTypeExParameter param = new VsiHaspAppTypeExParameter();
			param.ApplType = applType;
			param.MajorVersion = majorVersion;
			param.MinorVersion = minorVersion;

			VsiHaspAppTypeExResult result = new VsiHaspAppTypeExResult();
			// The native function returns nothing, so every outcome comes back in result.
			VsiIsHaspEnableAppTypeEx(handle,ref param,ref result);

			Result ret;
			// Success maps to OK and NetOverExpirationDay to OverExpirationDay. Every other code
			// maps to Failed, and this method never throws.
			switch(result.Result){
			case VsiHaspErrors.Success:
				ret = Result.OK;
				break;
			case VsiHaspErrors.NetOverExpirationDay:
				ret = Result.OverExpirationDay;
				break;
			default: 
				ret = Result.Failed;
				break;
			}

			// The date is stored on every call, whatever the outcome, so GetOverExpirationDate
			// reflects the last call.
			overExpirationYear = result.OverExpirationYear;
			overExpirationMonth = result.OverExpirationMonth;
			overExpirationDay = result.OverExpirationDay;

			return ret;
		}

		/// <summary> 
		/// ユーザ定義ビットをテストします
		/// </summary>
		/// <param name="key">ビット番号</param>
		/// <returns> 
		/// テスト結果で、ビットは現在プロテクトキーにセットされている場合TRUE
		///それ以外の場合はFALSEです
		///</returns>
		public bool Check(int key)
		{
			// Reuses the dictionary overload with a one-entry dictionary, so failures throw the
			// same VsiException.
			Dictionary<int,bool> tmpDic = new Dictionary<int, bool>();
			tmpDic.Add(key,false);
			Check(tmpDic);
			return tmpDic[key];
		}

		/// <summary> 
		/// ユーザ定義ビットの結果が含まれているVSI_OPTIONS情報構造体を使用して、
		///Hasp[プロテクトキー]内部のビットをテストします
		///</summary>
		/// <param name="option">プロテクトキーの情報</param>
		public void Check(Dictionary<int,bool> option)
		{
			// Keys are copied in dictionary enumeration order, so results[i] belongs to keys[i].
			// An empty dictionary sends a count of 0.
			int count = option.Count;
			int[] keys = new int[count];
			int[] results = new int[count];

			int i = 0;
			foreach(int key in option.Keys){
				keys[i++] = key;
			}

			VsiHaspErrors ret = VsiCheckHaspEx(handle,keys,results,count);
			if(ret == VsiHaspErrors.Success){
				for(i=0; i<count; i++){
					// Only a result of exactly 1 counts as set. For keys {3,5,7} with results
					// {1,0,2}, the values become true, false, false.
					option[keys[i]] = (results[i] == 1);
				}
			}

			// On failure the dictionary keeps its earlier values, and the method then throws.
			if(ret != VsiHaspErrors.Success) {
				throw new VsiException(GetErrorCode(ret));
			}
		}

		/// <summary>
		/// 有効期限が過ぎている場合の過ぎている日を取得します
		/// </summary>
		public void GetOverExpirationDate(out int year,out int month,out int day)
		{
			// All three are 0 until IsEnableAppType has been called.
			year = overExpirationYear;
			month = overExpirationMonth;
			day = overExpirationDay;
		}

		/// <summary>
		/// ネットワークライセンス時に接続されているHASPプロテクトキーの類を取得を取得します
		/// </summary>
		/// <returns>ネットワークに接続されているHASPプロテクトキーの数</returns>
		public int GetHaspCount()
		{
			// The native count is returned as is, with no error code to check.
			return VsiGetHaspCount(handle);
		}

		/// <summary>
		/// ネットワークライセンス時に接続されているHASPプロテクトキーのIDを取得を取得します
		/// </summary>
		/// <param name="index">HASPプロテクトキーのIDを取得したいプロテクトキーのインデックス</param>
		/// <returns>指定したHASPプロテクトキー</returns>
		/// <remarks>この関数を使用するには必ず、HaspExクラスがHASPプロテクトキー制御から制御されている必要があります</remarks>
		public string GetHaspID(int index)
		{
			// This capacity of 32 is all the room the native call has for the ID, since no length
			// is passed.
			StringBuilder id = new StringBuilder();
			id.Capacity = 32;

			VsiHaspErrors ret = VsiGetHaspID(handle,index,id);
			if(ret != VsiHaspErrors.Success){
				throw new VsiException(GetErrorCode(ret));
			}

			return id.ToString();
		}

		/// <summary>
		/// Codes with no case here, Success and NetOverExpirationDay, map to ErrNoError.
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
			case VsiHaspErrors.InvalidHandle:
				return VsiException.Errors.ErrInvalidHaspHandle;
			case VsiHaspErrors.NetRentalOver: 
				return VsiException.Errors.ErrHaspNetRentalOver;
			case VsiHaspErrors.NetPCHard:
				return VsiException.Errors.ErrHaspNetPCHard;
			case VsiHaspErrors.NetOther: 
				return VsiException.Errors.ErrHaspNetOther;
			case VsiHaspErrors.NetException:
				return VsiException.Errors.ErrHaspNetException;
			default :
				return VsiException.Errors.ErrNoError;
			}       
		}
		#endregion
	}
}
