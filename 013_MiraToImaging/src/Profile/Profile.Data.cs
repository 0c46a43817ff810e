/*
 * Adds a Profile constructor that hands height samples and a simple calibration to native
 * VsiSetProfile.
 */
using System;

namespace MiraTo.Imaging.Profile
{
    public partial class Profile
    {
        /// <summary>
        /// Profileクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="data">起点から終点までの高さが記録された配列</param>
        /// <param name="calibration">キャリブレーション倍率（XY軸方向）</param>
        /// <param name="unit">キャリブレーションの単位</param>
        public unsafe Profile(Double[] data, Double calibration, VsiCalibrationUnit unit) : this()
        {
            // A local struct on the stack, so its address can be passed directly.
            VsiSimpleCalibration clb;
            clb.Coefficient = calibration;
            clb.Unit = unit;
            // fixed pins the profile field so the native call gets a stable pointer, and
            // data.Length means null data throws before the call.
            fixed (VsiProfile* p = &this.profile) { VsiSetProfile(p, data, data.Length, &clb); }
        }
    }
}
