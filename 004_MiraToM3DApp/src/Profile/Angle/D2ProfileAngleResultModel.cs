using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.Profile.Angle
{
    /// <summary>
    /// 2Dプロファイル角度計測結果
    /// </summary>
    internal class D2ProfileAngleResultModel : MiraTo.M3DApp.Profile.D2.D2ProfileBasedResultModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="line">計測線</param>
        public D2ProfileAngleResultModel(LineRoi line) : base(line) {}
    }
}
