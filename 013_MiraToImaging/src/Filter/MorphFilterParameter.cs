/*
 * Holds the repeat count and the on-value for morphology filters in a struct laid out for the
 * native calls; ShrinkFilter and ThinningFilter pin it and pass its address. Validate keeps the
 * count within 1 to 50 and the on-value within the image's range.
 */
using System.Runtime.InteropServices;
using MiraTo.Imaging;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// モルフォロジーフィルタ用パラメータ。
	/// </summary>    
	public class MorphFilterParameter :IVsFilterParameters
    {
        /// <summary>
        /// Inclusive bounds: 1 and 50 pass, while 0 and 51 fail.
        /// </summary>
        private const int MinNumberOfTimes = 1;
        private const int MaxNumberOfTimes = 50;

        /// <summary>
        /// パラメータ構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterMorphParameter
        {
            /// <summary>
            /// The field order and Pack = 1 fix the layout the native side reads.
            /// </summary>
            public int NumberOfTimes;
            public int MaskOnValue;
        };

        internal VsiFilterMorphParameter parameter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MorphFilterParameter()
        {
            parameter.NumberOfTimes = 1;
            // 255 passes Validate only when the image's MaxValue is at least 255.
            parameter.MaskOnValue = 255;
        }

        #region IVsFilterParameters メンバ

        /// <summary>
		/// 繰り返し回数を取得/設定します。
		/// </summary>
		public int NumberOfTimes
		{
			get
			{
				return parameter.NumberOfTimes;
			}
			set
			{
				parameter.NumberOfTimes = value;			
			}
		}

		/// <summary>
		/// On とみなされる値を取得/設定します。
		/// </summary>
		public int MaskOnValue
		{
			get
			{
				return parameter.MaskOnValue;
			}
			set
			{
				parameter.MaskOnValue = value;			
			}
		}

        /// <summary>
		/// パラメータの検証
		/// </summary>
		/// <param name="image">画像</param>
		/// <returns>検証に成功した場合は true</returns>
        public bool Validate(IVsiImage image)
		{
            if (!ValidateNumberOfTimes(parameter.NumberOfTimes))
                return false;

            // The count is checked before the image is used, so a bad count returns false without
            // reading the image.
            if(!ValidateMaskOnValue(image, parameter.MaskOnValue))
                return false;
            return true;
        }

        private bool ValidateNumberOfTimes(int value)
        {            
            if (value < MinNumberOfTimes)
                return false;

            if (value > MaxNumberOfTimes)
                return false;

            return true;
        }

        private bool ValidateMaskOnValue(IVsiImage image, int value)
        {            
            if (value < 0)
                return false;

            // With MaxValue 255, values 0 to 255 pass and 256 fails. With MaxValue 1, the default
            // 255 fails.
            if (value > image.MaxValue)
                return false;

            return true;
        }

        #endregion
    }
}
