/*
 * Works out which application mode a protect key allows. The constructor decides once whether the
 * install is the cloud variant. GetAvailableMode then picks the cloud or non-cloud product codes
 * and tries the codes that grant Full, then the codes that grant Browse, then a 2D Measure key
 * backed by a title file, and finally lets a WinRoof3D option grant Full. Exceptions from the
 * checker are not caught here.
 */
using System.Collections.Generic;
using System.IO;
using MiraTo.M3DApp.App.ProtectKey;

namespace MiraTo.M3DStandard.ProductInfo
{
    internal class StandardAvailableModeChecker : IAvailableModeChecker
    {
        #region プロダクトコード

        private enum ProductCode
        {
            D3Measure = 35,

            /// <summary> WinROOF3D </summary>
            WinRoof3D = 50,

            /// <summary> WinROOF3D永久プロテクトキー </summary>
            WinRoofFull = 63,

            /// <summary> WinROOFフル </summary>
            WinRoof = 48,

            /// <summary> WinROOF 6.0ライト </summary>
            WinRoofLight = 49,

            /// <summary> WinROOF ミニマム </summary>
            WinRoofMinimum = 51,

            /// <summary> WinROOFフリー </summary>
            WinRoofFree = 62,

            /// <summary> WinROOF3D </summary>
            WinRoof3DCloud = 98,

            /// <summary> WinROOF3D永久プロテクトキー </summary>
            WinRoofFullCloud = 111,

            /// <summary> WinROOFフル </summary>
            WinRoofCloud = 96,

            /// <summary> WinROOF 6.0ライト </summary>
            WinRoofLightCloud = 97,

            /// <summary> WinROOF ミニマム </summary>
            WinRoofMinimumCloud = 99,

            D2Measure = 32,
        }

        #endregion

        #region プロダクトオプション
        private enum ProductOption
        {
            WinRoof3D = 71,
        }
        #endregion

        public StandardAvailableModeChecker()
        {
            var info = new DirectoryInfo(System.Windows.Forms.Application.StartupPath);
            var parent = info.Parent;

            // Cloud mode is set only when the folder above the startup folder holds at least one
            // file matching MSuite_*.exe. A startup folder at a drive root has no parent, so it
            // stays non-cloud.
            if (parent != null && parent.GetFiles("MSuite_*.exe").Length > 0)
            {
                this.WinROOFisCloud = true;
            }
        }

        public bool WinROOFisCloud { get; }

        #region IAvailableModeChecker メンバ

        public AvailableModes GetAvailableMode(IM3DHaspChecker protectChecker)
        {
            // These are the codes whose presence alone grants Full. The cloud list holds two codes
            // and the non-cloud list holds three, and D3Measure is added to both.
            var dmmys = new List<ProductCode>();

            if (!this.WinROOFisCloud)
            {
                dmmys.Add(ProductCode.WinRoofFree);
                dmmys.Add(ProductCode.WinRoofFull);
                dmmys.Add(ProductCode.WinRoof3D);
            }
            else
            {
                dmmys.Add(ProductCode.WinRoofFullCloud);
                dmmys.Add(ProductCode.WinRoof3DCloud);
            }

            dmmys.Add(ProductCode.D3Measure);

            // The loop stops at the first code the key reports, so later codes are not queried
            // once one matches.
            foreach (var dmmy in dmmys)
            {
                if (protectChecker.CheckHasp((int)dmmy))
                {
                    return AvailableModes.Full;
                }
            }

            var mode = AvailableModes.None;

            ProductCode[] products;

            if (!this.WinROOFisCloud)
            {
                products = new[] { ProductCode.WinRoof, ProductCode.WinRoofLight, ProductCode.WinRoofMinimum };
            }
            else
            {
                products = new[] { ProductCode.WinRoofCloud, ProductCode.WinRoofLightCloud, ProductCode.WinRoofMinimumCloud };
            }

            // Any one matching code adds Browse and ends the loop. For example, a non-cloud key
            // that reports only WinRoofLight fails every Full code, misses WinRoof, matches
            // WinRoofLight and ends here with Browse.
            foreach (var product in products)
            {
                if (!protectChecker.CheckHasp((int)product))
                {
                    continue;
                }

                mode |= AvailableModes.Browse;
                break;
            }

            // The title files are consulted only when no Browse code matched and the key reports
            // D2Measure.
            if (mode == AvailableModes.None && protectChecker.CheckHasp((int)ProductCode.D2Measure))
            {
                var appTitlePaths = new[]
                {
                    @"C:\Program Files\WELLATEC\2D Measure\AppTitle.txt"
                    , @"C:\Program Files (x86)\HIROX\2D Measure\AppTitle.txt"
                };
                foreach (var appTitlePath in appTitlePaths)
                {
                    if (!File.Exists(appTitlePath))
                    {
                        continue;
                    }

                    using (var streamReader = new StreamReader(appTitlePath))
                    {
                        // Files that are missing, or whose first line is not exactly "2D Measure",
                        // are skipped, and the first file that matches adds Browse.
                        if (streamReader.ReadLine() == "2D Measure")
                        {
                            mode |= AvailableModes.Browse;
                            break;
                        }
                    }
                }
            }

            // This option is checked last, whatever the earlier result, so it turns None or Browse
            // into Full.
            if (protectChecker.CheckOption((int)ProductOption.WinRoof3D))
            {
                return AvailableModes.Full;
            }

            return mode;
        }

        #endregion
    }
}
