/*
 * Holds the mirror direction in a struct laid out for the native mirror call. It starts at
 * horizontal and accepts only the horizontal and vertical values.
 */
using System.Runtime.InteropServices;
using MiraTo.Imaging;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// ミラーフィルタ用パラメータ。
	/// </summary>
	public class MirrorFilterParameters :IVsFilterParameters
    {
        /// <summary>
        /// パラメータ構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterMirrorParameter
        {
            public VsiFilterMirrorType FilterMirrorType;
        };

        internal VsiFilterMirrorParameter parameter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MirrorFilterParameters()
        {
            // Starts as Horizontal, so a new object passes Validate unchanged.
            parameter.FilterMirrorType = VsiFilterMirrorType.Horizontal;
        }
        #region IVsFilterParameters メンバ

        /// <summary>
		/// ミラーフィルタの種類を取得/設定します。
		/// </summary>
		/// <seealso cref="VsiFilterMirrorType"/>		
		public VsiFilterMirrorType MirrorType
		{
			get
			{
				return parameter.FilterMirrorType;
			}

			set
			{
                parameter.FilterMirrorType = value;
			}
		}

        /// <summary>
		/// パラメータの検証
		/// </summary>
		/// <param name="image">画像</param>
		/// <returns>検証に成功した場合は true</returns>
        public bool Validate(IVsiImage image)
		{
            // An enum field can hold any integer through a cast. Any value other than the two
            // named directions returns false.
            if (parameter.FilterMirrorType != VsiFilterMirrorType.Horizontal &&
                parameter.FilterMirrorType != VsiFilterMirrorType.Vertical)
                return false;
            return true;
        }
        

        #endregion
    }
}
