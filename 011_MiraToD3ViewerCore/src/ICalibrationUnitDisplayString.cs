using System;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>カリブレーション単位表示用文字列を取得するための関数を提供するクラスが実装するためのインターフェイス</summary>
    public interface ICalibrationUnitDisplayString : ICloneable
    {
        /// <summary>指定単位に対応する表示用文字列を取得</summary>
        string GetDisplayString(D3ViewerCalibrationUnit unit);
    }
}
