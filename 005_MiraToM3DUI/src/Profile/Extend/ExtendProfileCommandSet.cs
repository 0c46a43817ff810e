/*
 * Keeps one instance of each command the extended profile tool uses. The constructor creates them
 * all and read-only properties hand them out, so every caller that reads a property gets the same
 * object. CommandComponent entries are plain actions, CheckedCommandComponent entries carry an
 * on/off state, and SelectedCommandComponent entries carry a value of their type argument. Option
 * command sets for individual profile types are registered with AddOptionCommandSet and fetched
 * with GetOptionCommandSet, keyed by IExtendProfileType. ProfileToolCommand reports which profile
 * type's tab is selected.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルコマンドセットクラス
    /// </summary>
    public class ExtendProfileCommandSet
    {
        /// <summary>
        /// Created in the constructor and exposed through ProfileToolCommand; its SetControl must
        /// be called with the tab control before its selection members are used.
        /// </summary>
        private ExtendProfileToolCommand profileToolCommand;

        #region Command

        /// <summary>
        /// Each command field is assigned once in the constructor and never replaced, so a control
        /// or handler bound through a property keeps the same instance for the life of this set.
        /// </summary>
        private CommandComponent cancelDeleteCommand;
        private CommandComponent settingCommand;
        private CheckedCommandComponent lineMultiRangesCommand;
        private CommandComponent lineMeasureCommand;
        private CommandComponent lineClearCommand;
        private CommandComponent angleClearCommand;
        private CheckedCommandComponent circleMultiRangesCommand;
        private CommandComponent circleMeasureCommand;
        private CommandComponent clearCommand;
        private SelectedCommandComponent<ExtendCirclePointsIndex> circlePointsCommand;
        private CheckedCommandComponent circulalityCommand;
        private CommandComponent intersectionClearCommand;
        private SelectedCommandComponent<ExtendProfilePeakTypeIndex> peakTypeCommand;
        private CommandComponent peakClearCommand;
        private CheckedCommandComponent distanceHorizontalCommand;
        private CheckedCommandComponent distanceVerticalCommand;
        private CheckedCommandComponent distanceSimpleCommand;
        private CommandComponent distanceClearCommand;

        #endregion 

        /// <summary>
        /// Holds one option command set per profile type; filled by AddOptionCommandSet and read by
        /// GetOptionCommandSet.
        /// </summary>
        private Dictionary<IExtendProfileType,IExtendProfileCommandSet> optionCommandSetMap; 

        /// <summary>
        /// 拡張プロファイルコマンドセットクラスのコンストラクタ
        /// </summary>
        public ExtendProfileCommandSet()
        {
            // None of the constructor's creation steps reads another field, so the steps can run
            // in any order; only the default Checked values must come after their commands exist.
            optionCommandSetMap = new Dictionary<IExtendProfileType, IExtendProfileCommandSet>();
            profileToolCommand = new ExtendProfileToolCommand();

            cancelDeleteCommand = new CommandComponent();
            settingCommand = new CommandComponent();
            lineMultiRangesCommand = new CheckedCommandComponent();
            lineMeasureCommand = new CommandComponent();
            lineClearCommand = new CommandComponent();
            angleClearCommand = new CommandComponent();
            circleMultiRangesCommand = new CheckedCommandComponent();
            circleMeasureCommand = new CommandComponent();
            clearCommand = new CommandComponent();
            circlePointsCommand = new SelectedCommandComponent<ExtendCirclePointsIndex>();
            circulalityCommand = new CheckedCommandComponent();
            // The circulality option starts unchecked, while the three distance options set
            // further down start checked.
            circulalityCommand.Checked = false;
            intersectionClearCommand = new CommandComponent();
            peakTypeCommand = new SelectedCommandComponent<ExtendProfilePeakTypeIndex>();
            peakClearCommand = new CommandComponent();
            
            distanceHorizontalCommand = new CheckedCommandComponent();
            distanceVerticalCommand = new CheckedCommandComponent();
            distanceSimpleCommand = new CheckedCommandComponent();
            distanceClearCommand = new CommandComponent();

            distanceHorizontalCommand.Checked = true;
            distanceVerticalCommand.Checked = true;
            distanceSimpleCommand.Checked = true;

        }

        /// <summary>
        /// プロファイルツールコマンド
        /// </summary>
        public ExtendProfileToolCommand ProfileToolCommand
        {
            // The shared tool command; its Execute event is raised when the selected profile tab
            // changes.
            get { return profileToolCommand;}
        }

        #region プロパティ
        /// <summary>
        /// 削除取消コマンド
        /// </summary>
        public CommandComponent CancelDeleteCommand
        {
            get { return cancelDeleteCommand;}
        }

        /// <summary>
        /// 設定コマンド
        /// </summary>
        public CommandComponent SettingCommand
        {
            get { return settingCommand; }
        }

        /// <summary>
        /// 線セット間の全長計測オプションコマンド
        /// </summary>
        public CheckedCommandComponent LineMultiRangesCommand
        {
            get { return lineMultiRangesCommand; }
        }

        // 線参考長さ測定コマンド
        public CommandComponent LineMeasureCommand
        {
            get { return lineMeasureCommand; }
        }

        // 線削除コマンド
        public CommandComponent LineClearCommand
        {
            get { return lineClearCommand; }
        }

        /// <summary>
        /// 角度削除コマンド
        /// </summary>
        public CommandComponent AngleClearCommand
        {
            get { return angleClearCommand; }
        }

        /// <summary>
        /// 円描画設定（指定点数）コマンド
        /// </summary>
        public SelectedCommandComponent<ExtendCirclePointsIndex> CirclePointsCommand
        {
            get { return circlePointsCommand; }
        }

        /// <summary>
        /// 円セット間の全長計測オプションコマンド
        /// </summary>
        public CheckedCommandComponent CircleMultiRangesCommand
        {
            get { return circleMultiRangesCommand; }
        }

        /// <summary>
        /// 円参考長さ測定コマンド
        /// </summary>
        public CommandComponent CircleMeasureCommand
        {
            get { return circleMeasureCommand; }
        }

        /// <summary>
        /// 円削除コマンド
        /// </summary>
        public CommandComponent CircleClearCommand
        {
            // The circle clear property returns the field named clearCommand, not a field with a
            // circle-specific name.
            get { return clearCommand; }
        }

        /// <summary>
        /// 交点真円度算出オプションコマンド
        /// </summary>
        public CheckedCommandComponent CirculalityCommand
        {
            get { return circulalityCommand; }
        }

        /// <summary>
        /// 交点削除コマンド
        /// </summary>
        public CommandComponent IntersectionClearCommand
        {
            get { return intersectionClearCommand; }
        }

        /// <summary>
        /// ピーク種別設定コマンド
        /// </summary>
        public SelectedCommandComponent<ExtendProfilePeakTypeIndex> PeakTypeCommand
        {
            get { return peakTypeCommand; }
        }

        /// <summary>
        /// ピーク削除コマンド
        /// </summary>
        public CommandComponent PeakClearCommand
        {
            get { return peakClearCommand; }
        }

        /// <summary>
        /// 点間距離水平線表示コマンド
        /// </summary>
        public CheckedCommandComponent DistanceHorizontalCommand
        {
            get { return distanceHorizontalCommand; }
        }

        /// <summary>
        /// 点間距離垂直線表示コマンド
        /// </summary>
        public CheckedCommandComponent DistanceVerticalCommand
        {
            get { return distanceVerticalCommand; }
        }

        /// <summary>
        /// 点間距離手順表示コマンド
        /// </summary>
        public CheckedCommandComponent DistanceSimpleCommand
        {
            get { return distanceSimpleCommand; }
        }
        /// <summary>
        /// 点間距離削除コマンド
        /// </summary>
        public CommandComponent DistanceClearCommand
        {
            get { return distanceClearCommand; }
        }
   
        #endregion

        /// <summary>
        /// オプションコマンドセットの追加を行います。
        /// </summary>
        /// <param name="profileType">プロファイル種別</param>
        /// <param name="commandSet">コマンドセット</param>
        public void AddOptionCommandSet(IExtendProfileType profileType, IExtendProfileCommandSet commandSet)
        {
            // Dictionary.Add throws ArgumentException if the profile type is already registered,
            // so each type holds at most one option set; a null type throws ArgumentNullException.
            optionCommandSetMap.Add(profileType,commandSet);
        }

        /// <summary>
        /// オプションコマンドセットを取得します。
        /// </summary>
        /// <param name="profileType">プロファイル種別</param>
        /// <returns>オプションコマンドセット</returns>
        public IExtendProfileCommandSet GetOptionCommandSet(IExtendProfileType profileType)
        {
            // The indexer throws KeyNotFoundException for a type never passed to
            // AddOptionCommandSet; callers get no null fallback and must register a type before
            // looking it up.
            return optionCommandSetMap[profileType];

        }

    }
}
