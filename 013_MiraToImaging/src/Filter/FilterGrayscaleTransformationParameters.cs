/*
 * Holds the four range limits for the grayscale transformation filter in a struct laid out for the
 * native call, and checks that each range is in order. GrayscaleTransformationFilter pins the
 * internal field and hands its address to the native routine, so these properties set exactly what
 * the native side reads.
 */
using System.Runtime.InteropServices;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 濃度変換フィルタ用パラメータ。
	/// </summary>
	public class FilterGrayscaleTransformationParameters :IVsFilterParameters
    {
        /// <summary>
        /// Sequential with Pack = 1 keeps the four ints back to back in this order. The native
        /// routine reads them by position, so reordering or inserting fields changes what it sees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterGrayscaleTransformationParameter
        {
            public int FilterInputRangeLow;
            public int FilterInputRangeHigh;
            public int FilterOutputRangeLow;
            public int FilterOutputRangeHigh;
        };

        /// <summary>
        /// Kept as a plain field so the filter can take its address inside a fixed block.
        /// </summary>
        internal VsiFilterGrayscaleTransformationParameter parameter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FilterGrayscaleTransformationParameters()
        {
        }

        /// <summary>
        /// 濃度変換に用いる入力画像のしきい値(低)を取得/設定します。
        /// </summary>
        public int FilterInputRangeLow
        {
            get
            {
                return parameter.FilterInputRangeLow;
            }

            set
            {
                parameter.FilterInputRangeLow = value;
            }
        }

        /// <summary>
        /// 濃度変換に用いる入力画像のしきい値(高)を取得/設定します。
        /// </summary>
        public int FilterInputRangeHigh
        {
            get
            {
                return parameter.FilterInputRangeHigh;
            }

            set
            {
                parameter.FilterInputRangeHigh = value;
            }
        }

        /// <summary>
        /// 濃度変換に用いる処理画像のしきい値(低)を取得/設定します。
        /// </summary>
        public int FilterOutputRangeLow
        {
            get
            {
                return parameter.FilterOutputRangeLow;
            }

            set
            {
                parameter.FilterOutputRangeLow = value;
            }
        }

        /// <summary>
        /// 濃度変換に用いる処理画像のしきい値(高)を取得/設定します。
        /// </summary>
        public int FilterOutputRangeHigh
        {
            get
            {
                return parameter.FilterOutputRangeHigh;
            }

            set
            {
                parameter.FilterOutputRangeHigh = value;
            }
        }



        #region IVsFilterParameters メンバ

        /// <summary>
        /// パラメータの検証を行います。
        /// </summary>
        /// <param name="image">フィルタ対象の画像。</param>
        public bool Validate(IVsiImage image)
        {
            // Equal limits pass and only a reversed pair fails: input 50..200 is valid, while High
            // 40 with Low 50 returns false. The image argument is not consulted, so limits beyond
            // the image's pixel range are not rejected here.
            if (this.FilterInputRangeHigh < this.FilterInputRangeLow)
                return false;

            if (this.FilterOutputRangeHigh < this.FilterOutputRangeLow)
                return false;

            return true;
        }

        #endregion
    }
}
