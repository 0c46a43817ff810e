/*
 * Chooses whether the CSV pitch is set automatically or manually.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.FileIO
{
    public enum CsvFilePitchMode
    {
        [Description("自動")]
        Auto,
        [Description("手動")]
        Manual
    }
}
