using System.Runtime.InteropServices;
using MiraTo.D2Figure;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクルの特徴量
    /// </summary>
    public class ParticleFeaturesHeight
    {
        /// <summary>
        /// 高さの値（指定された単位）/位置
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesHeight
        {
            /// <summary>
            /// 高さの値（指定された単位系）
            /// </summary>
            public double Value;
            /// <summary>
            /// 位置
            /// </summary>
            public VsPoint Pos;
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesHeight value;

        /// <summary>
        /// ParticleFeaturesHeightクラスのデフォルトのコンストラクタ。
        /// </summary>
        public ParticleFeaturesHeight() { }

        /// <summary>
        /// 高さの値を返します。
        /// </summary>
        public double Value
        {
            get
            {
                // The value is in the calibrated unit set for extraction, while Pos is a pixel
                // position converted on each read.
                return value.Value;
            }
        }
        /// <summary>
        /// 位置を返します。
        /// </summary>
        public D2Point Pos
        {
            get
            {
                // Each read builds a new D2Point from the stored VsPoint, so changing the returned
                // point never changes this feature.
                return new D2Point(value.Pos);
            }
        }
    }
}
