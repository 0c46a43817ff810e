/*
 * Numbers the Tdv file format versions 2 to 4.
 */
namespace MiraTo.D3Viewer.Core
{
    /// <summary>Tdvファイルバージョン</summary>
    enum TdvFileVersion
    {
        /// <summary>未使用</summary>
        Undefined = 0,
        Version2 = 2,
        Version3 = 3,
        Version4 = 4,
        /// <summary>
        /// Equals 4, so checks against VersionNew track Version4.
        /// </summary>
        VersionNew = Version4
    }
}
