/*
 * Builds the startup initializer by trying each option initializer type in a fixed order and
 * stacking the enabled ones around the base initializer.
 */
using System;
using MiraTo.M3DStandard.Option.AutoDies;
using MiraTo.M3DStandard.Option.VelteTro;
using MiraTo.M3DStandard.Option.RenviTro;
using MiraTo.M3DStandard.Option.SyteVex;
using MiraTo.M3DStandard.Option.AlnoRo;
using MiraTo.M3DStandard.Option.ValnoTec;
using MiraTo.M3DStandard.Option.DP;
using MiraTo.M3DStandard.Option.ScopemanView;

namespace MiraTo.M3DStandard.Option
{
    class StandardOptions
    {
        private static readonly Type[] initializers = 
        {
              typeof(M3DAutoDiesInitializer)
            , typeof(M3DVelteTroInitializer)
            , typeof(M3DRenviTroInitializer)
            , typeof(M3DSyteVexInitializer)
            , typeof(AlnoRoInitializer)
            , typeof(M3DValnoTecInitializer)
            , typeof(M3DDPInitializer)
            , typeof(M3DScopemanViewInitializer)
        };

        public IM3DInitializer CreateOptionInitializer(IM3DInitializer _baseInitializer)
        {
            var result = _baseInitializer;

            foreach (var f in initializers)
            {
                // Each candidate is constructed with the current chain as its base and is kept
                // only when IsOptionEnable is true, so later enabled types wrap earlier ones. For
                // example, with only VelteTro and DP enabled, the result is DP wrapping VelteTro
                // wrapping the base. The constructor runs even for disabled options, and a type
                // not derived from M3DOptionInitializer fails the cast.
                var initializer = (M3DOptionInitializer)Activator.CreateInstance(f, new object[] { result });
                if (initializer.IsOptionEnable)
                {
                    result = initializer;
                }
            }

            return result;
        }
    }
}
