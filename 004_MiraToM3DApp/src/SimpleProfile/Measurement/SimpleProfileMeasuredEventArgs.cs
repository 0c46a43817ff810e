/*
 * Bundles a simple-profile measurement result with the labels used to draw its figure into event
 * data; both values are stored as given and exposed read-only.
 */
namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;

    using SimpleProfileResult = D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult;

    internal class SimpleProfileMeasuredEventArgs : EventArgs
    {
        #region constructors & destructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result">計測結果</param>
        /// <param name="labels">図描画用ラベル</param>
        public SimpleProfileMeasuredEventArgs(SimpleProfileResult result, params SimpleProfileResultLabel[] labels)
        {
            Result = result;
            // Because labels is a params array, a caller that passes no labels gets an empty array
            // rather than null, and a passed array is stored by reference, so later changes to it
            // show through Labels.
            Labels = labels;
        }
        #endregion

        #region public 読み取り専用プロパティ
        /// <summary>
        /// 計測結果
        /// </summary>
        public SimpleProfileResult Result { get; }

        /// <summary>
        /// 図描画用ラベルの配列
        /// </summary>
        public SimpleProfileResultLabel[] Labels { get; }
        #endregion
    }
}
