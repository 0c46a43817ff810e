/*
 * Holds the six commands that control chart zoom: magnify, reduce, optimize, original ratio, and
 * separate horizontal and vertical magnification values. Both magnification values are limited to
 * 0.1 through 10000. SetEnabled turns all six on or off together.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile
{
	/// <summary>
	/// チャートの拡大縮小を管理するクラス
	/// <para>拡大率の制限、原寸カーソル倍率を変更する</para>
	/// </summary>
	public class ChartMagnificationCommandSet
	{
		#region プロパティ
		public CommandComponent MagnifyCommand { get; } = new CommandComponent();
		public CommandComponent ReduceCommand { get; } = new CommandComponent();
		public CommandComponent OptimizeCommand { get; } = new CommandComponent();
		public CheckedCommandComponent OriginalRatioCommand { get; } = new CheckedCommandComponent();
		public ValuedCommandComponent HorizontalMagnificationCommand { get; } = new ValuedCommandComponent();
		public ValuedCommandComponent VerticalMagnificationCommand { get; } = new ValuedCommandComponent();

		// コンストラクタ
		public ChartMagnificationCommandSet()
		{
			// The limits apply to each axis separately; for example, 0.1 horizontal with 10000
			// vertical is within range.
			HorizontalMagnificationCommand.Minimum = 0.1;
			HorizontalMagnificationCommand.Maximum = 10000;
			VerticalMagnificationCommand.Minimum = 0.1;
			VerticalMagnificationCommand.Maximum = 10000;
		}
		#endregion

		#region メソッド
		/// <summary>
		/// No state of its own is kept, so the last call wins; enabling all six again also brings
		/// back any single command that outside code had disabled.
		/// </summary>
		public void SetEnabled(bool enable)
		{
			MagnifyCommand.Enabled = enable;
			ReduceCommand.Enabled = enable;
			OptimizeCommand.Enabled = enable;
			OriginalRatioCommand.Enabled = enable;
			HorizontalMagnificationCommand.Enabled = enable;
			VerticalMagnificationCommand.Enabled = enable;
		}
		#endregion
	}
}
