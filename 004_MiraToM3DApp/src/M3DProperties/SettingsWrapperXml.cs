/*
 * Stores settings in an XML file at the path given to Initialize. When no path is set, the file is
 * missing or unreadable, or it lacks a userSettings element, the base class storage is used
 * instead. Save writes each property under configuration/userSettings, either as text through its
 * TypeConverter or as value/string children for a StringCollection. Reload reads that same layout
 * back. Until Initialize runs, the path is null and both methods defer to the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.IO;
using System.Xml;
using System.ComponentModel;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// プロパティの値をXMLファイルへ保存できるSettingsWrapper
	/// </summary>
	public class SettingsWrapperXml : SettingsWrapper
	{
		/// <summary>
		/// 設定ファイルパス
		/// </summary>
		private  static string settingFilePath;

		/// <summary>
		/// プロパティ情報
		/// </summary>
		private static  List<PropertyInfo> properties;

		/// <summary>
		/// 静的コンストラクタ
		/// </summary>
		static SettingsWrapperXml()
		{

		}

		/// <summary>
		/// プロパティ情報
		/// </summary>
		private PropertyInfo[] Properties
		{
			get
			{
				return properties.ToArray();
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public static void Initialize(string settingFilePath)
		{
			SettingsWrapperXml.settingFilePath = settingFilePath;

			// リフレクションでプロパティを取得しておく
			properties = new List<PropertyInfo>();
			// Properties are read from SettingsWrapperXml itself, not from the runtime type, so
			// properties declared only in a subclass are neither saved nor reloaded.
			foreach(PropertyInfo info in typeof(SettingsWrapperXml).GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				// Only writable properties are kept, because Reload assigns each one.
				if(!info.IsSpecialName && info.CanWrite)
				{
					properties.Add(info);
				}
			}
		}

		/// <summary>
		/// 保存
		/// </summary>
		public override void Save()
		{
			// With no path, the base class storage is used.
			if(String.IsNullOrEmpty(settingFilePath))
			{
				base.Save();
				return;
			}
			
			// ディレクトリが無い場合は作成する
			String directory = Path.GetDirectoryName(settingFilePath);
			// A missing folder is created first so that doc.Save can write the file.
			if(Directory.Exists(directory) == false)
			{
				Directory.CreateDirectory(directory);
			}
			XmlDocument doc = new XmlDocument();
			// ドキュメント宣言を作成
			XmlProcessingInstruction proc = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
			doc.AppendChild(proc);
			// ドキュメントルートを作成
			XmlElement docRoot = doc.CreateElement("configuration");
			doc.AppendChild(docRoot);
			// ユーザー設定要素を作成
			XmlElement userSettingsElement = doc.CreateElement("userSettings");
			docRoot.AppendChild(userSettingsElement);
			// 各プロパティの値を出力
			foreach(PropertyInfo info in Properties)
			{
				// Each property is written as an element named after the property, which Reload
				// finds by the same name.
				XmlElement element = doc.CreateElement(info.Name);
				userSettingsElement.AppendChild(element);
				TypeConverter converter = TypeDescriptor.GetConverter(info.PropertyType);
				// The same test is used in Reload, so a value saved as text is read back through
				// the same converter.
				if(converter.CanConvertFrom(typeof(String)))
				{
					String text = converter.ConvertToString(info.GetValue(this, null));
					// Null or empty text leaves an empty element.
					if(String.IsNullOrEmpty(text) == false)
					{
						element.InnerText = text;
					}
				}
				else if(info.PropertyType == typeof(StringCollection))
				{
					StringCollection collection = (StringCollection)info.GetValue(this, null);
					// A null collection leaves the element without a value child, and Reload then
					// assigns null again.
					if(collection != null)
					{
						XmlElement valueElement = doc.CreateElement("value");
						element.AppendChild(valueElement);
						foreach(String text in collection)
						{
							XmlElement stringElement = doc.CreateElement("string");
							valueElement.AppendChild(stringElement);
							stringElement.InnerText = text;
						}
					}
				}
			}
			// Any existing file is overwritten.
			doc.Save(settingFilePath);
		}

		/// <summary>
		/// 再読込
		/// </summary>
		public override void Reload()
		{
			// 設定ファイルが無い場合は開かない
			if(String.IsNullOrEmpty(settingFilePath) || File.Exists(settingFilePath) == false)
			{
				// A missing file falls back to the base class.
				base.Reload();
				return;
			}

			XmlDocument doc = new XmlDocument();
			try
			{
				// 読み込み
				doc.Load(settingFilePath);
			}
			catch
			{
				// 通常のファイルサービスを使用
				base.Reload();
				// A file that fails to parse also falls back to the base class.
				return;
			}
			XmlElement userSettingsElement = (XmlElement)doc.SelectSingleNode("/configuration/userSettings");
			// ユーザー設定が無い場合は開かない
			if(userSettingsElement == null)
			{
				// 通常のファイルサービスを使用
				base.Reload();
				return;
			}
			// 各プロパティの値を読み込み
			foreach(PropertyInfo info in Properties)
			{
				// A property without an element keeps its current value.
				XmlElement element = (XmlElement)userSettingsElement.SelectSingleNode(info.Name);
				if(element != null)
				{
					// A conversion or assignment error for one property is caught, leaving that
					// property unchanged while the loop continues with the rest.
					try
					{
						TypeConverter converter = TypeDescriptor.GetConverter(info.PropertyType);
						if(converter.CanConvertFrom(typeof(String)))
						{
							object value = converter.ConvertFromString(element.InnerText);
							info.SetValue(this, value, null);
						}
						else if(info.PropertyType == typeof(StringCollection))
						{
							StringCollection collection = null;
							XmlNode valueElement = element.SelectSingleNode("value");
							if(valueElement != null)
							{
								collection = new StringCollection();
								XmlNodeList stringElements = valueElement.SelectNodes("string");
								foreach(XmlElement stringElement in stringElements)
								{
									collection.Add(stringElement.InnerText);
								}
							}
							// When there is no value child, this assigns null, matching how Save
							// writes a null collection.
							info.SetValue(this, collection, null);
						}

					}
					catch{}
				}
			}		
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Saving right after the base reset writes the default values to the XML file, or to
			// the base class storage when no path is set.
			Save();
		}
	}
}
