/*
 * Declares a disposable 3D preview form that exposes its 3D viewer control.
 */
using System;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DUI
{
    public interface ID3PreviewForm : IDisposable
    {
        #region プロパティ

        /// <summary>
        /// 3Dビューアコントロールを取得します。
        /// </summary>
        D3ViewerControl D3ViewerControl { get; }

        #endregion
    }
}
