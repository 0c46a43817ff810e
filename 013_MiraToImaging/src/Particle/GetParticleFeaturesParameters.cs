/*
 * Groups the 2D and 3D feature settings, the centre-of-gravity box sizes, a rectangle and the
 * requested feature items into one packed struct for native feature queries.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// 粒子の特徴量
    /// </summary>
    class GetParticleFeaturesParameters
    {
        #region internal struct
        /// <summary>
        /// 粒子の特徴量取得時設定
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiGetParticleFeaturesParameters
        {
            /// <summary>
            /// パラメータ
            /// </summary>
            public ParticleFeaturesParameters.VsiParticleFeaturesParameters Parameter;
            /// <summary>
            /// 3次元計測のパラメータ
            /// </summary>
            public D3ParticleFeaturesParameters.Vsi3DParticleFeaturesParameters D3Parameter;
            /// <summary>
            /// 重心ボックスのサイズ
            /// </summary>
            public VsiCenterOfGravitySizes Size;
            /// <summary>
            /// 指定ロードの位置(ロード時もちいる
            /// </summary>
            public VsRect Rect;
            /// <summary>
            /// 取得対象項目
            /// </summary>
            public VsiParticleFeatureItems Item;
        };
        #endregion
        /// <summary>
        /// The empty constructor leaves this at default values, so every field, including the
        /// pointers inside the 3D settings, starts at zero.
        /// </summary>
        internal VsiGetParticleFeaturesParameters parameter;
        
        public GetParticleFeaturesParameters() {
        }
    }
}
