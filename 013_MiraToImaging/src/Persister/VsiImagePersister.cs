/*
 * Reads and writes image files by choosing a format-specific persister. The native library decides
 * the file type from the file name, CreatePersister maps that type to a persister object, and the
 * call is handed on; types without a persister raise ArgumentException. The class also reads Exif
 * data through native code and maps file types back to extensions. Strings passed to native code
 * are copied into temporary UTF-16 buffers that are freed in finally blocks.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister {
	/// <summary>
	/// 画像ファイル読み書きコンポーネント。
	/// </summary>
	public class VsiImagePersister {
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe bool VsiLoadExifDependentData(IntPtr fileName, ExifDependentData.VsiExifDependentData* pDependentData);

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern VsiImageFileType VsiGetFileTypeFromFileName(IntPtr strFileName);

		private const string FrnExtension = ".frn";
		private const string BitmapExtension = ".bmp";
		private const string JpgExtension = ".jpg";
		private const string JpegExtension = ".jpeg";
		private const string PngExtension = ".png";
		private const string TifExtension = ".tif";
		private const string TiffExtension = ".tiff";
		private const string ErgoExtension = "erg";
		private const string TdvExtension = "tdv";
		private const string TdrExtension = "tdr";
		private const string OlsExtension = "ols";
		private const string Vv3Extension = "vv3";
		private const string Vk3Extension = "vk3";
		private const string Vk4Extension = "vk4";
		private const string Lext4000Extension = "lext";


		/// <summary>
		/// コンストラクター
		/// </summary>
		public VsiImagePersister() {
		}

		/// <summary>
		/// 拡張子から自動でフォーマットを認識してファイル読み込みを行います。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="dependentData">依存データ引数</param>
		/// <returns>読み込んだイメージ</returns>
		public IVsiImage LoadbyExt(String fileName, IFormatDependentData dependentData) {
			var type = GetFileTypeFromFileName(fileName);
			var persister = CreatePersister(type);

			// Undefined and any type not listed in CreatePersister end up here, so loading such a
			// file throws ArgumentException.
			if (persister == null) {
				throw new ArgumentException();
			}

			return persister.Load(fileName, dependentData);
		}


		/// <summary>
		/// 拡張子から自動でフォーマットを認識してファイル読み込みを行います。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <returns>読み込んだイメージ</returns>
		public IVsiImage LoadbyExt(String fileName) {
			// Passes null dependent data, so the chosen persister gets no format-specific
			// settings.
			return LoadbyExt(fileName, null);
		}

		/// <summary>
		/// ファイルにイメージを保存します。
		/// </summary>
		/// <param name="fileName">保存先のファイル名</param>
		/// <param name="fileType">ファイルフォーマット</param>
		/// <param name="image">保存する画像</param>
		/// <param name="dependentData">依存データ引数</param>
		public void Save(String fileName, VsiImageFileType fileType, IVsiImage image, IFormatDependentData dependentData) {
			var persister = CreatePersister(fileType);

			if (persister == null) {
				throw new ArgumentException();
			}

			persister.Save(fileName, image, dependentData);
		}

		/// <summary>
		/// 拡張子から自動でフォーマットを認識してファイル書き込みを行います。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="image">画像</param>
		/// <param name="dependentData">依存データ引数</param>
		public void SaveByExt(String fileName, IVsiImage image, IFormatDependentData dependentData) {
			var type = GetFileTypeFromFileName(fileName);

			// Undefined is rejected here. Other types without a persister are still rejected
			// inside Save.
			if (type == VsiImageFileType.Undefined) {
				throw new ArgumentException();
			}

			Save(fileName, type, image, dependentData);
		}

		/// <summary>
		/// 拡張子から自動でフォーマットを認識してファイル書き込みを行います。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="image">イメージ</param>
		public void SaveByExt(String fileName, IVsiImage image) {
			SaveByExt(fileName, image, null);
		}

		/// <summary>
		/// ファイルからExifの依存データを読み込みます。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <returns>読み込まれたExifの依存データ</returns>
		public ExifDependentData LoadExif(String fileName) {

			// The UTF-16 copy is freed in finally, even when the constructor or the native call
			// throws.
			var fileNameUni = Marshal.StringToHGlobalUni(fileName);
			try {
				unsafe {
					var data = new ExifDependentData();
					// On failure the partly filled object is disposed and null is returned, so
					// callers must check for null. On success the caller is left to dispose the
					// returned object.
					if (!VsiLoadExifDependentData(fileNameUni, data.pData)) {
						data.Dispose();
						data = null;
					}
					return data;
				}
			}
			finally {
				Marshal.FreeHGlobal(fileNameUni);
			}
		}
				
		/// <summary>
		/// ファイル名から、ファイルの種類を取得します。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		public static VsiImageFileType GetFileTypeFromFileName(String fileName) {

			var fileNameUni = Marshal.StringToHGlobalUni(fileName);
			try {
				return VsiGetFileTypeFromFileName(fileNameUni);
			}
			finally {
				Marshal.FreeHGlobal(fileNameUni);
			}
		}

		/// <summary>
		/// 画像ファイルの種類から拡張子を取得します。
		/// </summary>
		/// <param name="type">画像ファイルの種類</param>
		/// <returns>対応している拡張子</returns>
		public static String GetExtension(VsiImageFileType type) {
			// Only five types map to extensions. Jpeg yields ".jpg", not ".jpeg", and Tdv, Vk3,
			// Vk4 and all other types yield an empty string even though some of them have
			// persisters.
			switch (type) {
				case VsiImageFileType.Bitmap:
					return BitmapExtension;
				case VsiImageFileType.Jpeg:
					return JpgExtension;
				case VsiImageFileType.Png:
					return PngExtension;
				case VsiImageFileType.Tiff:
					return TifExtension;
				case VsiImageFileType.Frn:
					return FrnExtension;
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Returns a new persister on each call. Any type not listed, including Undefined, gives
		/// null, which the callers turn into ArgumentException.
		/// </summary>
		private IVsiImagePersister CreatePersister(VsiImageFileType type) {
			switch (type) {
				case VsiImageFileType.Bitmap:
					return new BitmapFilePersister();
				case VsiImageFileType.Jpeg:
					return new JpegFilePersister();
				case VsiImageFileType.Png:
					return new PngFilePersister();
				case VsiImageFileType.Tiff:
					return new TiffFilePersister();
				case VsiImageFileType.Frn:
					return new FrnFilePersister();
				case VsiImageFileType.Tdv:
					return new TdvFilePersister();
				case VsiImageFileType.Vk3:
					return new Vk3FilePersister();
				case VsiImageFileType.Vk4:
					return new Vk4FilePersister();
				default:
					return null;
			}
		}
	}
}
