using System;

namespace MiraTo.M3DApp.Profile.Csv
{
    /// <summary>
    /// CSV 出力の任意基準高さをチャート上で指定するツール（点、線）です。
    /// </summary>
    internal interface IProfileCsvOptionalBaseHeightTool
    {
        /// <summary>基準高さが変わった。</summary>
        event EventHandler ValueChanged;

        /// <summary>基準高さ</summary>
        double Value { get; }

        /// <summary>ツールを開始する。</summary>
        void Initialize();

        /// <summary>ツールを終了する。</summary>
        void Uninitialize();
    }
}
