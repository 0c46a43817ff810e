/*
 * Reports whether the WinROOF network license file names the free version. It does this by reading
 * the ProductID1 key in its Settings section as hexadecimal and comparing it with
 * JaldanixProductCode.WinROOFFreeVersion.
 */
using System.IO;
using MiraTo.M3DApp.Win32API;

namespace MiraTo.M3DApp.App.ProtectKey {
	public static class NetLicenseFile {
		private const string SectionSettings = "Settings";
		private const string KeyProductCode = "ProductID1";

		public static bool WinROOFFreeLicenseFileExists {
			get {
				// The path depends on whether M3DHaspChecker.Initialize selected the cloud lookup.
				string path = M3DHaspChecker.WinROOFNetLicenseFilePath;
				if ( !File.Exists( path ) ) {
					return false;
				}
				IniFilePersister persister = new IniFilePersister( path );
				string productCodeString = persister.ReadValue( SectionSettings, KeyProductCode, "" );
				if ( string.IsNullOrEmpty( productCodeString ) ) {
					return false;
				}
				int productCode;
				// NumberStyles.HexNumber accepts plain hex digits such as "1A" (26); a "0x" prefix
				// or other text makes the result false.
				if ( !int.TryParse( productCodeString, System.Globalization.NumberStyles.HexNumber, null, out productCode ) ) {
					return false;
				}
				return productCode == (int)JaldanixProductCode.WinROOFFreeVersion;
			}
		}
	}
}
