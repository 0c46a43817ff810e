namespace MiraTo.Imaging
{
    /// <summary>
    /// ライン方式を表します。
    /// </summary>
    public enum VsiLattice
    {
        /// <summary>
        /// 正方格子
        /// </summary>
        Square = 0,

        /// <summary>
        /// 6 角格子
        /// </summary>
        Hexagon,
    };
}
