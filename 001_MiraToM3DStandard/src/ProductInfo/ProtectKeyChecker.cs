/*
 * Checks that the protect key grants a required set of available modes by asking the mode checker
 * what the key allows and comparing the result with that set.
 */
using MiraTo.M3DApp.App.ProtectKey;

namespace MiraTo.M3DStandard.ProductInfo
{
    /// <summary>
    /// プロテクトキーのチェッカーです。
    /// </summary>
    internal class ProtectKeyChecker : IProtectKeyChecker
    {
        // 順番に変更しないこと。

        private IAvailableModeChecker aviableModeChecker;

        private readonly AvailableModes availableMode;

        public ProtectKeyChecker(IAvailableModeChecker aviableModeChecker, AvailableModes availableMode)
        {
            this.aviableModeChecker = aviableModeChecker;
            this.availableMode = availableMode;
        }

        #region プロテクトキーのためのコード 【変更禁止】
        // ここから編集禁止
        public bool CheckProtectKey()
        {
            using (var protectChecker = HaspCheckerFactory.Create(true, false))
            {
                var mode = aviableModeChecker.GetAvailableMode(protectChecker);
                
                // The check passes only when every flag of the required mode is also in the key's
                // mode, so a key that grants extra flags still passes.
                return (availableMode & mode) == availableMode;
            }
        }
        #endregion
    }
}
