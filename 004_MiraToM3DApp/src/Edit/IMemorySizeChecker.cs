/*
 * Allocates memory, returning a bool, and frees it again.
 */
namespace MiraTo.M3DApp.Edit
{
	public interface IMemorySizeChecker
	{
		bool AllocMemory();
		void FreeMemory();
	}
}
