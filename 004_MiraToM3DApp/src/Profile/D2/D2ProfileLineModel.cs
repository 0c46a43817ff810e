/*
 * Wraps a D2Line to draw one profile measurement line. The profile ROI is kept as given, and each
 * time it is set, a plain LineRoi with the same endpoints is pushed into the inner line.
 * Visibility, color, width and dash settings pass straight through to the inner line, and Draw
 * delegates to it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.D2
{
	/// <summary>
	/// Profile-Measureの描画付加情報と管理を行うクラスです。
	/// </summary>
	internal class D2ProfileLineModel : ID2Model
	{
		// モデルのライン
		private D2Line core;

		// 測定範囲(Line)
		private ProfileLineRoi roi = ProfileLineRoi.Empty;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public D2ProfileLineModel()
		{
			// The inner line is created once and lives as long as this model.
			core = new D2Line();
		}

		/// <summary>
		/// 描画位置を取得または設定します。
		/// </summary>
		public ProfileLineRoi Roi
		{
			get
			{
				return roi;
			}

			set
			{
				roi = value;
				// Only the start and end points reach the drawn line, so FixedDirection has no
				// effect on drawing. Until this setter runs, the inner line keeps its own default
				// ROI rather than ProfileLineRoi.Empty.
				core.Roi = new LineRoi(roi.Start, roi.End);
			}
		}

		/// <summary>
		/// ラインの表示か非表示を表すブール値を取得または設定します。
		/// </summary>
		public Boolean Enabled
		{
			get
			{
				return core.Enabled;
			}

			set
			{
				core.Enabled = value;
			}
		}

		/// <summary>
		/// ラインの色を取得または設定します。
		/// </summary>
		public Color Color
		{
			get
			{
				return core.Color;
			}

			set
			{
				core.Color = value;
			}
		}

		/// <summary>
		/// ラインの幅を取得または設定します。
		/// </summary>
		public Single Width
		{
			get
			{
				return core.Width;
			}

			set
			{
				core.Width = value;
			}
		}

		/// <summary>
		/// ラインのタイプを取得または設定します。
		/// </summary>
		public DashStyle DashStyle
		{
			get
			{
				return core.DashStyle;
			}

			set
			{
				core.DashStyle = value;
			}
		}

		/// <summary>
		/// DashStyle属性がCustom属性に設定されている場合のカスタマイズされた間隔の配列を返します。
		/// </summary>
		public Single[] DashPattern
		{
			get
			{
				return core.DashPattern;
			}

			set
			{
				core.DashPattern = value;
			}
		}

		/// <summary>
		/// Roiを描画します。
		/// </summary>
		/// <param name="g">描画に使用するGraphicsオブジェクト。</param>
		/// <param name="clipRect">描画位置を表すRectangle構造体。</param>
		public void Draw(Graphics g, Rectangle clipRect)
		{
			// Drawing uses only the inner line's state.
			core.Draw(g, clipRect);
		}
	}
}
