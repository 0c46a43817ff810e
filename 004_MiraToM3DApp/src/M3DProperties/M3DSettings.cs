/*
 * Chooses which SettingsWrapper type CreateNew instantiates. The default is SettingsWrapper
 * itself. Initialize can replace it with another type, but only after checking that the type is
 * SettingsWrapper or derives from it and has a public parameterless constructor.
 */
using System;
using System.Reflection;
using MiraTo.M3DUI;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.M3DProperties
{
	public  static class M3DSettings
	{
		/// <summary>
		/// 作成するインスタンスの形式
		/// </summary>
		/// <remarks>他バージョンのM3Dからアップグレードした場合に適切な形式を返すようにして下さい。</remarks>
		private static Type settingsType;

		/// <summary>
		/// 静的コンストラクタ
		/// </summary>
		static M3DSettings()
		{
			settingsType = typeof(SettingsWrapper);
		}

		/// <summary>
		/// M3D設定タイプ初期化
		/// </summary>
		public static void Initialize(Type settingsType)
		{
			//追加チェック
			if(CheckInheritsSettingsWrapper(settingsType) == false)
			{
				// The stored type is left unchanged when either check throws.
				throw new ArgumentException("Not inherits.");
			}
			//基本コンストラクタがあるか確認
			ConstructorInfo constructorInfo = settingsType.GetConstructor(new Type[]{});

			// The empty type array asks for a public parameterless constructor, which
			// Activator.CreateInstance needs in CreateNew.
			if (constructorInfo == null)
			{
				throw new ArgumentException("No default constructor.");
			}
	
			M3DSettings.settingsType = settingsType;
		}
		
		/// <summary>
		/// 新規インスタンスを作成
		/// </summary>
		public static SettingsWrapper CreateNew()
		{
			// Each call returns a new instance.
			return (SettingsWrapper)Activator.CreateInstance(settingsType);
		}

		/// <summary>
		/// SettingsWrapperを継承しているかチェック
		/// </summary>
		private static Boolean CheckInheritsSettingsWrapper(Type t)
		{
			if (t.Equals(typeof(SettingsWrapper)))
			{
				return true;
			}
			// This walks up the base-type chain. SettingsWrapperXml reaches SettingsWrapper and
			// gives true, while an unrelated type ends at object, whose BaseType is null, and
			// gives false.
			return (t.BaseType != null) && CheckInheritsSettingsWrapper(t.BaseType);
		}
	}
}
