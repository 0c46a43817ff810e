namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// 結果確定時イベントを処理するメソッドを表します。
    /// </summary>
    /// <param name="sender">イベントの発生元</param>
    /// <param name="e">イベントデータ（Cancel を true にすると確定を取り消します）</param>
    public delegate void ResultFixedEventHandler(object sender, ResultFixedEventArgs e);
}
