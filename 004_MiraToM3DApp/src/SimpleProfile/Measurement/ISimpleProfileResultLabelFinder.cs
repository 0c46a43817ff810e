using System.Collections.Generic;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    /// <summary>
    /// 計測結果に付いた結果ラベルを探す
    /// </summary>
    internal interface ISimpleProfileResultLabelFinder
    {
        /// <summary>result のラベルをすべて返す</summary>
        IEnumerable<SimpleProfileResultLabel> Find(ISimpleProfileResult result);
    }
}
