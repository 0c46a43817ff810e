/*
 * Keeps a most-recent-first list of up to eight full file paths and converts it to and from one
 * settings string. Reload replaces the list from SettingsWrapper.RecentFiles, Add and Remove
 * change it only in memory, and Save writes it back, so edits persist only once Save is called.
 * Clone and Copy give a separate list with the same entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Linq;

using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 最近使用したファイル
	/// </summary>
	class RecentFiles : ICloneable
	{
		/// <summary>
		/// Upper bound on entries; Add drops the last, oldest path once a ninth has been inserted
		/// at the front.
		/// </summary>
		const int Max = 8;
		/// <summary>
		/// Paths are joined with CRLF in the stored setting; Reload splits on the same text and
		/// skips empty pieces, so blank lines never become entries.
		/// </summary>
		const string Sepalator = ("\r\n");

		readonly List<string> files = new List<string>();

		//------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//------------------------------------------------------------
		public RecentFiles()
		{
		}

		//------------------------------------------------------------
		/// <summary>
		/// ファイル一覧
		/// </summary>
		//------------------------------------------------------------
		public string[] Files
		{
			get
			{
				// Returns a copy, so changing this array does not change the list.
				return files.ToArray();
			}
		}




		//------------------------------------------------------------
		/// <summary>
		/// 設定から再取得
		/// </summary>
		//------------------------------------------------------------
		public void Reload(SettingsWrapper _setting)
		{
			string[] files = _setting.RecentFiles.Split(new string[] { Sepalator }, StringSplitOptions.RemoveEmptyEntries);
			this.files.Clear();
			this.files.AddRange(files);
		}

		//------------------------------------------------------------
		/// <summary>
		/// 設定に保存
		/// </summary>
		//------------------------------------------------------------
		public void Save(SettingsWrapper _setting)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string file in files)
			{
				sb.Append(file);
				sb.Append(Sepalator);
			}
			// Trim strips the separator left after the last path, so paths A and B are stored as
			// A, CRLF, B with nothing trailing.
			_setting.RecentFiles = sb.ToString().Trim();
		}

		//------------------------------------------------------------
		/// <summary>
		/// パスの追加
		/// </summary>
		/// <param name="_fileName">追加するパス</param>
		/// <remarks>最新を先頭に追加する</remarks>
		//------------------------------------------------------------
		public void Add(string _fileName)
		{
			FileInfo fileInfo = new FileInfo(_fileName);
			// Normalizing to the full path first means a relative and an absolute name for the
			// same file give one entry, which moves to the front. Matching in Remove is an exact,
			// case-sensitive string comparison.
			Remove(fileInfo.FullName);
			files.Insert(0, fileInfo.FullName);
			if (files.Count > Max)
			{
				files.RemoveAt(files.Count - 1);
			}
		}

		//------------------------------------------------------------
		/// <summary>
		/// パスの削除
		/// </summary>
		/// <param name="_fileName"></param>
		//------------------------------------------------------------
		public void Remove(string _fileName)
		{
			files.Remove(_fileName);
		}

		//------------------------------------------------------------
		/// <summary>
		/// クローン
		/// </summary>
		/// <returns></returns>
		//------------------------------------------------------------
		public object Clone()
		{
			RecentFiles clone = new RecentFiles();
			clone.Copy(this);
			return clone;
		}

		//------------------------------------------------------------
		/// <summary>
		/// コピー
		/// </summary>
		/// <param name="src"></param>
		//------------------------------------------------------------
		public void Copy(RecentFiles src)
		{
			files.Clear();
			files.AddRange(src.files);
		}
	}
}
