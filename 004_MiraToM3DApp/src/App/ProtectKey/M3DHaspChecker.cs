/*
 * Answers app type and option queries against the real protect key through HaspEx. The constructor
 * tells HaspEx which key kinds to check, points it at three license files, sets the startup folder
 * and initializes it. Each license path comes from a static property that switches between cloud
 * and non-cloud lookup on a process-wide flag. Because the constructor reads those paths,
 * Initialize(bool) must be called before any instance is created for the flag to take effect.
 * CheckHasp and CheckOption ask the key once per number and cache the answer for the life of the
 * instance.
 */
using System.Collections.Generic;
using MiraTo.M3DApp.Win32API;
using System;
using System.Windows.Forms;

namespace MiraTo.M3DApp.App.ProtectKey {
	public class M3DHaspChecker : IM3DHaspChecker, IDisposable {
		private const string WinROOFLicenseFile = "License_WinROOF.ini";
		private const string D3MeasureLicenseFile = "License_3DMeasure.ini";
		private const string MIRILIOMeasurePlusLicenseFile = "License_MIRILIOMeasurePlus.ini";

		private HaspEx hasp = null;
		private Dictionary<int, bool> appTypes = new Dictionary<int, bool>();
		private Dictionary<int, bool> options = new Dictionary<int, bool>();

		/// <summary>
		/// Process-wide flag that selects the cloud license lookup; it stays false unless the
		/// static Initialize sets it.
		/// </summary>
		private static bool isWinROOFCloud = false;

		public M3DHaspChecker( bool checkUsb, bool checkNetProtectKey ) {

			this.hasp = new HaspEx( checkUsb, checkNetProtectKey );
			this.hasp.LicenseFile1 = WinROOFNetLicenseFilePath;
			this.hasp.LicenseFile2 = D3MeasurementNetLicenseFilePath;
			this.hasp.LicenseFile3 = MIRILIOMeasurePlusNetLicenseFilePath;
			this.hasp.Folder = Application.StartupPath;
			// A failed initialization is ignored. Later checks still run, and any exception they
			// throw is recorded as false.
			try {
				this.hasp.Initialize();
			}
			catch {
			}
		}

		#region IDisposable メンバ

		public void Dispose() {
			// Disposing releases the HaspEx instance; any further check on a number not yet cached
			// would then fail and be stored as false.
			if ( this.hasp != null ) {
				this.hasp.Dispose();
			}
		}

		#endregion

		/// <summary>
		/// MeasureLink用クラウド版またはWinROOF用クラウド版のライセンスファイルを取得する
		/// クラウド版では取得したファイルのパスを調整した上で取得する
		/// </summary>
		public static string WinROOFNetLicenseFilePath {
			get {
				if (isWinROOFCloud)
				{
					return HaspEx.GetNetLicenceFilePathForCloudVersion(M3DHaspChecker.WinROOFLicenseFile);
				}
				else
				{
					return HaspEx.GetNetLicenceFilePath(M3DHaspChecker.WinROOFLicenseFile);
				}
			}
		}

		/// <summary>
		/// 3D計測本体用ライセンスファイルを取得する
		/// クラウド版では取得したファイルのパスを調整した上で取得する
		/// </summary>
		public static string D3MeasurementNetLicenseFilePath {
			get {
				if( isWinROOFCloud ) {
					return HaspEx.GetNetLicenceFilePathForCloudVersion( M3DHaspChecker.D3MeasureLicenseFile );
				}
				else {
					return HaspEx.GetNetLicenceFilePath( M3DHaspChecker.D3MeasureLicenseFile );
				}
			}
		}

		/// <summary>
		/// 3D theta 用ライセンスファイルを取得する
		/// クラウド版では取得したファイルのパスを調整した上で取得する
		/// </summary>
		public static string MIRILIOMeasurePlusNetLicenseFilePath {
			get {
				if ( isWinROOFCloud ) {
					return HaspEx.GetNetLicenceFilePathForCloudVersion( M3DHaspChecker.MIRILIOMeasurePlusLicenseFile );
				}
				else {
					return HaspEx.GetNetLicenceFilePath( M3DHaspChecker.MIRILIOMeasurePlusLicenseFile );
				}
			}
		}

		/// <summary>
		/// ライセンスを取得できる場所を特定させる
		/// WinROOFクラウド版とMeasureLink、またはクラウド版と非クラウド版でライセンスファイルの場所が異なるため
		/// 呼び出しを行わない場合はMeasureLink または 非クラウド版であるとして動作する
		/// </summary>
		/// <param name="isWinROOFCloud">true のときWinROOFクラウド版で動作すると判定させる; falseのときMeasureLink または 非クラウド版であると判定させる</param>
		public static void Initialize( bool isWinROOFCloud ) {
			M3DHaspChecker.isWinROOFCloud = isWinROOFCloud;
		}

		#region IM3DHaspChecker メンバ

		public bool CheckHasp( int number ) {
			bool result;
			// Cached answers, true or false, are never refreshed, so a key inserted or removed
			// later is not seen by this instance.
			if ( !this.appTypes.TryGetValue( number, out result ) ) {
				try {
					result = this.hasp.IsEnableAppType( number );
				}
				catch {
					result = false;
				}
				// Each number is checked once, so Add never sees a duplicate key.
				this.appTypes.Add( number, result );
			}
			return result;
		}

		public bool CheckOption( int number ) {
			bool result;
			if ( !this.options.TryGetValue( number, out result ) ) {
				try {
					result = this.hasp.Check( number );
				}
				catch {
					result = false;
				}
				this.options.Add( number, result );
			}
			return result;
		}

		#endregion
	}
}
