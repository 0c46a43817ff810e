using System.Drawing;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
    /// <summary>
    /// 真円度（内接円・外接円の半径差）を持つ拡張プロファイルの計測結果です。
    /// </summary>
    public interface IExtendVelteTroCirculality : IExtendProfileResult
    {
        /// <summary>円の中心（チャートの値）。</summary>
        PointF Center { get; }

        /// <summary>真円度。</summary>
        MeasurementValue Circulality { get; }

        /// <summary>内接円の半径。</summary>
        double InsideRadius { get; }

        /// <summary>外接円の半径。</summary>
        double OutsideRadius { get; }

        /// <summary>ラベルの位置（チャートの値）。</summary>
        PointF LabelPoint { get; set; }

        /// <summary>単位。</summary>
        CalibrationUnit Unit { get; }
    }
}
