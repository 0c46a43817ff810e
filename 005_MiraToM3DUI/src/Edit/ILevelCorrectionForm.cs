using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI.Edit
{
    public partial interface ILevelCorrectionForm
    {
        /// <summary>
        /// 操作を行うビューア
        /// </summary>
        D2ViewerCtrl D2ViewerControl
        {get;}

        /// <summary>
        /// コマンド定義
        /// </summary>
        LevelCorrectionCommandSet CommandSet
        {get;}
    }

    /// <summary>
    /// Setter only: callers can switch the three-point option's controls on or off but never read
    /// the state back.
    /// </summary>
    public partial interface ILevelCorrectionFormWithBaseArea
    {
        /// <summary>
        /// BaseArea で 3点指定選択オプションの有効/無効状態
        /// </summary>
        bool BaseArea3DPointOptionEnable
        {set;}
    }
}
