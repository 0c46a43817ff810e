/*
 * Holds the commands the VSI tool panel uses. These are a selection over ExtendVsiMethods for
 * automatic cursor detection, checked toggles for moving pairs, cursor display and using the
 * default origin size, a valued command for the origin size, and plain commands for angle copy,
 * next, back and measure. Every command is created in the constructor and exposed through a getter
 * only, so the instances never change after construction. UnitDisplayControl is the one settable
 * member and holds a control supplied from outside.
 */
using System.Windows.Forms;

using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile.Extend.ValnoTec
{
    /// <summary>
    /// ブラシウェア方法のコマンドセットです。
    /// </summary>
    public class ExtendValnoTecVsiCommandSet : IExtendProfileCommandSet
    {
        /// <summary>
        /// 使用する自動線検出法。
        /// </summary>
        public enum ExtendVsiMethods
        {
            /// <summary>
            /// 左右
            /// </summary>
            Both,
            /// <summary>
            /// 左
            /// </summary>
            Left,
            /// <summary>
            /// 右
            /// </summary>
            Right,
            /// <summary>
            /// 左後方（2点測定）
            /// </summary>
            Left2Point,
            /// <summary>
            /// 右後方（2点測定）
            /// </summary>
            Right2Point
        }

        #region フィールド

        /// <summary>
        /// Selected value is one of five detection methods: both sides, left, right, or left or
        /// right rear with two-point measurement.
        /// </summary>
        private SelectedCommandComponent<ExtendVsiMethods> modeCommand;
        private CheckedCommandComponent movingPairsCommand;
        /// <summary>
        /// Four independent plain commands, declared together; each gets its own instance in the
        /// constructor.
        /// </summary>
        private CommandComponent degreeesCopyCommand, nextCommand, backCommand, measureCommand;
        private ValuedCommandComponent originSizeCommand;
        private CheckedCommandComponent useDefaultOriginalSizeCommand;
        private CheckedCommandComponent displayCursorCommand;
        /// <summary>
        /// Stays null until a caller assigns it through UnitDisplayControl; the constructor does
        /// not set it.
        /// </summary>
        private Control unitDisplayControl;

        #endregion

        #region プロパティ

        /// <summary>
        /// マスクサイズを変更するコマンド
        /// </summary>
        public ValuedCommandComponent OriginSizeCommand
        {
            get { return originSizeCommand; }
        }

        /// <summary>
        /// マスクサイズのデフォルトを適応するコマンド
        /// </summary>
        public CheckedCommandComponent UseDefaultOriginalSizeCommand
        {
            get { return useDefaultOriginalSizeCommand; }
        }

        /// <summary>
        /// 自動カーソル検出手法を変更するコマンドを取得する。
        /// </summary>
        public SelectedCommandComponent<ExtendVsiMethods> CursorModeCommand
        {
            get { return modeCommand; }
        }

        /// <summary>
        /// カーソル移動コマンドを取得する。
        /// </summary>
        public CheckedCommandComponent MovingPairsCommand
        {
            get { return movingPairsCommand; }
        }

        /// <summary>
        /// カーソル表示コマンドを取得する。
        /// </summary>
        public CheckedCommandComponent DisplayCursorCommand
        {
            get { return displayCursorCommand; }
        }

        /// <summary>
        /// 角度コピーコマンドを取得する。
        /// </summary>
        public CommandComponent AnglesCopyCommand
        {
            // Exposed under a name that differs from its field, degreeesCopyCommand.
            get { return degreeesCopyCommand; }
        }

        /// <summary>
        /// リンク次コマンドを取得する。
        /// </summary>
        public CommandComponent NextCommand
        {
            get { return nextCommand; }
        }

        /// <summary>
        /// リンク前コマンドを取得する。
        /// </summary>
        public CommandComponent BackCommand
        {
            get { return backCommand; }
        }

        /// <summary>
        /// 角度計測コマンドを取得する。
        /// </summary>
        public CommandComponent MeasureCommand
        {
            get { return measureCommand; }
        }

        /// <summary>
        /// 単位表示するコントロールを取得・設定する。
        /// </summary>
        public Control UnitDisplayControl
        {
            get { return unitDisplayControl; }
            // Stores the reference as given, with no check, so null is accepted.
            set { unitDisplayControl = value; }
        }

        #endregion

        /// <summary>
        /// コマンドセットのインスタンスを初期化する。
        /// </summary>
        public ExtendValnoTecVsiCommandSet()
        {
            measureCommand = new CommandComponent();
            modeCommand =
                new SelectedCommandComponent<ExtendVsiMethods>();
            degreeesCopyCommand = new CommandComponent();
            movingPairsCommand = new CheckedCommandComponent();
            nextCommand = new CommandComponent();
            backCommand = new CommandComponent();
            // The origin size value and its use-default toggle are separate commands; this class
            // does not link one to the other.
            originSizeCommand = new ValuedCommandComponent();
            displayCursorCommand = new CheckedCommandComponent();
            useDefaultOriginalSizeCommand = new CheckedCommandComponent();
        }
    }
}
