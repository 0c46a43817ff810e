/*
 * Holds the rotation angle in a one-field struct laid out for the native rotation calls.
 * ImageRotation reads it through the internal Parameters copy.
 */
using System.Runtime.InteropServices;
using MiraTo.Imaging;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 回転フィルタ用パラメータ。
	/// </summary>
	public class ImageRotationParameters :IVsFilterParameters
    {
        /// <summary>
        /// パラメーターの構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiImageRotationParameter
        {
            public double Angle;
        };
        private VsiImageRotationParameter parameters;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ImageRotationParameters()
        {
            parameters.Angle = 0;
        }

        #region IVsFilterParameters メンバ

        /// <summary>
        /// パラメータの検証
        /// </summary>
        /// <param name="image">画像</param>
        /// <returns>常に true</returns>
        public bool Validate(IVsiImage image)
        {
            // No check is made, so any angle passes, including NaN or infinity.
            return true;
        }

        #endregion

        /// <summary>
		/// 回転角を設定/取得します。
		/// </summary>
		public double Angle
		{
			get
			{
				return parameters.Angle;
			}
			set
			{
				parameters.Angle = value;                
			}
		}

        /// <summary>
        /// Returns the struct by value. Changing the returned copy does not reach this object; only
        /// the Angle setter does.
        /// </summary>
        internal VsiImageRotationParameter Parameters
        {
            get
            {
                return parameters;
            }
        }
	}
}
