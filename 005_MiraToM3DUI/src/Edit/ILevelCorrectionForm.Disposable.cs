using System;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI.Edit
{
    /// <summary>
    /// Disposable dialog; the D2ViewerControl lets the caller draw or pick the reference area on
    /// it.
    /// </summary>
    public partial interface ILevelCorrectionForm : IDisposable
    {
        #region プロパティ

        #endregion
    }
}
