/*
 * Gives the handler signature for file transfer events, which carry FileTransferEventArgs.
 */
namespace MiraTo.M3DApp.Common.Transfer
{
    public delegate void FileTransferEventHandler(object _sender, FileTransferEventArgs _e);
}
