/*
 * Holds a particle's bounding rectangle as top-left and bottom-right points, each with uncorrected
 * and corrected X and Y values. Every read returns the chosen corner as a new
 * ParticleFeaturesValue2.
 */
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクルの外接矩形の座標
    /// </summary>
    public class ParticleFeaturesOuterRectangle
    {
        /// <summary>
        /// X/Y座標
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesOuterRectangle
        {
            /// <summary>
            /// 左上座標
            /// </summary>
            public ParticleFeaturesValue2.VsiParticleFeaturesValue2 Start;
            /// <summary>
            /// 右下座標
            /// </summary>
            public ParticleFeaturesValue2.VsiParticleFeaturesValue2 End;
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesOuterRectangle value;

        /// <summary>
        /// ParticleFeaturesOuterRectangleクラスのデフォルトのコンストラクタ。
        /// </summary>
        public unsafe ParticleFeaturesOuterRectangle()
        {
            // The struct lives inside a heap object, so it must be pinned with fixed before its
            // address can be handed to native code.
            fixed (VsiParticleFeaturesOuterRectangle* pFeature = &value)
            {
                // The size passed here is 64 bytes: two points, each made of two pairs of 8-byte
                // doubles, with no padding under Pack = 1.
                Kernel32.ZeroMemory(pFeature, (uint)(Marshal.SizeOf(typeof(VsiParticleFeaturesOuterRectangle))));
            }
        }

        /// <summary>
        /// 左上座標を返します。
        /// </summary>
        public ParticleFeaturesValue2 Start
        {
            get
            {
                return new ParticleFeaturesValue2(value.Start);
            }
        }

        /// <summary>
        /// 右下座標
        /// </summary>
        public ParticleFeaturesValue2 End
        {
            get
            {
                return new ParticleFeaturesValue2(value.End);
            }
        }
    }
}
