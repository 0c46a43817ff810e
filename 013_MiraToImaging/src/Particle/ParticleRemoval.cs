using System;
using System.Linq;
using MiraTo.Imaging.Filter;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクル除去フィルタを実現するフィルタクラス。
    /// </summary>
    public class ParticleRemoval : IVsFilter
    {
        /// <summary>
        /// 【公開禁止】パーティクル除去処理パラメータ。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleRemovalParameter
        {
            /// <summary>
            /// パーティクル抽出の設定
            /// </summary>
            public ExtractParticleParameters.VsiExtractParticleParameters ExtractParameter;
            /// <summary>
            /// Judge on whether to remove particle.
            /// </summary>
            public VsiIsRemoveParticleProc IsRemoveParticleProc;
            /// <summary>
            /// Pointer of any data(Unmanaged code cannot use the C# context).
            /// </summary>
            public IntPtr Args;
        }

        /// <summary>
        /// Judge on whether to remove particle.
        /// </summary>
        /// <param name="region">Extracted segment information</param>
        /// <param name="pSrcImage">pointer of image data object</param>
        /// <param name="pArgs">Pointer of any data(Unmanaged code cannot use the C# context)</param>
        /// <returns>Remove particle:true/Leave particle:false</returns>
        internal delegate bool VsiIsRemoveParticleProc(ref Particle.VsiParticle region, IntPtr pSrcImage, IntPtr pArgs);

        /// <summary>
        /// 領域除去処理モジュールを呼び出す。
        /// </summary>
        /// <param name="pSrcImage">処理対象イメージへのポインタ</param>
        /// <param name="pDstImage">出力先イメージへのポインタ</param>
        /// <param name="pRoi">関心領域の矩形のポインタ。関心領域がnullの場合、NULL可能。</param>
        /// <param name="parameter">処理パラメータ</param>
        /// <returns>true成功/false失敗</returns>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe bool VsiFilterParticleRemoval(
            IntPtr pSrcImage, IntPtr pDstImage, VsRect* pRoi,
            ref VsiParticleRemovalParameter parameter);

        /// <summary>
        /// 領域除去処理モジュールを呼び出す。
        /// </summary>
        /// <param name="pSrcImage">処理対象イメージへのポインタ</param>
        /// <param name="pDstImage">出力先イメージへのポインタ</param>
        /// <param name="pRoi">関心領域の矩形のポインタ。関心領域がnullの場合、NULL可能。</param>
        /// <param name="pRoiImage">推奨されていない。関心領域のマスクイメージ。</param>
        /// <param name="parameter">処理パラメータ</param>
        /// <returns>true成功/false失敗</returns>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe bool VsiFilterParticleRemovalOnRoi(
            IntPtr pSrcImage, IntPtr pDstImage, VsRect* pRoi, IntPtr pRoiImage,
            ref VsiParticleRemovalParameter parameter);

        /// <summary>
        /// パーティクル除去処理用にパーティクル情報取得時に実行されるデリゲート。
        /// </summary>
        /// <param name="sender">パーティクル除去フィルタのオブジェクト</param>
        /// <param name="particle">パーティクルの領域情報</param>
        /// <param name="imageData">画像データ</param>
        /// <returns>パーティクルを画像から消す場合はtrue、消さない場合はfalse。</returns>
        public delegate bool RemoveParticleJudging(ParticleRemoval sender, Particle particle, VsiImageData imageData);
        /// <summary>
        /// パーティクル除去処理用にパーティクル情報取得時に実行されるイベント。
        /// </summary>
        public event RemoveParticleJudging IsRemoveParticle;

        /// <summary>
        /// 領域除去判定のコールバック。
        /// </summary>
        /// <param name="region">パーティクルの領域情報</param>
        /// <param name="pSrcImage">画像データのポインタ</param>
        /// <param name="pArgs">ユーザ定義ポインタ(このメソッドでは、使用されていない。）</param>
        /// <returns>パーティクルを画像から消す場合はtrue、消さない場合はfalse。</returns>
        bool IsRemoveParticleProc(ref Particle.VsiParticle region, IntPtr pSrcImage, IntPtr pArgs)
        {
            // Called from native code once per extracted particle; the pointer-backed image
            // wrapper is built per call.
            Particle particle = new Particle(region);
            // The false flag is passed to the wrapper built over the native image pointer;
            // pSrcImage must not be used after the native call returns.
            VsiImageData imageData = new VsiImageData(pSrcImage, false);
            // If no handler is attached to IsRemoveParticle, the particle is left. With several
            // handlers only the last result counts.
            RemoveParticleJudging handler = IsRemoveParticle;
            if (handler == null)
            {
                return false;
            }
            return handler(this, particle, imageData);
        }

        /// <summary>
        /// ParticleRemovalクラスのデフォルトのコンストラクタ。
        /// </summary>
        public ParticleRemoval()
        {
        }

        /// <summary>
        /// フィルタ処理を実行します。
        /// </summary>
        /// <param name="src">輝度値の持つモノクロ画像または8bitカラー画像（入力）</param>
        /// <param name="dest">輝度値の持つモノクロ画像または8bitカラー画像（出力）</param>
        /// <param name="roi">関心領域</param>
        /// <param name="parameter">フィルタ処理パラメータ</param>
        public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
        {
            // Parallel processing is requested by default.
            Do(src, dest, roi, parameter, true);
        }

        /// <summary>
        /// フィルタ処理を実行します。
        /// </summary>
        /// <param name="src">輝度値の持つモノクロ画像または8bitカラー画像（入力）</param>
        /// <param name="dest">輝度値の持つモノクロ画像または8bitカラー画像（出力）</param>
        /// <param name="roi">関心領域</param>
        /// <param name="parameter">フィルタ処理パラメータ</param>
        /// <param name="parallelProc">
        /// パフォーマンス向上のため、可能であれば並列化する場合は＝true、
        /// 可能であっても並列化を行わない場合は＝false。
        /// </param>
        public unsafe void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter,
            bool parallelProc)
        {
            // The parallelProc flag is not passed to native code, so both overloads behave the
            // same.
            if (parameter == null)
            {
                throw new ArgumentNullException();
            }

            //同じクラスかどうか。
            if (!(parameter is ParticleRemovalParameters))
            {
                throw new ArgumentException();
            }

            //検査系のエラーを監視。
            if (!parameter.Validate(src))
            {
                throw new ArgumentException();
            }

            //画像データのポインタ等の取得
            IntPtr pSrc = IntPtr.Zero;
            IntPtr pDst = IntPtr.Zero;
            FilterUtil.GetImageDatas(src, dest, ref pSrc, ref pDst);
            // Both native image pointers are required; a dest that maps to no native data is
            // rejected here, not inside the native call.
            if (pSrc == IntPtr.Zero || pDst == IntPtr.Zero)
            {
                throw new ArgumentException();
            }
            //ネイティブ側に渡すパラメータ構造体のみ取得。
            var param = (ParticleRemovalParameters)parameter;
            VsiParticleRemovalParameter vsiParam = new VsiParticleRemovalParameter();
            vsiParam.ExtractParameter = param.ExtractParticleParameter.parameter;
            // The delegate is stored only in this local struct, and it must stay alive until the
            // native call returns because native code calls back through it.
            vsiParam.IsRemoveParticleProc = IsRemoveParticleProc;
            // Args stays zero because the callback reads its context from this instance, not
            // through a native pointer.
            vsiParam.Args = IntPtr.Zero;

            //関心領域外接矩形の取得。
            VsRect* roiRect = null;
            if (roi != null)
            {
                // rect is a stack local, so roiRect points into this frame and may only be used
                // before Do returns.
                VsRect rect = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
                roiRect = &rect;
            }

            //矩形の関心領域、または関心領域なしの場合
            if ((roi == null) || (roi is RectangleRoi))
            {
                //関心領域を画像内に収める
                if (roiRect != null)
                {
                    // Clamp the origin into the image first, so Width and Height below are
                    // measured from a valid corner.
                    roiRect->X = Math.Max(roiRect->X, 0);
                    roiRect->Y = Math.Max(roiRect->Y, 0);
                    roiRect->X = Math.Min(roiRect->X, src.Width - 1);
                    roiRect->Y = Math.Min(roiRect->Y, src.Height - 1);

                    // For example with a 640 px wide image and X = 600, Width = 100, Right is 700,
                    // so Width becomes 40.
                    if (roiRect->Right >= src.Width)
                        roiRect->Width = src.Width - roiRect->X;
                    if (roiRect->Bottom >= src.Height)
                        roiRect->Height = src.Height - roiRect->Y;
                }

                // A false return gives no detail, so it is reported as an unknown library error.
                if (!VsiFilterParticleRemoval(pSrc, pDst, roiRect, ref vsiParam))
                {
                    throw new VsiException(VsiException.Errors.VsiError_Unknown);
                }
            }//任意形状の関心領域の場合
            else
            {

                //ROIのマスクイメージをVSI_IMAGE_DATA
                IntPtr pRoiMask = ImageDataUtil.GetVsiImageData(roi.GetMask(src.Width, src.Height));
                if (!VsiFilterParticleRemovalOnRoi(pSrc, pDst, roiRect, pRoiMask, ref vsiParam))
                {
                    throw new VsiException(VsiException.Errors.VsiError_Unknown);
                }
            }
        }
    }
}
