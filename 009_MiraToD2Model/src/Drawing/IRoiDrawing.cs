using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using MiraTo.D2Model.Roi;

namespace MiraTo.D2Model.Drawing
{
	/// <summary>
	/// ROIを描画する図形
	/// </summary>
	public interface IRoiDrawing : ID2ModelEx, IDisposable
	{
		/// <summary>
		/// 変更イベント
		/// </summary>
		event EventHandler Changed;

		/// <summary>
		/// 描画するROI
		/// </summary>
		IRoi Roi { get; set; }

		/// <summary>
		/// 描画できるROIの型
		/// </summary>
		Type RoiType { get; }

		Color Color { get; set; }

		Color BackColor { get; set; }

		float Width { get; set; }

		DashStyle DashStyle { get; set; }
	}

	/// <summary>
	/// 型 T のROIを描画する図形
	/// </summary>
	public interface IRoiDrawing<T> : IRoiDrawing where T : IRoi
	{
		/// <summary>
		/// 描画するROI
		/// </summary>
		new T Roi { get; set; }
	}
}
