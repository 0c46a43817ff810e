namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// 起動中のアプリケーションにウィンドウ ハンドルを通じて送るコマンドを表します。
    /// </summary>
    public interface IIpcCommand
    {
    }
}
