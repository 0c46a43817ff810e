/*
 * Adapts a 2D balloon drawing model to the measurement-result label interface, so callers can
 * position, color, enable and set text on one balloon through a single object. D2Model and Baloon
 * both hand out the same instance, which is created with AdjustInMonitor turned on.
 */
using System;
using System.Drawing;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.PointHeightEx
{
	/// <summary>
	/// 
	/// </summary>
	class PointHeightExResultBalloon : IMeasurementResultD2LabelModel
	{
		D2BalloonD model;

		/// <summary>
		/// 
		/// </summary>
		public PointHeightExResultBalloon()
		{
			model = new D2BalloonD();
			model.AdjustInMonitor = true;
		}

		#region IDisposable メンバ
		/// <summary>
		/// 解放処理
		/// </summary>
		public void Dispose()
		{
			model = null;
		}
		#endregion

		#region IMeasurementResultD2LabelModel メンバ
		/// <summary>
		/// 
		/// </summary>
		public ID2Model D2Model
		{
			get { return model; }
		}
		/// <summary>
		/// 
		/// </summary>
		public D2BalloonD Baloon
		{
			get { return model; }
		}
		/// <summary>
		/// オフセット
		/// </summary>
		public Point Offset
		{
			get { return Baloon.BalloonOffset; }
			set { Baloon.BalloonOffset = value; }
		}
		/// <summary>
		/// 領域
		/// </summary>
		public RectangleF Bounds
		{
			get { return model.BalloonRectangle; }
		}
		/// <summary>
		/// 背景色
		/// </summary>
		public Color BackColor
		{
			get { return model.BackColor; }
			set
			{
				// The frame takes the same color as the background, so setting BackColor leaves no
				// separately colored border.
				model.BackColor = value;
				model.FrameColor = value;
			}
		}
		/// <summary>
		/// フォント
		/// </summary>
		public Font Font
		{
			get { return model.Font; }
			set { model.Font = value; }
		}
		/// <summary>
		/// 前景色
		/// </summary>
		public Color ForeColor
		{
			get { return model.ForeColor; }
			set { model.ForeColor = value; }
		}
		/// <summary>
		/// 有効確認プロパティ
		/// </summary>
		public bool Enabled
		{
			get { return model.Enabled; }
			set { model.Enabled = value; }
		}
		/// <summary>
		/// テキスト
		/// </summary>
		public string Text
		{
			// The data object is converted to a string on read, so a null Data comes back as an
			// empty string.
			get { return Convert.ToString(model.Data); }
			set { model.Data = value; }
		}
		#endregion
	}
}
