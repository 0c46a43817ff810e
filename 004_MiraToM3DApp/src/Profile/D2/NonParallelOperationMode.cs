namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// 非平行プロファイル線の操作対象です。
    /// </summary>
    public enum NonParallelOperationMode
    {
        /// <summary>操作なし</summary>
        None,
        /// <summary>新しい線を描画中</summary>
        NewLine,
        /// <summary>線全体を移動中</summary>
        MoveLine,
        /// <summary>始点を移動中</summary>
        MoveStartPoint,
        /// <summary>終点を移動中</summary>
        MoveEndPoint,
    }
}
