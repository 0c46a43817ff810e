/*
 * Adds an INI file path, null by default, to the settings of FileLoadParameter; disposal adds no
 * cleanup of its own and passes straight to the base class.
 */
using System.Runtime.ExceptionServices;

namespace MiraTo.D3Viewer.Core {
	public class RawFileLoadParameter : FileLoadParameter {
		private string m_iniFilePath;
		
		public RawFileLoadParameter() {
			try {
				m_iniFilePath = null;
			}
			catch {
				base.Dispose(true);
				throw;
			}
		}
		
		private void Dispose() {
		}

		public string IniFilePath {
			get { return m_iniFilePath; }
			set { m_iniFilePath = value; }
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing) {
			if (disposing) {
				try {
				}
				finally {
					base.Dispose(true);
				}
			}
			else
				base.Dispose(false);
		}
	}
}
