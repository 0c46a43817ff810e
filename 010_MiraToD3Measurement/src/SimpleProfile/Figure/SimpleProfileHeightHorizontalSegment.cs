/*
 * Height-measurement form of the horizontal segment. Clone builds a new instance and fills it
 * through CopyValue, which only calls the base segment's copy.
 */
namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
    /// <summary>
    /// 簡易プロファイル用の、高さ計測用の水平線オブジェクトを表すクラスです。
    /// </summary>
    public class SimpleProfileHeightHorizontalSegment : SimpleProfileHorizontalSegment, ISimpleProfileHeightFigure
    {
        /// <summary>
        /// クローンを返します。
        /// </summary>
        /// <returns>現在のオブジェクトのクローン。</returns>
        public override ISimpleProfileFigure Clone()
        {
            // Constructed directly and not by runtime type, so a subclass cloned here comes back
            // as this class.
            var newObj = new SimpleProfileHeightHorizontalSegment();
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
    }
}
