/*
 * Unknown is -1, so the default value 0 of an unset field is Japanese, not Unknown.
 */
namespace MiraTo.M3DApp
{
	public enum LanguageType
	{
		Unknown = -1,
		Japanese = 0,
		English = 1,
		Korean = 2,
		ZhHant = 3,
		ZhHans = 4,
		German = 5,
		Italian = 6,
		Spanish = 7,
		French = 8,
		Russian = 9,
		Czech = 10,
	}
}
