using System;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// ApplicationExecuter クラスでアプリケーションを起動する時に使用するデータクラス
	/// </summary>
	public class ApplicationExecuterData
	{		
		private string	applicationPath;	// アプリケーションのパス
		private string	commandArgs;		// 起動コマンド引数
		private string	className;			// ウィンドウのクラス名
		private string	propName;			// ウィンドウの本名
		/// <summary>
		/// IntPtr.Zero means no window is asked to close.
		/// </summary>
		private IntPtr	removeHwnd          // 起動したアプリケーションのウインドウハンドルに
			= IntPtr.Zero;					//  対してPostMessage(WM_CLOSE)を送る。
		private bool	showWindow			// アプリケーションのウィンドウを表示するならtrue
			= true;
		private bool	synchronize;		// 終了を待つなら True
		/// <summary>
		/// Default 30 * 1000 = 30000 ms; the value is in milliseconds, not seconds.
		/// </summary>
		private int		waitTime			// ウィンドウが作成されるまで待つ時間(ms)
			= 30 * 1000;					// [Default]30 秒待つ.

		public ApplicationExecuterData()
		{
		}

		/// <summary>
		/// アプリケーションのパス
		/// </summary>
		public string ApplicationPath
		{
			get { return this.applicationPath;  }
			set { this.applicationPath = value; }
		}

		/// <summary>
		/// 起動コマンド引数
		/// </summary>
		public string CommandArgs
		{
			get { return this.commandArgs;  }
			set { this.commandArgs = value; }
		}

		/// <summary>
		/// ウィンドウのクラス名
		/// </summary>
		public string ClassName
		{
			get { return this.className; }
			set { this.className = value; }
		}

		/// <summary>
		/// ウィンドウの本名
		/// </summary>
		public string PropName
		{
			get { return this.propName; }
			set { this.propName = value; }
		}

		/// <summary>
		/// 起動したアプリケーションのウインドウハンドルに対して PostMessage(WM_CLOSE) を送る。
		/// </summary>
		public IntPtr RemoveHWnd
		{
			get { return this.removeHwnd;  }
			set { this.removeHwnd = value; }
		}

		/// <summary>
		/// アプリケーションのウィンドウを表示するならtrue
		/// </summary>
		public bool ShowWindow
		{
			get { return this.showWindow;  }
			set { this.showWindow = value; }
		}

		/// <summary>
		/// 終了を待つなら True
		/// </summary>
		public bool Synchronize
		{
			get { return this.synchronize;  }
			set { this.synchronize = value; }
		}

		/// <summary>
		/// ウィンドウが作成されるまで待つ時間(ms) ※例) 30秒は 30 * 1000
		/// </summary>
		public int WaitTime
		{
			get { return this.waitTime;  }
			set { this.waitTime = value; }
		}
	}
}
