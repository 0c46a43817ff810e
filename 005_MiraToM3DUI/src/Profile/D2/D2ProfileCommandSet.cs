/*
 * Collects the command components for the two-dimensional profile view, so callers bind to one
 * object instead of creating each command themselves. The constructor builds every component once
 * and stores it in a private field, and each read-only property hands back that stored instance.
 * No field is reassigned after construction, so any state a component holds, such as a checked
 * flag, a selected mode or a line count, lasts as long as the set and is shared by everyone who
 * reads the property. The only setup done here is the line count bounds.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile.D2 {
    /// <summary>
    /// Holds no logic beyond construction: create one instance, then read its properties.
    /// </summary>
    public class D2ProfileCommandSet {
        #region Constants
        /// <summary>
        /// 線数の最小値
        /// </summary>
        private const int LineCountMin = 1;

        /// <summary>
        /// 線数の最大値
        /// </summary>
        private const int LineCountMax = 100;
        #endregion

        #region Variable
        /// <summary>
        /// 編集モードコマンド
        /// </summary>
        private SelectedCommandComponent<EditModeIndex> editModeCommand;

        /// <summary>
        /// 線数コマンド
        /// </summary>
        private ValuedCommandComponent lineCountCommand;

        /// <summary>
        /// ラインを平行にするコマンド
        /// </summary>
        private CheckedCommandComponent parallelLinesCommand;

        /// <summary>
        /// 新たな基準線を設定するコマンド
        /// </summary>
        private CommandComponent setNewBaseLineCommand;

        /// <summary>
        /// プロファイル線追加コマンド
        /// </summary>
        private CheckedCommandComponent visibleDirectProfileCommand;

        /// <summary>
        /// プロファイル線ラベル表示コマンド
        /// </summary>
        private CheckedCommandComponent labelVisibleCommand;

        /// <summary>
        /// プロファイルの設定を変更するコマンド
        /// </summary>
        private CommandComponent settingCommand;

        /// <summary>
        /// プロファイルの中心を求めるコマンド
        /// </summary>
        private CommandComponent profileLineCenterOfCircleCommand;

        /// <summary>
        /// プロファイルの高さを表示するラベルの表示コマンド
        /// </summary>
        private CheckedCommandComponent pointHeightLabelVisibleCommand;

        /// <summary>
        /// 対象座標の高さを表示するラベルの表示コマンド
        /// </summary>
        private CheckedCommandComponent heightMeasuredPointVisibleCommand;

        /// <summary>
        /// 対象座標の計測結果を表示するコマンド
        /// </summary>
        private CheckedCommandComponent heightMeasuredFigureVisibleCommand;

        /// <summary>
        /// ２点間のラインを表示することはコマンド
        /// </summary>
        private CheckedCommandComponent lineThroughTwoPoints;

        /// <summary>
        /// 垂直カーソルを表示するコマンド
        /// </summary>
        private CheckedCommandComponent verticalCursorVisibleCommand;
        #endregion

        #region Constructor
        public D2ProfileCommandSet() {
            // The edit mode is a selection among EditModeIndex values. No initial selection is
            // made here, so the component's own default applies.
            editModeCommand = new SelectedCommandComponent<EditModeIndex>();
            lineCountCommand = new ValuedCommandComponent();
            // Minimum and Maximum come from LineCountMin (1) and LineCountMax (100) above, so
            // editing those constants changes the bounds every caller sees on this component.
            lineCountCommand.Minimum = LineCountMin;
            lineCountCommand.Maximum = LineCountMax;
            // Checked components carry an on or off state. None is set in this constructor, so
            // each starts in whatever state CheckedCommandComponent gives it by default.
            parallelLinesCommand = new CheckedCommandComponent();
            // Plain CommandComponent instances carry no checked or numeric state. The new base
            // line, setting and center-of-circle commands are created this way.
            setNewBaseLineCommand = new CommandComponent();
            visibleDirectProfileCommand = new CheckedCommandComponent();
            labelVisibleCommand = new CheckedCommandComponent();
            settingCommand = new CommandComponent();
            profileLineCenterOfCircleCommand = new CommandComponent();
            pointHeightLabelVisibleCommand = new CheckedCommandComponent();
            heightMeasuredPointVisibleCommand = new CheckedCommandComponent();
            heightMeasuredFigureVisibleCommand = new CheckedCommandComponent();
            lineThroughTwoPoints = new CheckedCommandComponent();
            // This is the last component created. A new command needs a field, a line in this
            // constructor and a property; without the constructor line its property would return
            // null.
            verticalCursorVisibleCommand = new CheckedCommandComponent();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 編集モードコマンド
        /// </summary>
        public SelectedCommandComponent<EditModeIndex> EditModeCommand {
            get {
                // Returns the instance built in the constructor, not a new one, so changes made
                // through it are seen by every other reader of this property.
                return editModeCommand;
            }
        }

        /// <summary>
        /// 線数コマンド
        /// </summary>
        public ValuedCommandComponent LineCountCommand {
            get {
                // The Minimum of 1 and Maximum of 100 are already assigned when this is read, so
                // consumers need no further setup for the bounds.
                return lineCountCommand;
            }
        }

        /// <summary>
        /// ラインを平行にするコマンド
        /// </summary>
        public CheckedCommandComponent ParallelLinesCommand {
            get {
                return parallelLinesCommand;
            }
        }

        /// <summary>
        /// 新たな基準線を設定するコマンド
        /// </summary>
        public CommandComponent SetNewBaseLineCommand {
            get {
                return setNewBaseLineCommand;
            }
        }

        /// <summary>
        /// プロファイル線追加コマンド
        /// </summary>
        public CheckedCommandComponent VisibleDirectProfileCommand {
            get {
                return visibleDirectProfileCommand;
            }
        }

        /// <summary>
        /// プロファイル線ラベル表示コマンド
        /// </summary>
        public CheckedCommandComponent LabelVisibleCommand {
            get {
                return labelVisibleCommand;
            }
        }

        /// <summary>
        /// プロファイルの設定を変更するコマンド
        /// </summary>
        public CommandComponent SettingCommand {
            get {
                return settingCommand;
            }
        }

        /// <summary>
        /// プロファイルの中心を求めるコマンド
        /// </summary>
        public CommandComponent CenterOfCircleCommand {
            get {
                // Exposed under a shorter name than its field, profileLineCenterOfCircleCommand;
                // both refer to the same component.
                return profileLineCenterOfCircleCommand;
            }
        }

        /// <summary>
        /// プロファイルの高さを表示するラベルの表示コマンド
        /// </summary>
        public CheckedCommandComponent PointHeightLabelVisibleCommand {
            get {
                return pointHeightLabelVisibleCommand;
            }
        }

        /// <summary>
        /// 対象座標の高さを表示するラベルの表示コマンド
        /// </summary>
        public CheckedCommandComponent HeightMeasuredPointVisibleCommand {
            get {
                return heightMeasuredPointVisibleCommand;
            }
        }

        /// <summary>
        /// 対象座標の計測結果を表示するコマンド
        /// </summary>
        public CheckedCommandComponent HeightMeasuredFigureVisibleCommand {
            get {
                return heightMeasuredFigureVisibleCommand;
            }
        }

        /// <summary>
        /// ２点間のラインを表示することはコマンド
        /// </summary>
        public CheckedCommandComponent LineThroughTwoPointsCommand {
            get {
                // The field is named lineThroughTwoPoints without the Command suffix, but it is
                // exposed here as LineThroughTwoPointsCommand.
                return lineThroughTwoPoints;
            }
        }

        /// <summary>
        /// 垂直カーソルを表示するコマンド
        /// </summary>
        public CheckedCommandComponent VerticalCursorVisibleCommand {
            get {
                // Like every other property here it has only a getter, so callers can change the
                // component's state but cannot replace the component itself.
                return verticalCursorVisibleCommand;
            }
        }
        #endregion
    }
}
