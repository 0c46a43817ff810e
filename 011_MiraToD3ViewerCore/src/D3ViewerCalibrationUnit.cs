namespace MiraTo.D3Viewer.Core
{
    /// <summary>キャリブレーション単位</summary>
    public enum D3ViewerCalibrationUnit
    {
        /// <summary>キャリブレーション無し</summary>
        pixel,
        /// <summary>nm</summary>
        nm,
        /// <summary>１００万分の１インチ</summary>
        uinch,
        /// <summary>μm</summary>
        um,
        /// <summary>mil</summary>
        mil,
        /// <summary>mm</summary>
        mm,
        /// <summary>cm</summary>
        cm,
        /// <summary>inch</summary>
        inch
    }
}
