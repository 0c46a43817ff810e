using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
    /// <summary>
    /// Singleton key identifying the ValnoTec extension when registering command sets and tools.
    /// </summary>
    public class ExtendValnoTecOptionType : IExtendProfileType
    {
        private static readonly ExtendValnoTecOptionType instance = new ExtendValnoTecOptionType();

        /// <summary>
        /// Private so Instance stays the only object; lookups by this key rely on one identity.
        /// </summary>
        private ExtendValnoTecOptionType()
        {
        }

        public static IExtendProfileType Instance
        {
            get { return instance; }
        }
    }
}
