/*
 * Chooses which protect-key checker implementation to return. The result is disposable, so callers
 * wrap it in using, as ProtectKeyChecker does.
 */
using System;
using MiraTo.M3DApp.App.ProtectKey;

namespace MiraTo.M3DStandard.ProductInfo
{
    
   static class HaspCheckerFactory
    {
       #region 内部クラス

       /// <summary>
       /// Checker that reports every CheckHasp number as present and answers CheckOption through an
       /// internal DebugHaspChecker.
       /// </summary>
       private class HaspNochecker : IM3DHaspChecker
       {
           private IM3DHaspChecker optionChecker = new DebugHaspChecker();

           #region IM3DHaspChecker メンバ

           public void Dispose()
           {
               // Clearing the field after disposing it makes a repeated Dispose do nothing.
               if (optionChecker != null)
               {
                   optionChecker.Dispose();
                   optionChecker = null;
               }
           }
           public bool CheckHasp(int number)
           {
               return true;
           }

           public bool CheckOption(int number)
           {
               return optionChecker.CheckOption(number);
           }
           #endregion
       }
       #endregion
       /// <summary>
       /// HASPChecker生成
       /// </summary>
       public static IM3DHaspChecker Create(bool checkUsb, bool checkNetProtectKey)
       {
           const int NoCheckID = 0;

           // The NoCheckID constant drives the switch; with the constant at 0, the M3DHaspChecker
           // built from the two flags is returned.
           switch (NoCheckID)
           {
               case 0: // HASPを見る。
               default:
                   return new M3DHaspChecker(checkUsb, checkNetProtectKey);

               case 1:  // HASPを見ない
                   return new HaspNochecker();

               case 2: // デバッグ用
                   var args = Environment.GetCommandLineArgs();
                   if (Array.IndexOf(args, "/HaspCheck") >= 0)
                   {
                       return new M3DHaspChecker(checkUsb, checkNetProtectKey);
                   }

                   return Array.IndexOf(args, "/HaspFile") >= 0 ? new DebugHaspFileChecker() : new DebugHaspChecker();
           }
       }
    }
}
