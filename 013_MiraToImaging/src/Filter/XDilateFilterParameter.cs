using System.Runtime.InteropServices;
using MiraTo.Imaging;


namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// X方向Dilateフィルタ用パラメータ。
	/// </summary>
    public class XDilateFilterParameter :IVsFilterParameters
    {
        /// <summary>
        /// Repeat counts run from 1 to 50 inclusive, the same limits as the morphology parameters.
        /// </summary>
        private const int MinNumberOfTimes = 1;
        private const int MaxNumberOfTimes = 50;
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterXDilateParameter
        {
            /// <summary>
            /// Connection comes before the count in the packed native struct.
            /// </summary>
            public VsiConnection Connection;
            public int NumberOfTimes;
        };

        internal VsiFilterXDilateParameter parameter;

        /// <summary>
        /// The native struct has no on-value, so it is kept here.
        /// </summary>
        private int maskOnValue;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XDilateFilterParameter()
        {
            // The defaults are 8-connectivity, a single pass and an on-value of 255.
            parameter.Connection = VsiConnection.Eight;
            parameter.NumberOfTimes = 1;
            maskOnValue = 255;
        }

        /// <summary>
        /// パラメータの検証を行います。
        /// </summary>
        /// <param name="image">フィルタ対象の画像</param>
        public bool Validate(IVsiImage image)
		{
            // Connectivity is checked before the count.
            if (Validator.ValidateConnection(parameter.Connection) == false)
                return false;

            if(ValidateNumberOfTimes(parameter.NumberOfTimes) == false)
                return false;            
            return true;
        }
        
        /// <summary>
		/// 連結方法を取得/設定します。
		/// </summary>
		/// <seealso cref="VsiConnection"/>
		public VsiConnection Connection
		{
			get
			{
				return parameter.Connection;
			}
			set
			{
                parameter.Connection = value;
			}
		}
        
        /// <summary>
		/// On とみなされる値を取得/設定します。
		/// </summary>
		public int MaskOnValue
		{
			// Kept apart from NumberOfTimes, so setting it leaves the repeat count as it is.
			get
			{
				return maskOnValue;
			}
			set
			{
				maskOnValue = value;			
			}
		}

		/// <summary>
		/// フィルタの繰り返し回数を取得/設定します。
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
        
        private bool ValidateNumberOfTimes(int value)
        {
            bool valid = true;            
            // A value below 1 or above 50 fails. For example, 50 passes and 51 fails.
            if (value < MinNumberOfTimes)
                return false;

            if (value > MaxNumberOfTimes)
                return false;

            return valid;
        }
	}
}
