using System.ComponentModel;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// Auto uses two points, Manual uses a given linear formula, and MultiRange uses several
    /// reference ranges.
    /// </summary>
    public enum CorrectSlopeModeIndex
    {
        /// <summary>
        /// 任意の2点を指定してカーブ補正を行うモード（AUTO モード）を示す値です。
        /// </summary>
        [Description("AUTO")]
        Auto,

        /// <summary>
        /// 指定された1次式により決定されるカーブを用いて補正を行うモード（任意近似モード）を
        /// 示す値です。
        /// </summary>
        [Description("指定近似")]
        Manual,

        /// <summary>
        /// 複数の基準区間を用いてカーブ補正を行うモード（複数区間近似モード）を示す値です。
        /// </summary>
        [Description("複数区間近似")]
        MultiRange
    }
}
