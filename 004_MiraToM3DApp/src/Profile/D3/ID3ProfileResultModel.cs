using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.Profile.D3
{
    /// <summary>
    /// プロファイル結果を3Dビューに表示するモデルです。
    /// </summary>
    internal interface ID3ProfileResultModel : ID3Model
    {
        /// <summary>
        /// 表示領域のクリップを外して描画するかどうか（選択中の結果で真にします）。
        /// </summary>
        bool Unclip { get; set; }
    }
}
