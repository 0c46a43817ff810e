/*
 * Height-measurement snapping point that adds a Y accessor over the inherited Point. Clone builds
 * a fresh instance and copies values through the base CopyValue.
 */
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
    /// <summary>
    /// 簡易プロファイル用の、高さ計測用のスナップポイント図形オブジェクトです。
    /// </summary>
    public class SimpleProfileHeightSnappingPoint : SimpleProfileSnappingPoint, ISimpleProfileHeightPoint
    {
        /// <summary>
        /// クローンを返します。
        /// </summary>
        /// <returns>現在のオブジェクトのクローン。</returns>
        public override ISimpleProfileFigure Clone()
        {
            // Constructed directly, so a subclass cloned here comes back as this exact type.
            var newObj = new SimpleProfileHeightSnappingPoint();
            newObj.CopyValue(this);
            return newObj;
        }

        /// <summary>
        /// このインスタンスに src の値のコピーを行います。
        /// </summary>
        /// <param name="src">コピー元データ。</param>
        public override void CopyValue(ISimpleProfileFigure src)
        {
            base.CopyValue(src);
        }

        /// <summary>
        /// Y 座標の絶対値を取得または設定します。
        /// </summary>
        public double Y
        {
            get
            {
                return this.Point.Y;
            }
            set
            {
                // A new PointD is built from the current X and the given Y, so setting Y assigns a
                // whole new Point through its setter.
                this.Point = new PointD(this.X, value);
            }
        }
    }
}
