/*
 * Contract for a document form setting that reloads, saves and copies itself.
 */
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp {
	public interface IDocumentFormSetting {

		void Reload( SettingsWrapper _setting );
		void Save( SettingsWrapper _setting );

		void Copy( IDocumentFormSetting src );
	}
}
