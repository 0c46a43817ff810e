/*
 * Holds process-wide settings in static fields. The static constructor fills a default config
 * object and a font alias table built from the installed font families. Initialize,
 * InitializeFontAliases and InitializeCalibrationUnitDisplayString replace these values, and later
 * reads see the replacements. MeasurementModeEnabled and BrowseModeOnly both read the
 * MeasurementMode array of whichever config is current.
 */
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// アプリケーションプロパティ
	/// </summary>
	public static class AppProperties
	{
		/// <summary>
		/// M3Dアプリケーション設定
		/// </summary>
		private static IM3DConfig m3dConfig;
		
		/// <summary>
		/// フォントの別名とファミリー名の対応表
		/// </summary>
		/// <remarks>アルファベットフォントを日本語のWindowsに搭載している英語版フォントに置き換えます。</remarks>
		private static FontAlias[] fontAliases;

		/// <summary>
		/// 単位の表示文字列
		/// </summary>
		private static ICalibrationUnitDisplayString calibUnitDisplayString;

		/// <summary>
		/// 静的コンストラクタ
		/// </summary>
		static AppProperties()
		{
			// A default config is built here so that M3DConfig and the mode checks work before
			// Initialize is ever called.
			m3dConfig = new M3DConfig();
			List<FontAlias> list = new List<FontAlias>();
			foreach(FontFamily family in FontFamily.Families)
			{
				// Families without a regular style are left out of the alias table.
				if(family.IsStyleAvailable(FontStyle.Regular))
				{
					// The alias and family name are the same, so the default table maps each font
					// to itself until InitializeFontAliases replaces it.
					FontAlias a = new FontAlias(family.Name, family.Name);
					list.Add(a);
				}
			}
			fontAliases = list.ToArray();
		}

		/// <summary>
		/// M3Dアプリケーション設定
		/// </summary>
		public static IM3DConfig M3DConfig
		{
			get { return m3dConfig; }
		}

		/// <summary>
		/// フォントの別名とファミリー名の対応表を取得
		/// </summary>
		/// <remarks>アルファベットフォントを日本語のWindowsに搭載している英語版フォントに置き換えます。</remarks>
		public static FontAlias[] FontAliases
		{
			get { return fontAliases; }
		}

		/// <summary>
		/// 単位表示文字列を取得
		/// </summary>
		/// <value>カスタム設定を指定した値で無ければ標準設定の値。</value>
		/// <remarks>HRX拡張時、取得したValueには定数係数をかける</remarks>
		public static ICalibrationUnitDisplayString CalibrationUnitDisplayString
		{
			get
			{
				if(AppProperties.calibUnitDisplayString != null)
				{
					// A clone is returned on each call, so callers can change the result without
					// touching the stored value. The stored object must implement ICloneable, or
					// this cast throws InvalidCastException.
					return (ICalibrationUnitDisplayString)((ICloneable)AppProperties.calibUnitDisplayString).Clone();
				}
				else
				{
					// When nothing has been set, each call returns a new default object.
					return new M3DCalibrationUnitDisplayString();
				}
			}
		}

		/// <summary>
		/// アプリケーションプロパティ初期化
		/// </summary>
		/// <param name="m3dConfig">アプリケーション設定</param>
		public static void Initialize(IM3DConfig m3dConfig)
		{
			AppProperties.m3dConfig = m3dConfig;
		}

		/// <summary>
		/// フォントの別名とファミリー名の対応表を変更
		/// </summary>
		/// <remarks>アルファベットフォントを日本語のWindowsに搭載している英語版フォントに置き換えます。</remarks>
		public static void InitializeFontAliases(FontAlias[] fontAliases)
		{
			AppProperties.fontAliases = fontAliases;
		}

		/// <summary>
		/// 単位表示文字列を変更
		/// </summary>
		/// <remarks>HRX拡張時、渡すValueには定数係数をかける</remarks>
		public static void InitializeCalibrationUnitDisplayString(ICalibrationUnitDisplayString calibUnitDisplayString)
		{
			AppProperties.calibUnitDisplayString = calibUnitDisplayString;
		}

		/// <summary>
		/// 測定モードが有効か取得
		/// </summary>
		/// <param name="mode">測定モード</param>
		/// <returns>測定モードが有効ならtrue、無効ならfalse。</returns>
		public static Boolean MeasurementModeEnabled(D3MeasurementMode mode)
		{
			// Array.IndexOf returns -1 when the mode is absent. For example, with {Browse,
			// Measure} and Measure, the index is 1, so the result is true.
			return Array.IndexOf(m3dConfig.MeasurementMode, mode) >= 0;
		}

		/// <summary>
		/// 閲覧機能のみのアプリケーションか取得
		/// </summary>
		/// <returns>閲覧機能のみのアプリケーションならtrue、それ以外はfalse。</returns>
		public static Boolean BrowseModeOnly()
		{
			// An array without Browse, including an empty array, is not browse-only.
			if(!MeasurementModeEnabled(D3MeasurementMode.Browse))
			{
				return false;
			}
			// Any entry other than Browse makes this false. For example, {Browse} gives true, but
			// {Browse, Measure} gives false.
			foreach(D3MeasurementMode mode in m3dConfig.MeasurementMode)
			{
				if(mode != D3MeasurementMode.Browse)
				{
					return false;
				}
			}
			return true;
		}
	}
}
