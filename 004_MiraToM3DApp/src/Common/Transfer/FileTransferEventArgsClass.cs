using System;

namespace MiraTo.M3DApp.Common.Transfer
{
    /// <summary>
    /// ファイル転送イベントのデータ (FileTransferEventHandler が受け取る)
    /// </summary>
    public class FileTransferEventArgs : EventArgs
    {
    }
}
