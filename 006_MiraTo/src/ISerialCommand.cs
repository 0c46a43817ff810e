using System.Windows.Forms;

namespace MiraTo
{
	/// <summary>
	/// SerialCommandQueue で実行する順位
	/// </summary>
	public enum SerialCommandPriority
	{
		High,
		Normal,
		Low,
	}

	/// <summary>
	/// SerialCommandQueue が順に実行するコマンド
	/// </summary>
	public interface ISerialCommand
	{
		SerialCommandPriority Priority { get; }

		/// <summary>
		/// null 以外なら、このコントロールのスレッドで Execute を実行します。
		/// </summary>
		Control InvokingControl { get; }

		void Execute();
	}
}
