using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
	/// <summary>
	/// Single instance that serves as the key for registering and finding VelteTro commands and
	/// tools.
	/// </summary>
	public class ExtendVelteTroOptionType : IExtendProfileType
	{
		private static readonly ExtendVelteTroOptionType instance = new ExtendVelteTroOptionType();

		public static IExtendProfileType Instance { get { return instance; } }

		private ExtendVelteTroOptionType()
		{
		}
	}
}
