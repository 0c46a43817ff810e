using System;
namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// M3Dファイルタイプ情報
	/// </summary>
	public sealed class M3DFileTypeInfo
	{
		/// <summary>
		/// 拡張子
		/// </summary>
		private string extention;

		/// <summary>
		/// 保存可能
		/// </summary>
		private Boolean saveEnable;

		/// <summary>
		/// 有効か
		/// </summary>
		private Boolean enable;

		/// <summary>
		/// アプリケーション全体に関わる部分に公開
		/// </summary>
		/// <remarks>拡張子の違いにより見た目が変わる等</remarks>
		private Boolean isPublic;

		/// <summary>
		/// The order of the parameters is enable, then saveEnable, then isPublic.
		/// </summary>
		public M3DFileTypeInfo(string extention, Boolean enable, Boolean saveEnable, Boolean isPublic)
		{
			this.extention = extention;
			this.enable = enable;
			this.saveEnable = saveEnable;
			this.isPublic = isPublic;
		}

		/// <summary>
		/// 拡張子を取得
		/// </summary>
		public string Extention
		{
			get { return this.extention; }
		}

		/// <summary>
		/// 有効かを取得or設定
		/// </summary>
		public Boolean Enable
		{
			get { return this.enable; }
			// Enable and IsPublic can be changed; the extension and SaveEnable are fixed once
			// built.
			set  { this.enable = value; }
		}

		/// <summary>
		/// 保存可能を取得
		/// </summary>
		public Boolean SaveEnable
		{
			// M3DFileTypes enables types but never makes them savable; save support comes only
			// from the constructor.
			get { return this.saveEnable; }
		}

		/// <summary>
		/// 公開するかを取得or設定
		/// </summary>
		public Boolean IsPublic
		{
			get
			{
				return this.isPublic;
			}
			set
			{
				this.isPublic = value;
			}
		}
	}
}
