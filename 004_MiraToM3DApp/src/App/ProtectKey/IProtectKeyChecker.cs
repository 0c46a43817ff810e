/*
 * Offers one parameterless yes-or-no check of the protect key.
 */
namespace MiraTo.M3DApp.App.ProtectKey
{
	public interface IProtectKeyChecker
	{
		bool CheckProtectKey();
	}
}
