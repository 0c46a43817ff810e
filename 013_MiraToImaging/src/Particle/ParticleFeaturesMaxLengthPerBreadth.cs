using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクルの特徴量
    /// </summary>
    public class ParticleFeaturesMaxLengthPerBreadth
    {
        /// <summary>
        /// 最大長,最大長の始点、終点と外接四角形の4隅のX,Y座標
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesMaxLengthPerBreadth
        {
            /// <summary>
            /// 最大長/幅
            /// </summary>
            public double Value;
            /// <summary>
            /// 最大長の始点
            /// </summary>
            public VsPointD Pos1;
            /// <summary>
            /// 最大長の終点
            /// </summary>
            public VsPointD Pos2;
            /// <summary>
            /// パーティクルに外接する4つの座標を保持する配列
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public VsPointD[] Rect;
            /// <summary>
            /// 外接する4つの座標の配列を確保します。
            /// </summary>
            public void Alloc()
            {
                // A ByValArray field with SizeConst 4 must hold exactly four elements when
                // marshalled out; a null or shorter array makes the marshaller fail, so Rect is
                // sized here.
                Rect = new VsPointD[4];
            }
        }

        /// <summary>
        /// value
        /// </summary>
        internal VsiParticleFeaturesMaxLengthPerBreadth value;

        /// <summary>
        /// ParticleFeaturesMaxLengthPerBreadthクラスのデフォルトのコンストラクタ。
        /// </summary>
        public ParticleFeaturesMaxLengthPerBreadth()
        {
            // The struct is a field of a class, so it starts zeroed with Rect null; Alloc must run
            // before this object is handed to native code.
            value.Alloc();
        }

        /// <summary>
        /// Valueを返します。
        /// </summary>
        public double Value
        {
            get { return value.Value; }
        }
    }
}
