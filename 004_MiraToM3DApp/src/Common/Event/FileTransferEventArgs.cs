/*
 * Gives the handler signature for file drop events, which carry FileDropEventArgs.
 */
namespace MiraTo.M3DApp.Common.Event
{
    internal delegate void FileDropEventHandler(object _sender, FileDropEventArgs _e);
}
