using MiraTo.D2Figure;

namespace MiraTo.Imaging
{
    /// <summary>
	/// ライン端部の表現を表す列挙型
	/// </summary>
    public enum VsiLineEdgeStyles
    {
		/// <summary>
		/// 通常
		/// </summary>
        Normal = 0,

		/// <summary>
		/// 矢印
		/// </summary>
        Arrow,

		/// <summary>
		/// 終端線
		/// </summary>
        Terminate
    };



}
