/*
 * Provides one shared, privately constructed object that serves as the key for the Auto Dies
 * option's commands and tool.
 */
using MiraTo.M3DUI.Profile.Extend;



namespace MiraTo.M3DApp.Profile.Extend.AutoDies
{
    //Auto Diesオプションタイプ
    public class ExtendAutoDiesOptionType : IExtendProfileType
    {
        private static readonly ExtendAutoDiesOptionType instance = new ExtendAutoDiesOptionType();
        public static IExtendProfileType Instance { get { return instance; } }

        private ExtendAutoDiesOptionType()
        {
        }
    }
}
