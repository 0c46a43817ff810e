/*
 * Converts the input image to grayscale, and that grayscale image becomes the input for the
 * filters that follow.
 */
using MiraTo.Imaging.Filter;

namespace MiraTo.Imaging.GraphFilter
{
    /// <summary>
    /// 濃淡変換のグラフフィルタ
    /// 
    /// 入力画像（カラー画像）から濃淡画像に変換し、フィルタ出力画像として処理を行います。
    /// 以降のグラフフィルタのフィルタ入力画像が濃淡画像となります。
    /// 
    /// 例）　濃淡変換　→　レーダ補正　→　コントラスト変換　→　２値化
    /// </summary>
    public class GrayscaleGraphFilter : VsGraphFilterBase
    {
        public GrayscaleGraphFilter() :
            base(new FilterGrayscale() )
        {
        }

        public override IVsiImage Do(IVsiImage image, IRoi roi)
        {
            // The output image comes from the filter itself, sized for the input, and the filter
            // then runs with no parameters object.
            IVsiImage outImage = ((FilterGrayscale)Filter).GetGrayImage(image);
            Filter.Do(image, outImage, roi, null);

            return outImage;
        }

    }
}
