namespace MiraTo.Imaging
{
    /// <summary>
    /// 画素の連結条件（何方向の隣接を連結とみなすか）
    /// </summary>
    public enum VsiConnection : int
    {
        /// <summary>
        /// 4連結（上下左右）
        /// </summary>
        Four = 4,
        /// <summary>
        /// 8連結（斜めを含む）
        /// </summary>
        Eight = 8,
    }
}
