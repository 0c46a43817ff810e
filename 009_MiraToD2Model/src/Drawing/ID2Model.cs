using System.Drawing;

namespace MiraTo.D2Model.Drawing
{
	/// <summary>
	/// 2Dビューに描画する図形
	/// </summary>
	public interface ID2Model
	{
		/// <summary>
		/// 描画するかどうか
		/// </summary>
		bool Enabled { get; set; }

		/// <summary>
		/// 図形を描画する
		/// </summary>
		/// <param name="g">描画を実行するGraphics</param>
		/// <param name="clipRect">表示領域</param>
		void Draw( Graphics g, Rectangle clipRect );
	}

	/// <summary>
	/// 表示領域のクリップを外して描画できる図形
	/// </summary>
	public interface ID2ModelEx : ID2Model
	{
		/// <summary>
		/// クリップを一時解除して描画するかどうか
		/// </summary>
		bool Unclip { get; set; }
	}
}
