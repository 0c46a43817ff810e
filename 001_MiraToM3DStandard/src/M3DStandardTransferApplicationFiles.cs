/*
 * Computes the default path of the WinROOF executable relative to the folder above this
 * application's startup folder. The cloud flag, fixed in the constructor, selects a fixed WinROOF
 * subfolder. OEM builds instead scan the sibling folders for exactly one executable. All other
 * builds use a fixed WinROOF2023 subfolder. An empty string means no single executable was found.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common.Transfer;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// 標準アプリケーションの持つ外部アプリケーションファイルクラスを表します。
	/// </summary>
	class M3DStandardTransferApplicationFiles : ITransferApplicationFiles
	{
		/// <summary>
		/// WinROOFの除外フォルダ
		/// </summary>
		private static string[] ExclusionFolders = { "3dmeasurement", "e-tiling", "license", "miscam", "runtime", "magicalfine", "surftopeye" };

		/// <summary>
		/// WinROOFの除外ファイル名
		/// </summary>
		private static string[] ExclusionExes = { "demosecurity.exe", "hasp_rt.exe", "rebooter.exe" };

		/// <summary>
		/// ProductのインストールディレクトリからWinROOFの実行ファイルのパスを取得します。
		/// </summary>
		public string DefaultD2MApplicationPath
		{
			get
			{
				// $3DのインストールディレクトリパスやWinROOFのインストールディレクトリ
				DirectoryInfo d3mDir = new DirectoryInfo(Application.StartupPath);
				string parentDir = "";
				// When the startup folder is a drive root, Parent is null and parentDir stays
				// empty, so the paths built below become relative.
				if (d3mDir.Parent != null)
				{
					parentDir = d3mDir.Parent.FullName;
				}


				// クラウド版はパスが固定なので比較するのは名前だけ
				if (WinROOFisCloud)
				{
					return Path.Combine(parentDir, "WinROOF\\WinROOF.exe");
				}

				// OEM版はフォルダ、DLL・EXEも固定ではないので
				// とりあえずWinROOFフォルダに対し除外リストを適用した後、の残ったフォルダに対しEXEを探す
				// フォルダ内にEXEが2つ以上ある場合は失敗出力
				if (ApplicationInfo.IsOEM)
				{
					DirectoryInfo parent = new DirectoryInfo(parentDir);
					// Sibling folders whose lower-cased names appear in ExclusionFolders are
					// skipped; the match is exact after ToLower, not a partial match.
					DirectoryInfo[] folders = parent.GetDirectories().Where(n =>
						ExclusionFolders.Any(folder => folder == n.Name.ToLower()) == false).ToArray();

					string winroofExe = "";
					foreach (var folder in folders)
					{
						string[] exes = Directory.GetFiles(folder.FullName, "*.exe").
							Where(n => ExclusionExes.Any(file => file == Path.GetFileName(n).ToLower()) == false).ToArray();
						// Exactly one non-excluded exe is allowed across all remaining folders.
						// Two in one folder, or one each in two folders, both return "".
						if (exes.Length > 1)
						{
							return "";
						}
						else if (exes.Length == 1)
						{
							if (string.IsNullOrEmpty(winroofExe) == false)
							{
								// 2つ以上の実行可能EXEが見つかった場合
								return "";
							}
							winroofExe = exes[0];
						}
					}

					// 該当するEXEが1つもなければここで何もなし を返す
					return winroofExe;
				}
				else
				{
					string winrooffolder = parentDir;
					if (!string.IsNullOrEmpty(winrooffolder))
					{
						winrooffolder = Path.Combine(winrooffolder, "WinROOF2023");
					}
					// With an empty parentDir the result is just "WinROOF.exe".
					return Path.Combine(winrooffolder, "WinROOF.exe");
				}
			}
		}

		/// <summary>
		/// WinROOFがCloudか
		/// </summary>
		private bool WinROOFisCloud
		{
			get;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="winROOFisCloud">クラウド版WinROOFとの連携を行うか</param>
		public M3DStandardTransferApplicationFiles(bool winROOFisCloud)
		{
			WinROOFisCloud = winROOFisCloud;
		}
	}
}
