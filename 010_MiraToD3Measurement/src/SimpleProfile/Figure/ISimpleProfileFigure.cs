/*
 * Declares the figures that are drawn over a height profile and the shapes built on them: points,
 * heights, segments, vertical and horizontal lines, polygons, curves and circles. Each figure
 * holds the section data it is placed on and reports edits through ValueChanged. Composite figures
 * pass their section data down to the figures they are built from.
 */
using System;
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 簡易プロファイルの図形
	/// </summary>
	public interface ISimpleProfileFigure
	{
		/// <summary>値が変わったときに発生する</summary>
		event EventHandler<SimpleProfileFigureValueChangeEventArgs> ValueChanged;

		/// <summary>図形の位置を決める断面データ (nm)</summary>
		SectionDataNm SectionData { get; }

		/// <summary>
		/// The implementations here return a new figure of the same kind. Whether child figures are
		/// cloned or shared depends on the class.
		/// </summary>
		ISimpleProfileFigure Clone();

		/// <summary>
		/// The implementations here do nothing when src is of another class.
		/// </summary>
		void CopyValue(ISimpleProfileFigure src);

		/// <summary>断面データを設定する (断面に沿う図形はそれに合わせて動く)</summary>
		void SetSectionData(SectionDataNm sectionData);
	}

	/// <summary>点の図形</summary>
	public interface ISimpleProfilePoint : ISimpleProfileFigure
	{
		PointD Point { get; }
	}

	/// <summary>高さを表す図形</summary>
	public interface ISimpleProfileHeightFigure : ISimpleProfileFigure
	{
		double Y { get; }
	}

	/// <summary>高さを表す点</summary>
	public interface ISimpleProfileHeightPoint : ISimpleProfileHeightFigure, ISimpleProfilePoint
	{
	}

	/// <summary>線分の図形</summary>
	public interface ISimpleProfileSegment : ISimpleProfileFigure
	{
		SegmentD Segment { get; }
	}

	/// <summary>縦線 (X 一定)</summary>
	public interface ISimpleProfileVerticalLine : ISimpleProfileFigure
	{
		double X { get; set; }

		/// <summary>X に最も近い断面の点</summary>
		PointD NearPoint { get; }
	}

	/// <summary>横線 (Y 一定)</summary>
	public interface ISimpleProfileHorizontalLine : ISimpleProfileHeightFigure
	{
		/// <summary>
		/// Hides the read-only Y of ISimpleProfileHeightFigure with a settable one, so a single
		/// public Y property satisfies both interfaces.
		/// </summary>
		new double Y { get; set; }
	}

	/// <summary>多角形</summary>
	public interface ISimpleProfilePolygon : ISimpleProfileFigure
	{
		int Count { get; }
		double[] XValues { get; }
		double[] YValues { get; }
	}

	/// <summary>曲線</summary>
	public interface ISimpleProfileCurve : ISimpleProfileFigure
	{
		int Count { get; }
		double[] XValues { get; }
		double[] YValues { get; }
		void SetValues(double[] xValues, double[] yValues);
	}

	/// <summary>円を表す図形</summary>
	public interface ISimpleProfileCircle : ISimpleProfileFigure
	{
		Circle Circle { get; }
	}
}
