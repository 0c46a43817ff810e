/*
 * Picks the argument type from the raw command line: WinROOFCommandArgs when the arguments are
 * recognised as a WinROOF call, otherwise a plain StandardCommandArgs, both returned as
 * StandardCommandArgs.
 */
using MiraTo.M3DStandard.WinROOFCommand;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// コマンド引数クラスのインスタンス生成を行います。
	/// </summary>
	internal static class CommandArgsFactory
	{
		//メソッド-----------------------------------------------------------

		/// <summary>
		/// 標準アプリケーションのコマンド引数インスタンスを生成します。
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		/// <returns>$3Dメジャーのコマンド引数インスタンス</returns>
		public static StandardCommandArgs CreateCommandArgs(string[] _args)
		{
			if (WinROOFCommandArgs.CheckIsWinROOFCommand(_args))
			{
				// WinROOFの引数あり
				return new WinROOFCommandArgs(_args);
			}

			return new StandardCommandArgs(_args);
		}
	}
}
