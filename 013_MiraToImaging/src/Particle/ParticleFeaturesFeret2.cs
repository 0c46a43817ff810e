/*
 * Exposes, read-only, the multi-Feret measurements of one particle held in a native-layout struct:
 * horizontal and vertical lengths, their ratio, the width statistics and the angle. The internal
 * field is filled elsewhere, and each property reads its current content. The four corner points
 * in Rect have no property here.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// マルチフェレートのパーティクルの特徴量。
    /// </summary>
    public class ParticleFeaturesFeret2
    {
        /// <summary>
        /// マルチフェレートの特徴量の値。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesFeret2
        {
            /// <summary>
            /// マルチフェレートの水平軸方向の長さ
            /// </summary>
            public double Horizontal;
            /// <summary>
            /// マルチフェレートの垂直軸方向の長さ
            /// </summary>
            public double Vertical;
            /// <summary>
            /// (水平軸方向の長さ)／(垂直軸方向の長さ)
            /// </summary>
            public double Ratio;
            /// <summary>
            /// マルチフェレートの幅
            /// </summary>
            public VsmStatisticsBasic ObjectWidth;
            /// <summary>
            /// マルチフェレートに外接している矩形の4点の座標。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public VsPointD[] Rect;
            /// <summary>
            /// マルチフェレートの角度
            /// </summary>
            public double Angle;
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesFeret2 value;

        /// <summary>
        /// ParticleFeaturesFeret2クラスのデフォルトのコンストラクタ。
        /// </summary>
        public ParticleFeaturesFeret2()
        {
        }

        /// <summary>
        /// Horizontalを返します。
        /// </summary>
        public double Horizontal
        {
            get
            {
                // The value is returned as stored, with no calibration or unit conversion applied
                // here.
                return value.Horizontal;
            }
        }

        /// <summary>
        /// Verticalを返します。
        /// </summary>
        public double Vertical
        {
            get
            {
                return value.Vertical;
            }
        }

        /// <summary>
        /// Ratioを返します。
        /// </summary>
        public double Ratio
        {
            get
            {
                // The ratio is read as stored rather than computed here from Horizontal and
                // Vertical, which per the field description would give 2.0 for 6.0 and 3.0.
                return value.Ratio;
            }
        }

        /// <summary>
        /// ObjectWidthを返します。
        /// </summary>
        public VsmStatisticsBasic ObjectWidth
        {
            get
            {
                // Returns the width statistics exactly as held in the struct.
                return value.ObjectWidth;
            }
        }

        /// <summary>
        /// Angleを返します。
        /// </summary>
        public double Angle
        {
            get
            {
                // The angle comes back in whatever unit the producer stored, and nothing is
                // converted here.
                return value.Angle;
            }
        }
    }
}
