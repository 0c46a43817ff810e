/*
 * Holds the commands the valve tool panel uses: a checked command to fix the cursor width, one to
 * show the cursor, and a plain measure command. All three are created in the constructor and
 * exposed only through getters. The instances therefore stay the same for the object's lifetime,
 * and users subscribe to them rather than replace them.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile.Extend.ValnoTec
{
    /// <summary>
    /// バルブ方式のコマンドセットです。
    /// </summary>
    public class ExtendValnoTecValveCommandSet : IExtendProfileCommandSet
    {
        private CheckedCommandComponent fixCursorWidthCommand;
        private CheckedCommandComponent displayCursorCommand;
        private CommandComponent measureCommand;

        public CheckedCommandComponent FixCursorWidthCommand
        {
            get { return fixCursorWidthCommand; }
        }

        public CheckedCommandComponent DisplayCursorCommand
        {
            get { return displayCursorCommand; }
        }

        /// <summary>
        /// コマンドセットのインスタンスを初期化する。
        /// </summary>
        public ExtendValnoTecValveCommandSet()
        {
            fixCursorWidthCommand = new CheckedCommandComponent();
            measureCommand = new CommandComponent();
            displayCursorCommand = new CheckedCommandComponent();
        }

        /// <summary>
        /// 計測コマンドを取得する。
        /// </summary>
        public CommandComponent MeasureCommand
        {
            get 
            { 
                return measureCommand; 
            }
        }
    }
}
