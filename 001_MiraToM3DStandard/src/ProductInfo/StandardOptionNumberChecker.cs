/*
 * Lists the standard options the protect key reports by asking the checker about every
 * StandardOptionNumber value.
 */
using System;
using System.Collections.Generic;
using MiraTo.M3DApp.App.ProtectKey;

namespace MiraTo.M3DStandard.ProductInfo
{
    static class StandardOptionNumberChecker
    {
        /// <summary>
        /// オプションを取得する。
        /// </summary>
        /// <param name="protectChecker"> Protect Key Checker </param>
        public static StandardOptionNumber[] GetOptions(IM3DHaspChecker protectChecker)
        {
            var list = new List<StandardOptionNumber>();

            // Values are tested in Enum.GetValues order and kept in that order. If none is
            // present, the result is an empty array, and an exception from the checker propagates
            // to the caller.
            foreach(StandardOptionNumber item in Enum.GetValues(typeof(StandardOptionNumber)))
            {
                if (protectChecker.CheckOption((int)item))
                {
                    list.Add(item);
                }
            }

            return list.ToArray();
        }
    }
}
