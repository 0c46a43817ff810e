using System;
using MiraTo.D3Measurement.Profile;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex
{
    /// <summary>
    /// SyteVex の計測ツール（平均、円、比較）です。基準データを作ると <see cref="BaseDataCreated"/> で知らせます。
    /// </summary>
    internal interface IExtendSyteVexTool
    {
        /// <summary>深さ計測の基準データが作成された。</summary>
        event EventHandler<ExtendDepthBaseDataCreatedEventArgs> BaseDataCreated;

        /// <summary>表示中の断面情報</summary>
        ProfileResult CurrentProfileResult { get; set; }

        /// <summary>ツールを開始する。</summary>
        void Initialize(ProfileResult currentProfileRresult);

        /// <summary>ツールを終了する。</summary>
        void Uninitialize();

        /// <summary>チャートにツールの図形を描画する。</summary>
        void DrawChart(Graphics3D _g);

        /// <summary>チャートの表示が初期化された。</summary>
        void ChartViewInitialized();
    }
}
