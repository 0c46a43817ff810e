using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement
{
	/// <summary>
	/// 簡易プロファイルの計測結果
	/// </summary>
	public interface ISimpleProfileResult : IMeasurementResult, IDisposable
	{
		/// <summary>項目別の計測結果</summary>
		MeasurementItem[] Items { get; }

		/// <summary>計測した断面線</summary>
		SimpleProfileLine ProfileLine { get; }

		/// <summary>結果を表す図形すべて</summary>
		ISimpleProfileFigure[] Figures { get; }

		/// <summary>計測値を示す図形</summary>
		ISimpleProfileFigure[] MeasurementFigures { get; }

		/// <summary>編集できる図形</summary>
		ISimpleProfileFigure[] Tool { get; }

		/// <summary>補助の図形</summary>
		ISimpleProfileFigure[] AdditionalFigures { get; }

		/// <summary>計測項目のラベルを置く位置 (その項目がなければ NaN)</summary>
		PointD GetOrigin(MeasurementItem measurementItem);

		/// <summary>同じ計測を別の断面線で行った結果 (図形は複製する)</summary>
		ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine);
	}
}
