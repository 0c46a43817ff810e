/*
 * Contract for figures that can be switched on or off and painted onto a GDI+ Graphics.
 */
using System.Drawing;

namespace MiraTo.D2Figure.Drawing
{
	/// <summary>
	/// 描画できる図形を表します。
	/// </summary>
	public interface ID2DrawFigure
	{
		bool Enabled { get; set; }

		void Draw(Graphics g, D2DrawArgs args);
	}
}
