namespace MiraTo
{
	/// <summary>
	/// x から y を求める関数
	/// </summary>
	public interface IFunction
	{
		double Calc(double x);
	}
}
