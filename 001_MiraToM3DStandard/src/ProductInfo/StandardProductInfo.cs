/*
 * Holds the product license state for the whole process in static fields. CheckProductInfo fills
 * in the available mode from a mode checker. CheckOption then reads that mode to decide whether to
 * query options, and it also loads the option files. The properties and Has methods read the
 * stored results, and failures in either check are caught and stored as None or null rather than
 * thrown.
 */
using MiraTo.M3DApp.App.ProtectKey;

namespace MiraTo.M3DStandard.ProductInfo
{
    /// <summary>
    /// プロダクト情報です。
    /// </summary>
    static class StandardProductInfo
    {
        #region フィールド
        private static AvailableModes availableMode;
        private static StandardOptionNumber[] options;
        private static StandardOptionFiles optionFiles;
        private static bool isProtectKeyTypeNet;
        private static bool initialized = false;


        #endregion

        #region プロパティ

        /// <summary>
        /// 利用可能状態
        /// </summary>
        public static AvailableModes AvailableMode
        {
            get
            {
                return availableMode;
            }
        }

        /// <summary>
        /// プロテクトの種類がネット系なら<c>true</c>、スタンドアロン系なら<c>false</c>。
        /// </summary>
        public static bool IsProtectKeyTypeNet
        {
            get
            {
                return isProtectKeyTypeNet;
            }

            set
            {
                isProtectKeyTypeNet = value;
            }
        }

        /// <summary>
        /// チェックされたら<c>true</c> 
        /// </summary>
        public static bool IsChecked
        {
            get
            {
                return initialized;
            }
        }
        #endregion

        #region メソッド
        #region プロテクトキーのためのコード 【変更禁止】
        // ここから編集禁止
        /// <summary>
        /// プロダクト情報をチェックします。
        /// </summary>
        /// <param name="protectChecker"> Protect Key Checker </param>
        /// <param name="avilableModeChecker">有効なモードを返却するインスタンス</param>
        public static void CheckProductInfo(IM3DHaspChecker protectChecker, IAvailableModeChecker avilableModeChecker)
        {
            try
            {
                availableMode = avilableModeChecker.GetAvailableMode(protectChecker);
            }
            catch
            {
                availableMode = AvailableModes.None;
            }

            // This flag is set even when the mode check threw, so IsChecked means the check ran,
            // not that it succeeded.
            initialized = true;
        }
        // ここまで編集禁止
        #endregion

        /// <summary>
        /// オプションをチェックします。
        /// </summary>
        public static void CheckOption(IM3DHaspChecker protectChecker)
        {
            // Options are queried only when a mode is available; otherwise options keeps its
            // earlier value, which stays null until a query succeeds. If this runs before
            // CheckProductInfo, the comparison uses the field's default value.
            if (availableMode != AvailableModes.None)
            {
                try
                {
                    options = StandardOptionNumberChecker.GetOptions(protectChecker);
                }
                catch
                {
                    options = null;
                }
            }

            try
            {
                optionFiles = StandardOptionFileChecker.GetOptionFiles();
            }
            catch
            {
                optionFiles = StandardOptionFiles.None;
            }
        }
        /// <summary>
        /// オプションを保持しているか返却します。
        /// </summary>
        /// <param name="option">オプション</param>
        public static bool HasOption(StandardOptionNumber option)
        {
            // Null means the options were never queried or the query failed, and both cases read
            // as no option.
            if (options == null)
            {
                return false;
            }

            return System.Array.IndexOf(options, option) >= 0;
        }

        public static bool HasOptionFile(StandardOptionFiles option)
        {
            // Returns true when the stored files share any flag with option, so a combined
            // argument passes if just one of its flags is present.
            return (optionFiles & option) > 0;
        }
        #endregion
    }
}
