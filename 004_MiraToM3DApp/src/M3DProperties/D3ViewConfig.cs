using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Resources;
using System;
using System.Drawing;

namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// 3Dビュー設定
	/// </summary>
	public class D3ViewConfig
	{
		/// <summary>
		/// デフォルト値
		/// </summary>
		private static class Default
		{
			/// <summary>
			/// X軸回転角(度)
			/// </summary>
			public const double AngleX = -60;
			/// <summary>
			/// Y軸回転角(度)
			/// </summary>
			public const double AngleY = 0.0;
			/// <summary>
			/// Z軸回転角(度)
			/// </summary>
			public const double AngleZ = 0.0;
			/// <summary>
			/// 回転表示方法
			/// </summary>
			public static readonly DisplayMethods? DisplayMode = null;
			/// <summary>
			/// XY軸倍率(0.0～1.0の値を使います)(%)
			/// </summary>
			public const double Zoom = 1;
			/// <summary>
			/// Z高さ比(XYの最大辺を1に対するZのスケール) パーセント小数3位切捨て
			/// </summary>
			public const double RatioZFactor = 1d / 3d;
			/// <summary>
			/// Z高さ比(XYの最大辺を1に対するZのスケール) 小数点以下桁数
			/// 標準値は６桁
			/// </summary>
			public const int RatioZDecimalPlaces = 6;
			/// <summary>
			/// 解像度
			/// </summary>
			public const ResolutionIndex Resolution = ResolutionIndex.High;
			/// <summary>
			/// 3Dビュー表示拡大率(XYサイズ(cm単位)に掛ける)
			/// </summary>
			public const double ZoomRatio = 0.6;
			/// <summary>
			/// 3Dビューの表示枠サイズ（cm単位）X
			/// </summary>
			public const int Height = 65535;
			/// <summary>
			/// 形状描画方式
			/// </summary>
			public const SurfaceDrawingMethods SurfaceDrawingMethod = SurfaceDrawingMethods.VertexColor;
			/// <summary>
			/// 軸目盛文字オートムーブ
			/// </summary>
			public const Boolean IsAxesNumberAutoMove = false;
			/// <summary>
			/// 軸目盛文字フォント
			/// </summary>
			public readonly static Font AxesScaleFont = new Font(M3DUIControlFont.DefaultFont.Name, 11);
			/// <summary>
			/// カラーガイドスタイル
			/// </summary>
			public const ColorGuideStyle ColorGuideStyleValue = ColorGuideStyle.D3;
			/// <summary>
			/// 最大解像度
			/// </summary>
			public readonly static Size MaxResolution = Size.Empty;
			/// <summary>
			/// 2Dカラーガイド自動範囲合わせ
			/// </summary>
			public const Boolean D2ColorGuideAutoBounds = true;
			/// <summary>
			/// XY軸目盛倍率表示方法
			/// </summary>
			public static readonly D3ViewXYAxesScaleType XYAxesScaleType = D3ViewXYAxesScaleType.BottomLeft;
			/// <summary>
			/// Z基準の高さ表示範囲
			/// </summary>
			public static D3ViewDefaultZClipping DefaultZClipping = D3ViewDefaultZClipping.MaxMinClipping;
			/// <summary>
			/// ZのXYに対する比率
			/// </summary>
			public const Double ZAxisRatio = Double.NaN;
			/// <summary>
			/// XY自動拡大
			/// </summary>
			public const Boolean FixedVertexStep = false;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public D3ViewConfig()
		{
		}

		/// <summary>
		/// X軸回転角(度)
		/// </summary>
		public virtual double AngleX
		{
			// -60 degrees around X is the starting view angle.
			get { return Default.AngleX; }
		}

		/// <summary>
		/// Y軸回転角(度)
		/// </summary>
		public virtual double AngleY
		{
			get { return Default.AngleY; }
		}

		/// <summary>
		/// Z軸回転角(度)
		/// </summary>
		public virtual double AngleZ
		{
			get { return Default.AngleZ; }
		}

		/// <summary>
		/// 回転表示方法
		/// </summary>
		public virtual DisplayMethods? DisplayMode
		{
			// Null means no rotation display method is set by default.
			get { return Default.DisplayMode; }
		}

		/// <summary>
		/// XY軸倍率(0.0～1.0の値を使います)(%)
		/// </summary>
		public virtual double Zoom
		{
			// 1 here is the full 100%.
			get { return Default.Zoom; }
		}

		/// <summary>
		/// Z高さ比(XYの最大辺を1に対するZのスケール) パーセント小数3位切捨て
		/// </summary>
		public virtual double RatioZFactor
		{
			// The Z height is 1/3 of the longest XY side; shown as a percentage it is 33.333 after
			// cutting off past the third decimal place.
			get { return Default.RatioZFactor; }
		}

		/// <summary>
		/// Z高さ比(XYの最大辺を1に対するZのスケール) 小数点以下桁数
        /// 標準値は６桁
		/// </summary>
		public virtual int RatioZDecimalPlaces
		{
			// Six decimal places are used for RatioZFactor.
			get { return Default.RatioZDecimalPlaces; }
		}

		/// <summary>
		/// 解像度
		/// </summary>
		public virtual ResolutionIndex ResolutionIndex
		{
			get { return Default.Resolution; }
		}

		/// <summary>
		/// 3Dビュー表示拡大率(XYサイズ(cm単位)に掛ける)
		/// </summary>
		public virtual Double ZoomRatio
		{
			// 0.6 times the XY size in cm; for example, 10 cm becomes 6 cm.
			get { return Default.ZoomRatio; }
		}

		/// <summary>
		/// 3Dビューの表示枠サイズ（cm単位）X
		/// </summary>
		public virtual int Height
		{
			// 65535 is the height of the display frame, counted in cm.
			get { return Default.Height; }
		}

		/// <summary>
		/// 形状描画方式
		/// </summary>
		public virtual SurfaceDrawingMethods SurfaceDrawingMethod
		{
			get { return Default.SurfaceDrawingMethod; }
		}

		/// <summary>
		/// 軸目盛文字オートムーブ
		/// </summary>
		public virtual Boolean IsAxesNumberAutoMove
		{
			get { return Default.IsAxesNumberAutoMove; }
		}

		/// <summary>
		/// カラーガイドスタイル
		/// </summary>
		public virtual ColorGuideStyle ColorGuideStyle
		{
			get { return Default.ColorGuideStyleValue; }
		}

		/// <summary>
		/// 2Dカラーガイド自動範囲合わせ
		/// </summary>
		/// <remarks>
		/// fileOpenにより、データが変更になるたびに自動範囲合わせ
		/// </remarks>
		public virtual Boolean D2ColorGuideAutoBounds
		{
			get { return Default.D2ColorGuideAutoBounds; }
		}

		/// <summary>
		/// 軸目盛文字フォント
		/// </summary>
		public virtual Font AxesScaleFont
		{
			// One Font instance is shared by all callers, so disposing it would affect every user.
			get { return Default.AxesScaleFont; }
		}

		/// <summary>
		/// 軸目盛文字フォント固定
		/// </summary>
		public virtual Boolean AxesScaleFontFixed
		{
			get { return true; }
		}

		/// <summary>
		/// Z軸比率
		/// </summary>
		public virtual Double DefaultZAxisRatio
		{
            get
            {
                // NaN is the default for the Z to XY ratio.
                return D3ViewConfig.Default.ZAxisRatio;
            }

		}

		/// <summary>
		/// 最大解像度
		/// </summary>
		public virtual Size MaxResolution
		{
			// Size.Empty is the default for the maximum resolution.
			get { return Default.MaxResolution; }
		}

		/// <summary>
		/// XY自動拡大
		/// </summary>
		public virtual Boolean FixedVertexStep
		{
			get { return Default.FixedVertexStep; }
		}

		/// <summary>
		/// XY軸目盛倍率表示方法
		/// </summary>
		public virtual D3ViewXYAxesScaleType XYAxesScaleType
		{
			get { return Default.XYAxesScaleType; }
		}

		/// <summary>
		/// Z基準の高さ表示範囲 
		/// 測定、非測定により基準が異なる。 [3DView,MeasureWorksheet]
		/// </summary>
		public virtual D3ViewDefaultZClipping DefaultZClipping
		{
			// The static field can be reassigned, so the value returned here can change at
			// runtime.
			get { return Default.DefaultZClipping; }
		}
	}
}
