using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクルの特徴量
    /// </summary>
    public class ParticleFeaturesBreadth
    {
        /// <summary>
        /// 幅と外接四角形の4隅の座標
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesBreadth
        {
            /// <summary>
            /// 幅 (単位)
            /// </summary>
            public double Value;
            /// <summary>
            /// パーティクルに外接する4つの座標を保持する配列
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public VsPointD[] Rect;
            /// <summary>
            /// 幅の角度
            /// </summary>
            public double Angle;
            /// <summary>
            /// 外接する4つの座標の配列を確保します。
            /// </summary>
            public void Alloc()
            {
                // Rect must hold exactly four points to match SizeConst = 4 when marshalled.
                Rect = new VsPointD[4];
            }
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesBreadth value;

        /// <summary>
        /// ParticleFeaturesBreadthクラスのデフォルトのコンストラクタ。
        /// </summary>
        public ParticleFeaturesBreadth()
        {
            // Allocated up front so the struct can be marshalled out without a null array.
            value.Alloc();
        }

        /// <summary>
        /// Valueを返します。
        /// </summary>
        public double Value
        {
            get
            {
                return value.Value;
            }
        }

        /// <summary>
        /// Angleを返します。
        /// </summary>
        public double Angle
        {
            get
            {
                return value.Angle;
            }
        }
    }
}
