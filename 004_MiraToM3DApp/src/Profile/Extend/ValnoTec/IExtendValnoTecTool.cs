using MiraTo.D3Measurement.Profile;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
    /// <summary>
    /// ValnoTec の計測ツール（VSI、バルブ）です。
    /// </summary>
    internal interface IExtendValnoTecTool
    {
        /// <summary>表示中の断面情報</summary>
        ProfileResult CurrentProfileResult { get; set; }

        /// <summary>ツールを開始する。</summary>
        void Initialize();

        /// <summary>ツールを終了する。</summary>
        void Uninitialize();

        /// <summary>チャートにツールの図形を描画する。</summary>
        void DrawChart(Graphics3D _g);
    }
}
