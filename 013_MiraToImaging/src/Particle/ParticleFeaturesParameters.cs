/*
 * Builds and holds the struct that particle feature extraction passes to native code:
 * connectivity, per-axis calibration factors, origin and an optional mask image pointer. The
 * constructors set defaults, and Clone copies the fields one by one. The MaskImage setter checks
 * the image before storing its data pointer, and SetCalibration brings both axis factors into the
 * X calibration's unit.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクル特徴量抽出パラメータ
    /// </summary>
    public class ParticleFeaturesParameters : ICloneable
    {
        /// <summary>
        /// パーティクル特徴量抽出パラメータ
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiParticleFeaturesParameters
        {
            /// <summary>
            /// 抽出範囲を限定するマスクイメージ。
            /// </summary>
            public IntPtr MaskImage;
            /// <summary>
            /// 8方向か4方向か何連結として抽出するかを指定する
            /// </summary>
            public VsiConnection Connection;
            /// <summary>
            /// X方向校正係数(y=Ax)
            /// 指定された単位長/ピクセル
            /// </summary>
            public double XCalibration;
            /// <summary>
            /// Y方向校正係数(y=Ax)
            /// 指定された単位長/ピクセル
            /// </summary>
            public double YCalibration;
            /// <summary>
            /// 特徴座標の原点設定
            /// </summary>
            public VsiFrnOriginSetting OriginSetting;
        }

        /// <summary>
        /// parameter
        /// </summary>
        internal VsiParticleFeaturesParameters parameter;


        /// <summary>
        /// 既定のパーティクル特徴量抽出パラメータを生成します。
        /// </summary>
        public ParticleFeaturesParameters()
        {
            // The object starts with no mask pointer, and only the MaskImage setter changes it
            // afterwards.
            this.parameter.MaskImage = IntPtr.Zero;
            this.parameter.Connection = VsiConnection.Eight;
            // A factor of 1 under y=Ax keeps results in pixels, so a 10-pixel length stays 10.
            this.parameter.XCalibration = 1;
            this.parameter.YCalibration = 1;
            this.parameter.OriginSetting.Location = new VsPoint(0, 0);
        }

        /// <summary>
        /// パーティクル特徴量抽出パラメータを生成します。
        /// </summary>
        /// <param name="connection">パーティクルの連結条件</param>
        /// <param name="xClb">X方向校正係数y=Ax(x:pixel,y:calibrated unit)</param>
        /// <param name="yClb">Y方向校正係数y=Ax(x:pixel,y:calibrated unit)</param>
        public ParticleFeaturesParameters(VsiConnection connection, double xClb, double yClb)
        {
            // MaskImage is left as IntPtr.Zero from the struct default, as in the default
            // constructor.
            this.parameter.Connection = connection;
            this.parameter.XCalibration = xClb;
            this.parameter.YCalibration = yClb;
            this.parameter.OriginSetting.Location = new VsPoint(0, 0);
        }

        /// <summary>
        /// このオブジェクトの複製を生成します。
        /// </summary>
        /// <returns>複製されたオブジェクト</returns>
        public object Clone()
        {
            // The copy starts from the default constructor, so any field not copied below keeps
            // its default value.
            ParticleFeaturesParameters copy = new ParticleFeaturesParameters();
            copy.parameter.Connection = this.parameter.Connection;
            // Only the pointer is copied, so the original and the copy refer to the same mask
            // image data.
            copy.parameter.MaskImage = this.parameter.MaskImage;
            copy.parameter.XCalibration = this.parameter.XCalibration;
            copy.parameter.YCalibration = this.parameter.YCalibration;
            copy.parameter.OriginSetting = this.parameter.OriginSetting;

            return copy;
        }

        /// <summary>
        /// 抽出範囲を限定するマスクイメージを設定します。
        /// </summary>
        public IVsiImage MaskImage
        {
            set
            {
                //画像データポインタを取得
                IntPtr pMask = ImageDataUtil.GetVsiImageData(value);
                // This check runs before the format check, so an image with no native data pointer
                // throws NotSupportedException even if its format is valid.
                if (pMask == IntPtr.Zero)
                {
                    throw new NotSupportedException();
                }

                //ビット数が対応しているか
                if (value.PixelFormat != VsiPixelFormat.U8
                    && value.PixelFormat != VsiPixelFormat.RGB32)
                {
                    // Only U8 and RGB32 masks are accepted, and for any other format the
                    // previously stored pointer is kept.
                    throw new VsiException(VsiException.Errors.VsiError_Unsupported);
                }

                // Only the raw data pointer is kept, not the image object itself.
                parameter.MaskImage = pMask;
            }
        }
        /// <summary>
        /// 8方向か4方向か何連結として抽出するかを取得または設定します。
        /// </summary>
        public VsiConnection Connection
        {
            get
            {
                return parameter.Connection;
            }
            set
            {
                parameter.Connection = value;
            }
        }
        /// <summary>
        /// 特徴座標の原点設定を取得または設定します。
        /// </summary>
        public VsiFrnOriginSetting OriginSetting
        {
            get
            {
                return parameter.OriginSetting;
            }
            set
            {
                parameter.OriginSetting = value;
            }
        }
        /// <summary>
        /// X座標、Y座標の校正情報を設定します。
        /// </summary>
        /// <param name="xClb">X座標の校正情報</param>
        /// <param name="yClb">Y座標の校正情報</param>
        public void SetCalibration(Calibration xClb, Calibration yClb)
        {
            // Only CoefficientB of each calibration is used, and with matching units both are
            // taken as they are, so 0.01 and 0.02 stay 0.01 and 0.02.
            if (xClb.Unit == yClb.Unit)
            {
                parameter.XCalibration = xClb.CoefficientB;
                parameter.YCalibration = yClb.CoefficientB;
            }
            else
            {
                // X keeps its own unit, and Y's coefficient is passed to ConvertUnit with Y's unit
                // as the source and X's unit as the target.
                parameter.XCalibration = xClb.CoefficientB;
                parameter.YCalibration = Calibration.ConvertUnit(yClb.CoefficientB, yClb.Unit, xClb.Unit);
            }
        }
    }
}
