using System.Runtime.InteropServices;

namespace MiraTo.M3DApp.Common.Device.D3connexion
{
    /// <summary>
    /// The event type decides which data part of the event is meaningful.
    /// </summary>
    internal enum D3xMouseEventTypes
    {
        // ReSharper disable InconsistentNaming
        Undefined = -1,
        ButtonPresse = 0,  // ボタン押下
        ButtonRelease = 1,  // ボタン解放
        Zero = 2,  // センサは静止し、手も離れています。
        Motion = 3,  // 移動データ
        // ReSharper restore InconsistentNaming
    }

    /// <summary>
    /// Holds both motion and button data. Only the part that matches EventType carries valid
    /// values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct D3xMouseEvent
    {
        public D3xMouseEventTypes EventType;   // 処理すべきイベントの種類
        public D3xMouseMotionData MotionData;  // 移動データ
        public D3xMouseButtonData ButtonData;  // ボタンデータ
    }
}
