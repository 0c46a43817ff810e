using System;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex
{
    /// <summary>
    /// SyteVex の円ツール（点指定、区間指定）です。円を基準データとして知らせます。
    /// </summary>
    internal interface IExtendSyteVexCircleTool
    {
        /// <summary>深さ計測の基準データ（円）が作成された。</summary>
        event EventHandler<ExtendDepthBaseDataCreatedEventArgs> BaseDataCreated;

        /// <summary>指定した計測点を消去する。</summary>
        void ClearMeasurementPoints();
    }
}
