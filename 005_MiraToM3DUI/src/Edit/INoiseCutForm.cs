/*
 * Declares a disposable noise cut form that exposes its command set, a 3D viewer control, a twin
 * threshold slider, and minimum and maximum labels, so a caller can drive the form's controls
 * directly.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DUI.Edit
{
    public interface INoiseCutForm : IDisposable
    {
        #region プロパティ

        NoiseCutCommandSet CommandSet { get; }

        /// <summary>
        /// D3表示コントロールを取得します
        /// </summary>
        D3ViewerControl D3Control { get; }

        /// <summary>
        /// スライダーを取得します
        /// </summary>
        TwinSlideControl ThresholdSlider { get; }

        /// <summary>
        /// 最小ラベルを取得します
        /// </summary>
        Label MinimumText { get; }

        /// <summary>
        /// 最大ラベルを取得します
        /// </summary>
        Label MaxmumText { get; }

        #endregion

    }
}
