using System;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 3次元測定部のメインコントローラーのインターフェースです。
	/// </summary>
	/// <remarks>
	/// Startup disposes the controller when the main window has closed, so the interface carries
	/// IDisposable.
	/// </remarks>
	public interface IMainController : IDisposable
	{
	}
}
