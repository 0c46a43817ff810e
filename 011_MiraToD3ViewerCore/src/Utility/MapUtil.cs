using System.Drawing;

namespace MiraTo.D3Viewer.Core.Utility
{
    /// <summary>
    /// Line maps between BIN data (measured points) and the image drawn from them.
    /// </summary>
    internal static class MapUtil
    {
        /// <summary>
        /// For each data column and row, the first image column and row drawn from it (the image is
        /// at least as large as the data; Module1.CreateReduceLineMap).
        /// </summary>
        public static void CreateDataLineMap(Size dataSize, Size imageSize, int[] xLineMap, int[] yLineMap)
        {
            Module1.CreateReduceLineMap(dataSize, imageSize, xLineMap, yLineMap);
        }
    }
}
