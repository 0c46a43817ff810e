namespace MiraTo.M3DApp
{
	/// <summary>
	/// コントローラー初期化時のパラメータ (IController.Initialize に渡す)
	/// </summary>
	public interface IControllerInitializeParameter
	{
	}
}
