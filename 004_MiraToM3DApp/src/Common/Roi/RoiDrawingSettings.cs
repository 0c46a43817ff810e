using System.Drawing;
using System.Drawing.Drawing2D;
using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.Common.Roi
{
	/// <summary>
	/// ROI の描画設定 (線の色・幅・線種と塗りつぶし色)。SetValueToRoi で描画オブジェクトに設定する。
	/// </summary>
	public class RoiDrawingSettings
	{
		/// <summary>塗りつぶし色 (Color.Transparent のとき塗りつぶさない)</summary>
		public Color BackColor { get; set; } = Color.Transparent;

		/// <summary>線の色</summary>
		public Color Color { get; set; }

		/// <summary>線の幅</summary>
		public float Width { get; set; }

		/// <summary>線種</summary>
		public DashStyle DashStyle { get; set; } = DashStyle.Solid;

		/// <summary>
		/// 設定値を ROI の描画オブジェクトに設定する
		/// </summary>
		public void SetValueToRoi(IRoiDrawing drawer)
		{
			drawer.BackColor = BackColor;
			drawer.Color = Color;
			drawer.Width = Width;
			drawer.DashStyle = DashStyle;
		}
	}
}
