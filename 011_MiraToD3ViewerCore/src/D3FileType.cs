/*
 * Maps file extensions to the persister type that reads or writes that format, and finds the
 * mapping for a file name or a bare extension. Each static property builds a new instance on every
 * access, and All builds a new array of 21 of them each time, so lookups scan fresh objects in
 * declaration order. Several extensions share one persister, for example .csv, .txt, .asc and
 * .xyz.
 */
using System;
using System.IO;

namespace MiraTo.D3Viewer.Core {

	public class D3FileType : IDisposable {
		private string m_extension;
		private Type m_persisterType;
		
		public static D3FileType[] All {
			get {
				// Lookups return the first entry whose extension matches, so this order decides
				// the result if two entries ever share an extension.
				return new D3FileType[] {Tdv, Hrx, Ols, Tdr, Vv3, Raw, Csv, Frn, Vk3, Vk4, Vk6, Vk7, Txt, Asc, Sp, Zrp, Zon, Lext, Bin, Log, Xyz};
			}
		}
		public static D3FileType Tdv {
			get {
				return new D3FileType(".tdv", typeof(TdvFilePersister));
			}
		}
		public static D3FileType Hrx {
			get {
				return new D3FileType(".hrx", typeof(HrxFilePersister));
			}
		}
		public static D3FileType Ols {
			get {
				return new D3FileType(".ols", typeof(OlsFilePersister));
			}
		}
		public static D3FileType Tdr {
			get {
				return new D3FileType(".tdr", typeof(TdrFilePersister));
			}
		}
		public static D3FileType Vv3 {
			get {
				return new D3FileType(".vv3", typeof(Vv3FilePersister));
			}
		}
		public static D3FileType Raw {
			get {
				return new D3FileType(".raw", typeof(RawFilePersister));
			}
		}
		public static D3FileType Csv {
			get {
				return new D3FileType(".csv", typeof(CsvFilePersister));
			}
		}
		public static D3FileType Frn {
			get {
				return new D3FileType(".frn", typeof(FrnFilePersister));
			}
		}
		public static D3FileType Vk3 {
			get {
				return new D3FileType(".vk3", typeof(Vk3FilePersister));
			}
		}
		public static D3FileType Vk4 {
			get {
				return new D3FileType(".vk4", typeof(Vk4FilePersister));
			}
		}
		public static D3FileType Vk6 {
			get {
				return new D3FileType(".vk6", typeof(Vk6FilePersister));
			}
		}
		public static D3FileType Vk7 {
			get {
				return new D3FileType(".vk7", typeof(Vk7FilePersister));
			}
		}
		public static D3FileType Txt {
			get {
				// Sharing CsvFilePersister makes IsCsvFormat true for .txt, just as for .csv.
				return new D3FileType(".txt", typeof(CsvFilePersister));
			}
		}
		public static D3FileType Asc {
			get {
				return new D3FileType(".asc", typeof(CsvFilePersister));
			}
		}
		public static D3FileType Sp {
			get {
				return new D3FileType(".sp", typeof(SpFilePersister));
			}
		}
		public static D3FileType Zrp {
			get {
				return new D3FileType(".zrp", typeof(ZrpFilePersister));
			}
		}
		public static D3FileType Zon {
			get {
				return new D3FileType(".zon", typeof(ZrpFilePersister));
			}
		}
		public static D3FileType Lext {
			get {
				return new D3FileType(".lext", typeof(LextFilePersister));
			}
		}
		public static D3FileType Bin {
			get {
				return new D3FileType(".bin", typeof(BinFilePersister));
			}
		}
		public static D3FileType Log {
			get {
				return new D3FileType(".log", typeof(BinFilePersister));
			}
		}
		public static D3FileType Xyz {
			get {
				return new D3FileType(".xyz", typeof(CsvFilePersister));
			}
		}
		public string Extension {
			get {
				return m_extension;
			}
		}
		/// <summary>
		/// True when the persister is CsvFilePersister itself or derives from it; for Txt the first
		/// check already returns true.
		/// </summary>
		public bool IsCsvFormat {
			get {
				bool _result = true;
				if (m_persisterType.Equals(typeof(CsvFilePersister)) == _result) {
					return true;
				}
				return m_persisterType.IsSubclassOf(typeof(CsvFilePersister)) == _result;
			}
		}
		internal Type PersisterType {
			get {
				return m_persisterType;
			}
		}
		private D3FileType(string extension, Type persisterType) {
			// Stored lowercase so the lookups below can compare against lowercased input.
			m_extension = extension.ToLower();
			m_persisterType = persisterType;
		}
		/// <summary>
		/// Only the extension is compared, so two instances from separate calls to the same
		/// property, such as Tdv, are equal.
		/// </summary>
		public override bool Equals(object obj) {
			D3FileType other = obj as D3FileType;
			if (other == null) {
				return false;
			}
			string extension = other.m_extension;
			return m_extension.Equals(extension);
		}
		public static D3FileType GetByFileName(string fileName) {
			int i;
			// FileInfo.Extension keeps the leading dot, so "Scan.VK4" gives ".vk4" and matches
			// Vk4, while "notes.tar" matches nothing and returns null.
			string fileExt = new FileInfo(fileName).Extension.ToLower();
			D3FileType[] all = All;
			for (i = 0; i < all.Length; i++) {
				if (all[i].m_extension.ToLower().Equals(fileExt)) {
					break;
				}
			}
			// i reaches all.Length only when the loop found no match.
			if (i < all.Length)
				return all[i];
			return null;
		}
		public static D3FileType GetByFileExtention(string fileExtention) {
			int i;
			D3FileType[] all = All;
			for (i = 0; i < all.Length; i++) {
				// The argument is not lowercased here, so it must already be lowercase with its
				// dot: ".vk4" matches, but ".VK4" or "vk4" returns null.
				if (all[i].m_extension.ToLower().Equals(fileExtention)) {
					break;
				}
			}
			if (i < all.Length)
				return all[i];
			return null;
		}
		/// <summary>
		/// Holds nothing to release; the standard dispose pattern calls it with true.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
