using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DUI.Edit
{
    /// <summary>
    /// The setter alone is exposed; it decides whether the base area can be taken from 3D points.
    /// </summary>
    public partial interface ILevelCorrectionFormWithBaseArea : ILevelCorrectionForm, IDisposable
    {

        #region プロパティ  

        #endregion
    }
}
