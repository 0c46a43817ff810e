using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// プロファイル結果を2Dビューに表示するモデルです。<see cref="D2ProfileModelDrawer"/> がまとめて描画します。
    /// </summary>
    public interface ID2ProfileResultModel : ID2ModelEx
    {
    }
}
