/*
 * Wraps the MiraTo.HaspEx type, loaded by reflection from MiraTo.dll in the startup folder. All
 * reflection handles are looked up in static fields, once per process, on first use of the class.
 * Each instance holds one object of the loaded type, created in the constructor and released by
 * Dispose. The wrapper properties and methods forward to that object, converting the boxed results
 * with Convert.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace MiraTo.M3DApp.App.ProtectKey {

	/// <summary>
	/// Calls MiraTo.HaspEx in MiraTo.dll from the startup folder through reflection, caching
	/// its members once per process.
	/// </summary>
	internal class HaspEx : IDisposable {

		#region メソッドプロパティキャッシュ

		/// <summary>
		/// If the DLL cannot be loaded or the type is not found, the static initializer throws, and
		/// every later use of this class fails with TypeInitializationException.
		/// </summary>
		private static readonly Type type = Assembly.LoadFrom( Path.Combine( Application.StartupPath, "MiraTo.dll" ) ).GetType( "MiraTo.HaspEx" );
		private static readonly PropertyInfo folder = type.GetProperty( "Folder" );
		private static readonly PropertyInfo licenseFile1 = type.GetProperty( "LicenseFile1" );
		private static readonly PropertyInfo licenseFile2 = type.GetProperty( "LicenseFile2" );
		private static readonly PropertyInfo licenseFile3 = type.GetProperty( "LicenseFile3" );
		private static readonly PropertyInfo haspType = type.GetProperty( "HaspType" );
		private static readonly PropertyInfo isHaspTypeUSB = type.GetProperty( "IsHaspTypeUSB" );
		private static readonly PropertyInfo isHaspTypeNet = type.GetProperty( "IsHaspTypeNet" );
		private static readonly MethodInfo dispose = type.GetMethod( "Dispose" );
		private static readonly MethodInfo initialize = type.GetMethod( "Initialize" );
		/// <summary>
		/// The lookups fix the int or string parameter lists so that the matching overloads are
		/// picked.
		/// </summary>
		private static readonly MethodInfo isEnableAppType = type.GetMethod( "IsEnableAppType", new[] { typeof( int ) } );
		private static readonly MethodInfo check = type.GetMethod( "Check", new[] { typeof( int ) } );
		private static readonly MethodInfo getNetLicenceFilePath = type.GetMethod( "GetNetLicenceFilePath", new[] { typeof( string ) } );
		private static readonly MethodInfo getNetLicenceFilePathForCloudVersion = type.GetMethod( "GetNetLicenceFilePathForCloudVersion", new[] { typeof(string) } );

		#endregion

		#region HaspFeature列挙値型

		/// <summary>
		/// The values are passed to the HaspType property as the loaded type's own enum (same
		/// bits), which Mono's reflection needs.
		/// </summary>
		[Flags]
		private enum JaldanixHaspTypes : uint{
			/// <summary>
			/// None is never passed to the property; when neither key kind is requested, the
			/// constructor leaves HaspType unset.
			/// </summary>
			None=0,
			USB = 1,
			Net = 0x10,
			All = USB | Net,
		}
		private enum HaspResult {
			OK,
			Failed,
			OverExpirationDay
		}

		#endregion


		private bool calledCheckOption;

		/// <summary>
		/// The loaded HaspEx instance; Dispose sets it to null, after which instance calls have no
		/// target object.
		/// </summary>
		private object obj;

		public HaspEx( bool checkUsb, bool checkNetProtectKey ) {
			obj = Activator.CreateInstance( type );
			// Both flags give All (USB | Net = 0x11), and a single flag gives USB or Net alone.
			if ( checkUsb & checkNetProtectKey ) {
				// Enum.ToObject turns the numeric value into the property's own enum type, so
				// SetValue receives a value of the exact type it expects.
				HaspEx.haspType.SetValue( obj, Enum.ToObject( HaspEx.haspType.PropertyType, HaspEx.JaldanixHaspTypes.All ), null );
			}
			else if ( checkUsb ) {
				HaspEx.haspType.SetValue( obj, Enum.ToObject( HaspEx.haspType.PropertyType, HaspEx.JaldanixHaspTypes.USB ), null );
			}
			else if ( checkNetProtectKey ) {
				HaspEx.haspType.SetValue( obj, Enum.ToObject( HaspEx.haspType.PropertyType, HaspEx.JaldanixHaspTypes.Net ), null );
			}
		}


		#region IDisposable メンバ

		public void Dispose() {
			// Clearing obj makes repeated Dispose calls harmless.
			if ( obj != null ) {
				HaspEx.dispose.Invoke( obj, null );
				obj = null;
			}
		}

		#endregion

		public string Folder {
			// Convert.ToString turns a null value into an empty string.
			get { return Convert.ToString( HaspEx.folder.GetValue( obj, null ) ); }
			set { HaspEx.folder.SetValue( obj, value, null ); }
		}
		public string LicenseFile1 {
			get { return Convert.ToString( HaspEx.licenseFile1.GetValue( obj, null ) );}
			set { HaspEx.licenseFile1.SetValue( obj, value, null ); }
		}
		public string LicenseFile2 {
			get { return Convert.ToString( HaspEx.licenseFile2.GetValue( obj, null ) ); }
			set { HaspEx.licenseFile2.SetValue( obj, value, null ); }
		}
		public string LicenseFile3 {
			get { return Convert.ToString( HaspEx.licenseFile3.GetValue( obj, null ) ); }
			set { HaspEx.licenseFile3.SetValue( obj, value, null ); }
		}
		public bool IsHaspTypeUSB {
			get { return Convert.ToBoolean( HaspEx.isHaspTypeUSB.GetValue( obj, null ) ); }
		}
		public bool IsHaspTypeNet {
			get { return Convert.ToBoolean( HaspEx.isHaspTypeNet.GetValue( obj, null ) ); }
		}

		public static string GetNetLicenceFilePath( string fileName ) {
			// Static method, so it is invoked with a null target.
			return Convert.ToString( HaspEx.getNetLicenceFilePath.Invoke( null, new object[] { fileName } ) );
		}

		/// <summary>
		/// WinROOFクラウド用ライセンスファイルを作成し、パスを返します
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static string GetNetLicenceFilePathForCloudVersion( string fileName ) {
			return Convert.ToString( HaspEx.getNetLicenceFilePathForCloudVersion.Invoke( null, new object[] { fileName } ) );
		}

		public void Initialize() {
			HaspEx.initialize.Invoke( this.obj, null );
		}
		public bool IsEnableAppType( int applType ) {
			// The result counts as enabled only when it converts to 0; any other value, e.g. 1,
			// gives false.
			return Convert.ToInt32( HaspEx.isEnableAppType.Invoke( this.obj, new object[] { applType } ) ) == 0;
		}
		public bool Check( int key ) {
			this.calledCheckOption = true;
			return Convert.ToBoolean( HaspEx.check.Invoke( this.obj, new object[] { key } ) );
		}
	}
}
