/*
 * Creates and exposes the serration option commands: depth measurement, measurement method choice,
 * R value and R position reset.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile.Extend.Serration
{
    /// <summary>
    /// 拡張プロファイルセレーション計測設定オプションに関するコマンドのセットを管理するクラス
    /// </summary>
    public class ExtendSerrationCommandSet : IExtendProfileCommandSet
    {
        private CommandComponent measureDepthCommand;
        private SelectedCommandComponent<ExtendSerrationMeasurementMethod> methodCommand;
 
	    private FunctionalValuedCommandComponent rValueCommand;
        private CommandComponent resetRPositionCommand;

        /// <summary>
        /// 拡張プロファイルセレーション計測設定オプションコマンドセットのインスタンスを初期化します。
        /// </summary>
        public ExtendSerrationCommandSet()
        {
            measureDepthCommand = new CommandComponent();
            methodCommand = new SelectedCommandComponent<ExtendSerrationMeasurementMethod>();
            rValueCommand = new FunctionalValuedCommandComponent();
            // The R value command is set up with three decimal places, a coefficient pair of 0.005
            // and 0.0, and a range of 2 to 20.
            rValueCommand.DecimalPlaces = 3;
            rValueCommand.SetCoefficient(0.005, 0.0);
            rValueCommand.Minimum = 2;
            rValueCommand.Maximum = 20;

            resetRPositionCommand = new CommandComponent();
        }

        /// <summary>
        /// 計測コマンド
        /// </summary>
        public SelectedCommandComponent<ExtendSerrationMeasurementMethod> MethodCommand
        {
            get { return methodCommand; }
        }

        /// <summary>
        /// 深さ計測コマンド
        /// </summary>
        public CommandComponent MeasureDepthCommand
        {
            get { return measureDepthCommand; }
        }

        /// <summary>
        /// Rフィルタ値コマンド
        /// </summary>
        public FunctionalValuedCommandComponent RValueCommand
        {
            get { return rValueCommand; }
        }

        /// <summary>
        /// Rフィルタ位置リセットコマンド
        /// </summary>
        public CommandComponent ResetRPositionCommand
        {
            get { return resetRPositionCommand; }
        }
    }
}
