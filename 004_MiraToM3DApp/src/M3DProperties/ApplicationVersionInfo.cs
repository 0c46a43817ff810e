using System.Reflection;
using System.Windows.Forms;

namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// アプリケーションのバージョン情報 (名前と著作権表示)
	/// </summary>
	public class ApplicationVersionInfo
	{
		/// <summary>
		/// 起動したアプリケーションの製品名と著作権表示で初期化する
		/// </summary>
		public ApplicationVersionInfo()
		{
			ApplicationName = Application.ProductName;
			var entry = Assembly.GetEntryAssembly();
			var copyright = entry == null ? null : (AssemblyCopyrightAttribute)System.Attribute.GetCustomAttribute(entry, typeof(AssemblyCopyrightAttribute));
			Copyright = copyright?.Copyright;
		}

		/// <summary>
		/// アプリケーション名
		/// </summary>
		public string ApplicationName { get; set; }

		/// <summary>
		/// 著作権表示 (null のとき表示しない)
		/// </summary>
		public string Copyright { get; set; }
	}
}
