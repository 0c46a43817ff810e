namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    /// <summary>
    /// 粗さパラメータのカラム。粗さの表示設定がオフのときは結果一覧に出さない。
    /// </summary>
    public interface IDisplayRoughnessColumn : IDisplayProfileColumn
    {
    }
}
