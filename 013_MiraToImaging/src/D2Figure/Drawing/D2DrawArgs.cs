namespace MiraTo.D2Figure.Drawing
{
	/// <summary>
	/// 図形の描画に渡す引数
	/// </summary>
	public class D2DrawArgs
	{
	}
}
