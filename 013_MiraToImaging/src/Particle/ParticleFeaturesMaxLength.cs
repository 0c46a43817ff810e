/*
 * Exposes a particle's maximum length, its two end points and its angle from one native-layout
 * struct. The length and the points come back as ParticleFeaturesValue and ParticleFeaturesValue2
 * wrappers, each carrying values before and after correction. Every read builds a new wrapper from
 * a copy of the struct field.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクルの特徴量
    /// </summary>
    public class ParticleFeaturesMaxLength
    {
        /// <summary>
        /// 最大長と最大長の両端のエッジ座標
        ///  最大長:(指定された単位)(double)
        /// 最大長の両端のエッジ座標:(pixel)(double)
        /// 最大長の角度:(double):(0～360度)
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesMaxLength
        {
            /// <summary>
            /// 最大長
            /// </summary>
            public ParticleFeaturesValue.VsiParticleFeaturesValue MaxLength;
            /// <summary>
            /// 最大長の始点
            /// </summary>
            public ParticleFeaturesValue2.VsiParticleFeaturesValue2 Pos1;
            /// <summary>
            /// 最大長の終点
            /// </summary>
            public ParticleFeaturesValue2.VsiParticleFeaturesValue2 Pos2;
            /// <summary>
            /// 最大長の角度
            /// </summary>
            public double Angle;
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesMaxLength value;

        /// <summary>
        /// ParticleFeaturesMaxLengthのデフォルトのコンストラクタ。
        /// </summary>
        public ParticleFeaturesMaxLength() { }

        /// <summary>
        /// 最大長を返します。
        /// </summary>
        public ParticleFeaturesValue MaxLength
        {
            get
            {
                // In the returned wrapper, Original is the uncorrected length and Value is the
                // corrected one.
                return new ParticleFeaturesValue(value.MaxLength);
            }
        }
        /// <summary>
        /// 最大長の始点を返します。
        /// </summary>
        public ParticleFeaturesValue2 Pos1
        {
            get
            {
                // Pos1 and Pos2 each hold X and Y as an original/corrected pair, so one point
                // yields four numbers.
                return new ParticleFeaturesValue2(value.Pos1);
            }
        }
        /// <summary>
        /// 最大長の終点
        /// </summary>
        public ParticleFeaturesValue2 Pos2
        {
            get
            {
                return new ParticleFeaturesValue2(value.Pos2);
            }
        }
        /// <summary>
        /// 最大長の角度を返します。
        /// </summary>
        public double Angle
        {
            get
            {
                // The angle is returned as stored, and no wrapping into the 0 to 360 degree range
                // is done here.
                return value.Angle;
            }
        }
    }
}
