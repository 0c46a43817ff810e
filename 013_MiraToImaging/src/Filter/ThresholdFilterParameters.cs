/*
 * Holds the low and high threshold as a VsRange in a struct for the native threshold call. It
 * starts at 0..255 and Validate checks order and image range.
 */
using System.Runtime.InteropServices;
using MiraTo.Imaging;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	///  二値化パラメータ。
	/// </summary>
	public class ThresholdFilterParameters :IVsFilterParameters
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterThresholdParameter
        {
            public VsRange Threshold;
        };

        internal VsiFilterThresholdParameter parameter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ThresholdFilterParameters()
        {
            parameter.Threshold.Lo = 0;
            parameter.Threshold.Hi = 255;
        }

        /// <summary>
		/// 閾値の範囲(0〜255)を取得/設定します。
		/// </summary>
		public VsRange Threshold
		{
			get
			{
				return parameter.Threshold;
			}
			set
			{
				parameter.Threshold = value;                
			}
		}

        #region IVsFilterParameters メンバ

        /// <summary>
		/// パラメータの検証を行います。
		/// </summary>
		/// <param name="image">フィルタ対象の画像。</param>
		public bool Validate(IVsiImage image)
		{
            if (Threshold.Hi < Threshold.Lo)
            {
                return false;
            }

            // The cast requires image to be a VsiImageData; any other IVsiImage throws
            // InvalidCastException here. With max 255, 0..255 passes and 10..300 fails.
            int max = ((VsiImageData)image).MaxValue;
            if (Threshold.Lo > max || Threshold.Hi > max)
            {
                return false;
            }

            return true;
        }        

        #endregion
    }
}
