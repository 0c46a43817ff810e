using System;

using MiraTo.D3Viewer.Core.Utility;
using System.Drawing.Imaging;

using Util = MiraTo.D3Viewer.Core.Utility.D3Utility;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// BINファイル変転データを表す
    /// </summary>
    public class BinTransferDataReader
    {
        public BinTransferDataReader()
        {
        }

        /// <summary>
        /// BinTransferDataReader: the format identifier string, private and static.
        /// </summary>
        private static string Version = "BIN001";
    } // BinTransferDataReader
}
