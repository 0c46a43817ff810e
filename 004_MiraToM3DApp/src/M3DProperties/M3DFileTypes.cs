/*
 * Builds a shared table of file types in the static constructor, each with an extension and
 * enabled, save-enabled and public flags. It then turns on extra groups according to the file load
 * setting of AppProperties.M3DConfig. Because a static constructor runs once, a config set through
 * AppProperties.Initialize only affects this table if it is set before the class is first used.
 * The extension-list properties filter the same array. GetFileType returns the stored instances,
 * so changing their flags changes what those lists return afterwards.
 */
using System;
using System.Collections.Generic;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
namespace MiraTo.M3DApp.M3DProperties
{
	public static class M3DFileTypes
	{
		/// <summary>
		/// ファイルタイプ群
		/// </summary>
		/// <remarks>
		/// サポートするファイルタイプを追加する場合はここで行って下さい。
		/// </remarks>
		private static M3DFileTypeInfo[] fileTypes;
		static M3DFileTypes()
		{
			// The order of this array is the order of the extensions in the lists below. Hrx is
			// enabled but not public, so GetFileType finds it but neither public list contains it.
			fileTypes = new M3DFileTypeInfo[]{
				new M3DFileTypeInfo(D3FileType.Tdv.Extension, true,true,true),
				new M3DFileTypeInfo(D3FileType.Tdr.Extension, true,true,true),
				new M3DFileTypeInfo(D3FileType.Frn.Extension, true,false,true),
				new M3DFileTypeInfo(D3FileType.Vv3.Extension, true,false,true),
				new M3DFileTypeInfo(D3FileType.Raw.Extension, false,false,false),
				new M3DFileTypeInfo(D3FileType.Vk3.Extension, false,false,false),
				new M3DFileTypeInfo(D3FileType.Vk4.Extension,false,false,false),
				new M3DFileTypeInfo(D3FileType.Vk6.Extension,false,false,false),
				new M3DFileTypeInfo(D3FileType.Vk7.Extension,false,false,false),
				new M3DFileTypeInfo(D3FileType.Zrp.Extension, false,false,false),
				new M3DFileTypeInfo(D3FileType.Zon.Extension, false, false, false),
				new M3DFileTypeInfo(".dpr", true, true, true),
				new M3DFileTypeInfo(D3FileType.Csv.Extension,true,true,true),
				new M3DFileTypeInfo(D3FileType.Txt.Extension,true,false,true),
				new M3DFileTypeInfo(D3FileType.Asc.Extension,true,false,true),
				new M3DFileTypeInfo(D3FileType.Sp.Extension,true,false,true),
				new M3DFileTypeInfo(D3FileType.Xyz.Extension,true,false,true),
				new M3DFileTypeInfo(D3FileType.Ols.Extension,false,false,false),
				new M3DFileTypeInfo(D3FileType.Hrx.Extension, true, false, false),
				new M3DFileTypeInfo(D3FileType.Lext.Extension, false, false, false),
				new M3DFileTypeInfo(D3FileType.Bin.Extension, true, true, true),
			};
			//追加拡張子設定
			IFileLoadSetting fileLoadSetting = AppProperties.M3DConfig.FileLoadSetting;
			// Without a file load setting, the table keeps exactly the flags written above.
			if(fileLoadSetting == null)
			{
				return;
			}
			//VKファイル
			if(fileLoadSetting.VKFileReadEnable)
			{
				// GetFileType returns the instance held in the array, so these assignments edit
				// the table itself. Each extension switched on here must stay in the array, or
				// GetFileType returns null and the assignment throws.
				M3DFileTypeInfo vk3 = GetFileType(D3FileType.Vk3.Extension);
				vk3.Enable = true;
				vk3.IsPublic = true;
				M3DFileTypeInfo vk4 = GetFileType(D3FileType.Vk4.Extension);
				vk4.Enable = true;
				vk4.IsPublic = true;
				M3DFileTypeInfo vk6 = GetFileType(D3FileType.Vk6.Extension);
				vk6.Enable = true;
				vk6.IsPublic = true;
				M3DFileTypeInfo vk7 = GetFileType(D3FileType.Vk7.Extension);
				vk7.Enable = true;
				vk7.IsPublic = true;
			}
			//ZRPファイル
			if(fileLoadSetting.ZrpFileReadEnable)
			{
				// The ZRP setting also enables ZON.
				M3DFileTypeInfo zrp = GetFileType(D3FileType.Zrp.Extension);
				zrp.Enable = true;
				zrp.IsPublic = true;

				M3DFileTypeInfo zon = GetFileType(D3FileType.Zon.Extension);
				zon.Enable = true;
				zon.IsPublic = true;
			}

			// Olympus
			if(fileLoadSetting.OlympusFileReadEnable)
			{
				// The Olympus setting enables both OLS and LEXT.
				M3DFileTypeInfo ols = GetFileType(D3FileType.Ols.Extension);
				ols.Enable = true;
				ols.IsPublic = true;

				M3DFileTypeInfo lext = GetFileType(D3FileType.Lext.Extension);
				lext.Enable = true;
				lext.IsPublic = true;
			}

		}

		/// <summary>
		/// サポートするすべてのファイルタイプ群
		/// </summary>
		/// <remarks>入力と保存は出来る出来ないは別で読み込みと保存の拡張子の数は一致しません</remarks>
		public static M3DFileTypeInfo[] FileTypes
		{
			get { return fileTypes; }
		}

		/// <summary>
		/// パブリックフィルタ可能に設定された拡張子の配列を取得
		/// </summary>
		public static string[]  PublicEnableExtentions
		{
			get
			{
				List<string>  list = new List<string>();
				foreach(M3DFileTypeInfo fileTypeInfo in fileTypes)
				{
					// Both flags are required. For example, Hrx (enabled, not public) and Raw
					// (neither) are skipped.
					if(fileTypeInfo.IsPublic && fileTypeInfo.Enable)
					{
						list.Add(fileTypeInfo.Extention);
					}
				}
				// A new array is built on each call.
				return list.ToArray();
			}
		}

		/// <summary>
		/// パブリックフィルタ可能＆保存可能に設定された拡張子の配列を取得
		/// </summary>
		public static string[] PublicSaveEnableExtentions
		{
			get
			{
				List<string> list = new List<string>();
				foreach(M3DFileTypeInfo fileTypeInfo in fileTypes)
				{
					// None of the optional groups set SaveEnable, so with this table the result is
					// Tdv, Tdr, .dpr, Csv and Bin. Frn, for example, is public and enabled but not
					// save-enabled.
					if(fileTypeInfo.IsPublic && fileTypeInfo.Enable && fileTypeInfo.SaveEnable)
					{
						list.Add(fileTypeInfo.Extention);
					}
				}
				return list.ToArray();
			}
		}

		/// <summary>
		/// 拡張子からファイルタイプ情報を取得
		/// </summary>
		/// <param name="extention">拡張子</param>
		/// <returns></returns>
		/// <remarks>探索方法は線形探索</remarks>
		public static M3DFileTypeInfo GetFileType(string extention)
		{
			// Both sides are lowercased, so ".TDV" matches ".tdv". A null argument throws here.
			extention = extention.ToLower();
			foreach(M3DFileTypeInfo fileTypeInfo in fileTypes)
			{
				if (fileTypeInfo.Extention.ToLower() == extention)
				{
					return fileTypeInfo;
				}
			}
			// Null means the extension is not in the table, and callers must check for it.
			return null;
		}
	}
}
