/*
 * The front end shared by all simple profile measurements. ProfileLine sets the base line,
 * Initialize and Uninitialize bracket use, and Reset starts over; results arrive with their labels
 * through SimpleProfileMeasuredEventArgs.
 */
using System;
using MiraTo.D3Measurement.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    /// <summary>
    /// 簡易プロファイル計測 (高さ・角度・円・段差・幅・粗さ・比較) の前面。計測結果をラベル付きで通知する。
    /// </summary>
    internal interface ISimpleProfileMeasure
    {
        /// <summary>計測中 (図形の配置中) に通知する</summary>
        event EventHandler Measuring;

        /// <summary>計測結果とそのラベルを通知する</summary>
        event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        /// <summary>基準プロファイル線</summary>
        SimpleProfileLine ProfileLine { get; set; }

        void Initialize();

        void Uninitialize();

        /// <summary>計測をやり直す</summary>
        void Reset();
    }
}
