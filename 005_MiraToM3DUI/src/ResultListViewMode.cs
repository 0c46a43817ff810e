/*
 * Each value names a result list whose column settings are kept separately;
 * ResultListSettingForm.Message shows the name split into words.
 */
namespace MiraTo.M3DUI
{
    /// <summary>
    /// 結果一覧の列設定がどの一覧に効くか (全結果、または測定モード・プロファイルのモードごと)
    /// </summary>
    public enum ResultListViewMode
    {
        All,
        ProfileBasic,
        ProfileExtension,
        ProfileWidth,
        ProfileAngle,
        ProfileRadius,
        ProfileZAverage,
        ProfileComparison,
        AreaHeight,
        Circle,
        Geometry,
        LineIntersection,
        PointHeiht,
        RelativePoint,
    }
}
