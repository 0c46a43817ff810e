using System.Runtime.InteropServices;

namespace MiraTo.M3DApp.Common.Device.D3connexion
{
    /// <summary>
    /// Button codes reported by the 3D mouse driver; 29 to 31 are modifier combinations of button
    /// 0.
    /// </summary>
    internal enum D3xMouseButtons
    {
        // ReSharper disable InconsistentNaming
        Undefined = -1,
        ResetDevice = 0, // ボタン1
        AppFit = 31,     // Alt + ボタン0
        AppDialog = 30,  // Shift + ボタン0
        AppPopupmenu = 29, // Ctrl + ボタン0
        // ReSharper restore InconsistentNaming
    }

    /// <summary>
    /// Pack 1 with sequential layout: field order and sizes must match the native record, so do not
    /// reorder the fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct D3xMouseButtonData
    {
        public D3xMouseButtons Code;    // 押された/離されたボタンの種類
        public int Number;
    }
}
