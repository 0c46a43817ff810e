/*
 * Reads and writes flags in a uint, where a mask counts as set only when all of its bits are set.
 */
namespace MiraTo
{
	public class BitUtil
	{
		public static bool GetBitValue(uint bit,uint mask)
		{
			if((bit & mask) != mask) {
				return false;
			}

			return true;
		}

		public static void SetBitValue(ref uint bits,uint mask,bool value)
		{
			if(GetBitValue(bits,mask) != value) {
				if(!value) {
					bits ^= mask;
				}
				else {
					bits |= mask;
				}
			}
		}
	}
}
