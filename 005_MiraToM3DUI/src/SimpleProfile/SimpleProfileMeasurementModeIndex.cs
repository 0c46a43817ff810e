using System;

namespace MiraTo.M3DUI.SimpleProfile
{
    /// <summary>　
    /// 単純断面図のプロファイル計測に対する機能モードを列挙します。
    /// </summary>
    public enum SimpleProfileMeasurementModeIndex
    {
        /// <summary>
        /// プロファイル高さ計測（各測長点の高さ値の表示）
        /// </summary>
        Height = 0,

        /// <summary>
        /// 段差計測
        /// </summary>
        StepHigh = 1,

        /// <summary>
        /// 幅測定
        /// </summary>
        Width = 2,

        /// <summary>
        /// 高さ最大値の取得
        /// </summary>
        HeightMaxMin = 3,

        /// <summary>
        /// アングル
        /// </summary>
        Angle = 4,

        /// <summary>
        /// 粗さ計測
        /// </summary>
        Roughness = 5,

        /// <summary>
        /// 比較計算
        /// </summary>
        Comparison = 6,

        /// <summary>
        /// 半径
        /// </summary>
        Circle = 7
    }
}
