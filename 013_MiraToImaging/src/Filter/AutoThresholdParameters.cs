/*
 * Holds the settings for automatic threshold selection in a packed struct that goes by reference
 * straight to the native threshold routine. The public properties read and write that struct's
 * fields directly, so whatever is set last is what the native call sees. The constructor fills in
 * a complete default set, so a new instance can be used without setting anything.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 自動閾値決定フィルタ用のパラメータ。
	/// </summary>
	public class AutoThresholdParameters : IVsFilterParameters
	{
		/// <summary>
		/// アンマネージド用構造体。
		/// 自動二値化のパラメータ。
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal unsafe struct VsiFilterAutoThresholdParameter
		{
			/// <summary>閾値計算用取得方法</summary>
			 public VsiFilterThresholdCalcType ThresholdCalc;
			/// <summary>閾値計算用輝度の指定</summary>
			 public VsiTargetObjects ThresholdBrightness;
			/// <summary>閾値範囲</summary>
			 public VsRange Range;
			/// <summary>検出割合</summary>
			 public VsRange Ratio;
		}

		/// <summary>
		/// Internal so the filter can pass this field by ref without a copy; each property setter
		/// writes into it.
		/// </summary>
		internal VsiFilterAutoThresholdParameter parameter;	// フィルタ呼び出し用パラメータ構造体

		/// <summary>
		/// コンストラクタ。デフォルト値を設定する。
		/// </summary>
		public AutoThresholdParameters()
		{
			// Defaults: threshold range 0 to 255 and ratio range 1 to 100.
			parameter.ThresholdCalc = VsiFilterThresholdCalcType.Distinction;
			parameter.ThresholdBrightness = VsiTargetObjects.Bright;
			parameter.Range.Lo = 0;
			parameter.Range.Hi = 255;
			parameter.Ratio.Lo = 1;
			parameter.Ratio.Hi = 100;
		}


		public bool Validate(IVsiImage image)
		{
			// Accepts every combination of values; the image is not looked at.
			return true;
		}

		/// <summary>閾値計算用取得方法</summary>
		public VsiFilterThresholdCalcType ThresholdCalc
		{
			get { return parameter.ThresholdCalc; }
			set
			{
				parameter.ThresholdCalc = value;
			}
		}

		/// <summary>閾値計算用輝度の指定</summary>
		public VsiTargetObjects ThresholdBrightness
		{
			get { return parameter.ThresholdBrightness; }
			set
			{
				parameter.ThresholdBrightness = value;
			}

		}

		/// <summary>閾値範囲</summary>
		public VsRange Range
		{
			get { return parameter.Range; }
			set
			{
				parameter.Range= value;
			}

		}

		/// <summary>検出割合</summary>
		public VsRange Ratio
		{
			get { return parameter.Ratio; }
			set
			{
				parameter.Ratio= value;
			}

		}
	}
}
