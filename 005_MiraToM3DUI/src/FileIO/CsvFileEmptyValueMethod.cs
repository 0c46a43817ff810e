/*
 * Chooses how empty CSV values are filled: by interpolation, with the lowest value, or with a
 * manually set value.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.FileIO
{
    public enum CsvFileEmptyValueMethod
    {
        /// <summary>補間する</summary>
        [Description("補間する")]
        Interpolated,

        /// <summary>最低値</summary>
        [Description("最低値")]
        LowestValue,

        /// <summary>指定値設定</summary>
        [Description("指定値設定")]
        ManualValue
    }
}
