namespace MiraTo.D2Figure
{
	/// <summary>
	/// 図形を表します。
	/// </summary>
	public interface ID2Figure
	{
	}
}
