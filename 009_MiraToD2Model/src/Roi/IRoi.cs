using System;
using System.Drawing;

namespace MiraTo.D2Model.Roi
{
    /// <summary>
    /// 2Dモデル上の関心領域(ROI)
    /// </summary>
    public interface IRoi : IDisposable
    {
        /// <summary>
        /// 領域が変わったときに発生する。
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        /// 空判定
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// 領域を囲む矩形
        /// </summary>
        Rectangle OuterRectangle { get; }

        /// <summary>
        /// マスク領域を描画する
        /// </summary>
        void DrawMask( Graphics g, Pen pen, Brush brush );

        /// <summary>
        /// 制御点（外周の点列）
        /// </summary>
        Point[] GetVertexes();

        /// <summary>
        /// ROIのコピーを取得する。
        /// </summary>
        IRoi Clone();

        /// <summary>
        /// ROIの要素をコピーする。同じ型のROIでなければ ArgumentException を発生する。
        /// </summary>
        void Copy( IRoi src );
    }
}
