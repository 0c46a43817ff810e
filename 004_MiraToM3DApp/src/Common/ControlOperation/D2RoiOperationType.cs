/*
 * Lists the modes of a 2D ROI operation; None is 0, so it is the default value of any field of
 * this type.
 */
namespace MiraTo.M3DApp.Common.ControlOperation
{
	public enum D2RoiOperationType
	{
		None,
		New,
		Edit
	}
}
