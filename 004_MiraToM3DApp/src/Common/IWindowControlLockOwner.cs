/*
 * Lets a lock owner report whether the main form may close.
 */
namespace MiraTo.M3DApp.Common
{
	public interface IWindowControlLockOwner
	{
		bool CanCloseMainForm();
	}
}
