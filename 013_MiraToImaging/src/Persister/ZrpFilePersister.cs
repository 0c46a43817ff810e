/*
 * Loads ZRP images through the native library and refuses to save them. Load can send
 * format-specific settings into native memory and read them back after the load, so the same
 * settings object carries values both in and out. The static FileLoaderPath passes a loader path
 * to the native side.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister {
	/// <summary>
	/// ZRPファイルの入出力のためのクラス
	/// </summary>
	public class ZrpFilePersister : IVsiImagePersister {
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe bool VsiLoadZrp(IntPtr strFileName, IntPtr* ppImageData, IntPtr pDependentData);

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void VsiSetZrpFileLoaderPath(IntPtr fileName);

		private static string fileLoaderPath;

		/// <summary>
		/// ファイル読み込みを行います。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="dependentData">ファイルの依存データ</param>
		/// <returns>読み込んだ画像</returns>
		public unsafe IVsiImage Load(String fileName, IFormatDependentData dependentData) {
			ZrpFileDependentData zrpDependentData = null;
			// Null dependent data is allowed. Any type other than ZrpFileDependentData throws
			// ArgumentException before anything is allocated.
			if (dependentData != null) {
				if (dependentData is ZrpFileDependentData) {
					zrpDependentData = (ZrpFileDependentData)dependentData;
				}
				else {
					throw new ArgumentException();
				}
			}

			var fileNameUni = Marshal.StringToHGlobalUni(fileName);
			var dependentPtr = IntPtr.Zero;
			try {
				IntPtr imageData = IntPtr.Zero;
				if (zrpDependentData != null) {
					var vsiZrpDependentData = zrpDependentData.Get();
					// The block is sized from the struct's marshalled size and freed in finally,
					// as is the file name buffer.
					dependentPtr = Marshal.AllocHGlobal(Marshal.SizeOf<ZrpFileDependentData.VsiZrpDependentData>(vsiZrpDependentData));
					Marshal.StructureToPtr(vsiZrpDependentData, dependentPtr, true);
				}
				if (!VsiLoadZrp(fileNameUni, &imageData, dependentPtr)) {
					// A failed native load throws a plain Exception with no message.
					throw new Exception();
				}

				VsiImageData data = new VsiImageData(imageData);
				if (zrpDependentData != null) {
					// Reads back what the native load wrote into the block and stores it in the
					// caller's dependent data object.
					var dependent = (ZrpFileDependentData.VsiZrpDependentData)Marshal.PtrToStructure(dependentPtr, typeof(ZrpFileDependentData.VsiZrpDependentData));
					zrpDependentData.Set(dependent);
				}
				return data;
			}
			finally {
				if (dependentPtr != IntPtr.Zero) {
					Marshal.FreeHGlobal(dependentPtr);
				}
				if (fileNameUni != IntPtr.Zero) {
					Marshal.FreeHGlobal(fileNameUni);
				}
			}
		}

		/// <summary>
		/// ファイル書き込みには対応していません。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="image">画像</param>
		/// <param name="dependentData">ファイルの依存データ</param>
		public void Save(String fileName, IVsiImage image, IFormatDependentData dependentData) {
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// ZRPファイルのfileloaderパス
		/// </summary>
		public static String FileLoaderPath {
			get { return fileLoaderPath; }
			set {
				// The path is kept so the getter can return it. The native side receives a
				// temporary UTF-16 copy that is freed as soon as the call returns.
				fileLoaderPath = value;
				var fileNameUni = Marshal.StringToHGlobalUni(fileLoaderPath);
				try {
					VsiSetZrpFileLoaderPath(fileNameUni);
				}
				finally {
					Marshal.FreeHGlobal(fileNameUni);
				}
			}
		}
	}
}
