/*
 * Wraps one native pair of doubles, a feature's value before and after correction. The other
 * feature types nest this struct for their own values.
 */
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクルの特徴量
    /// </summary>
    public class ParticleFeaturesValue
    {
        /// <summary>
        /// 特徴量の値、補正前の値、補正後の値
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesValue
        {
            /// <summary>
            /// 補正前の値
            /// </summary>
            public double Original;
            /// <summary>
            /// 補正後の値
            /// </summary>
            public double Value;
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesValue value;

        /// <summary>
        /// ParticleFeaturesValueクラスのデフォルトのコンストラクタ。
        /// </summary>
        public unsafe ParticleFeaturesValue()
        {
            // Pinning is needed because value is a field of this heap object, and its address is
            // passed on.
            fixed (VsiParticleFeaturesValue* pFeature = &value)
            {
                // The size passed here is 16 bytes: two 8-byte doubles with no padding.
                Kernel32.ZeroMemory(pFeature, (uint)(Marshal.SizeOf(typeof(VsiParticleFeaturesValue))));
            }
        }
        /// <summary>
        /// VsiParticleFeaturesValueから初期化します。
        /// </summary>
        /// <param name="v">VsiParticleFeaturesValueの値</param>
        internal ParticleFeaturesValue(VsiParticleFeaturesValue v)
        {
            // The struct is assigned by value, so later changes to the caller's struct do not
            // reach this object.
            this.value = v;
        }


        /// <summary>
        /// 補正前の値を返します。
        /// </summary>
        public double Original
        {
            get
            {
                return value.Original;
            }
        }

        /// <summary>
        /// 補正後の値を返します。
        /// </summary>
        public double Value
        {
            get
            {
                return value.Value;
            }
        }
    }
}
