/*
 * Lists filter window sizes from 3 x 3 to 11 x 11, all odd, implicitly numbered 0 to 4.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Edit.OptoComb
{
	public enum OptoCombFilterSize
	{
		[Description("3 x 3")]
		Size3x3,
		[Description("5 x 5")]
		Size5x5,
		[Description("7 x 7")]
		Size7x7,
		[Description("9 x 9")]
		Size9x9,
		[Description("11 x 11")]
		Size11x11,
	}
}
