/*
 * Wraps a native X/Y pair in which each axis is itself a ParticleFeaturesValue struct, so one
 * point carries four doubles: X and Y before and after correction. Other feature types nest this
 * struct for their coordinates.
 */
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// X/Y座標
    /// </summary>
    public class ParticleFeaturesValue2
    {
        /// <summary>
        /// X/Y座標の値、補正前の値、補正後の値
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesValue2
        {
            /// <summary>
            /// X座標
            /// </summary>
            public ParticleFeaturesValue.VsiParticleFeaturesValue X;
            /// <summary>
            /// Y座標
            /// </summary>
            public ParticleFeaturesValue.VsiParticleFeaturesValue Y;
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesValue2 value;

        /// <summary>
        /// ParticleFeaturesValue2クラスのデフォルトのコンストラクタ。
        /// </summary>
        public unsafe ParticleFeaturesValue2()
        {
            // value must be pinned with fixed because it sits inside this heap-allocated object.
            fixed (VsiParticleFeaturesValue2* pFeature = &value)
            {
                // The size passed here is 32 bytes: two 16-byte ParticleFeaturesValue structs.
                Kernel32.ZeroMemory(pFeature, (uint)(Marshal.SizeOf(typeof(VsiParticleFeaturesValue2))));
            }
        }

        /// <summary>
        /// VsiParticleFeaturesValue2から初期化します。
        /// </summary>
        /// <param name="v">VsiParticleFeaturesValue2データ</param>
        internal ParticleFeaturesValue2(VsiParticleFeaturesValue2 v)
        {
            // Struct assignment copies all four doubles into this object.
            value = v;
        }

        /// <summary>
        /// Xを返します。
        /// </summary>
        public ParticleFeaturesValue X
        {
            get
            {
                // Each read wraps a copy of the X pair in a new ParticleFeaturesValue, and the Y
                // property below works the same way.
                return new ParticleFeaturesValue(value.X);
            }
        }

        /// <summary>
        /// Yを返します。
        /// </summary>
        public ParticleFeaturesValue Y
        {
            get
            {
                return new ParticleFeaturesValue(value.Y);
            }
        }
    }
}
