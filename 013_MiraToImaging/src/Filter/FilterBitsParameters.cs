/*
 * Holds the two alignment choices for a bit-depth conversion in a sequential, 1-byte-packed struct
 * that FilterBits passes by ref to the native DLL. The public properties read and write that
 * struct directly. The constructor presets both choices to High.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class FilterBitsParameters : IVsFilterParameters
    {
        /// <summary>
        /// The properties mutate this struct in place, and it is handed by ref to the native call,
        /// so its field order must match what the DLL reads.
        /// </summary>
        internal VsiTransformBitsParameter parameter;

        /// <summary>
        /// Declaration order gives High the value 0 and Low the value 1, and these integers are
        /// what the DLL receives as I4.
        /// </summary>
        public enum VsiTransformBitsLarge
        {
            High,	// 上位ビットに合わせる
            Low		// 下位ビットに合わせる
        }

        /// <summary>
        /// Declaration order gives High 0, Max 1 and Between 2 as marshalled integers.
        /// </summary>
        public enum VsiTransformBitsSmall
        {
            High,	// 上位ビットに合わせる
            Max,	// 上位ビット内の最大値
            Between,	// 上下ビットの間の値
        }

        /// <summary>
        /// Two 4-byte fields with no padding make 8 bytes, and their order must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiTransformBitsParameter
        {
            // 拡張時時のビットの合わせ方
            [MarshalAs(UnmanagedType.I4)]
            public VsiTransformBitsLarge TransformBitsLarge;

            // 圧縮時ビットの合わせ方
            [MarshalAs(UnmanagedType.I4)]
            public VsiTransformBitsSmall TransformBitsSmall;
        }

        public FilterBitsParameters()
        {
            this.parameter.TransformBitsLarge = VsiTransformBitsLarge.High;
            this.parameter.TransformBitsSmall = VsiTransformBitsSmall.High;
        }

        /// <summary>
        /// Returns false for any value cast from an integer outside the declared members, for
        /// example (VsiTransformBitsSmall)3. The image argument is not inspected.
        /// </summary>
        public bool Validate(IVsiImage image)
        {
            VsiTransformBitsLarge lorge = this.parameter.TransformBitsLarge;
            if (lorge != VsiTransformBitsLarge.High &&
                lorge != VsiTransformBitsLarge.Low)
            {
                return false;
            }

            VsiTransformBitsSmall small = this.parameter.TransformBitsSmall;
            if (small != VsiTransformBitsSmall.High &&
                small != VsiTransformBitsSmall.Max &&
                small != VsiTransformBitsSmall.Between)
            {
                return false;
            }

            return true;
        }

        public VsiTransformBitsLarge TransformBitsLarge
        {
            get { return this.parameter.TransformBitsLarge; }
            set { this.parameter.TransformBitsLarge = value; }
        }

        public VsiTransformBitsSmall TransformBitsSmall
        {
            get { return this.parameter.TransformBitsSmall; }
            set { this.parameter.TransformBitsSmall = value; }
        }
    }
}
