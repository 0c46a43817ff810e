/*
 * Holds one particle's feature value together with its centre of gravity in native layout, and
 * hands both out as the managed wrapper types.
 */
using System.Runtime.InteropServices;
using MiraTo.D2Figure;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// X/Y重心値及び値
    /// </summary>
    public class ParticleFeaturesGravityValue
    {
        /// <summary>
        /// パーティクルの特徴量
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesGravityValue
        {
            /// <summary>
            /// 値
            /// </summary>
            public ParticleFeaturesValue.VsiParticleFeaturesValue Value;
            /// <summary>
            /// X/Y重心値
            /// </summary>
            public VsPointD CenterOfGravity;
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesGravityValue value;

        /// <summary>
        /// ParticleFeaturesGravityValueクラスのデフォルトのコンストラクタ。
        /// </summary>
        public ParticleFeaturesGravityValue() { }

        /// <summary>
        /// 値を返します。
        /// </summary>
        public ParticleFeaturesValue Value
        {
            get
            {
                // Each read creates a new wrapper around a copy of the struct field.
                return new ParticleFeaturesValue(value.Value);
            }
        }

        /// <summary>
        /// X/Y重心値を返します。
        /// </summary>
        public D2PointD CenterOfGravity
        {
            get
            {
                // A new D2PointD is built from the VsPointD on every read, so callers who need the
                // same object twice should keep the first result.
                return new D2PointD(value.CenterOfGravity);
            }
        }
    }
}
