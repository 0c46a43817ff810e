using System;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// アプリケーション起動の為の処理を行います。
	/// </summary>
	public	abstract class ApplicationExecuterBase
	{
		/// <summary>
		/// Stays IntPtr.Zero until a derived Execute fills it in.
		/// </summary>
		protected	IntPtr	hProcess = IntPtr.Zero;

		/// <summary>
		/// プロセスハンドルの取得
		/// </summary>
		public	IntPtr	ProcessHandle
		{
			get { return hProcess; }
		}

		protected ApplicationExecuterBase()
		{
		}

		/// <summary>
		/// アプリケーションの実行を行います。
		/// </summary>
		/// <param name="data">アプリケーション起動のための必要な情報</param>
		public abstract void	Execute(ApplicationExecuterData data);
	}
}
