/*
 * Lists five states of an area ROI operation, numbered 0 to 4 in the order they are declared.
 */
namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	internal enum D2AreaRoiOperationStatus
	{ 
		StartNew,
		Edit,
        Fixed,
        Clear,
        Cancel,
	}
}
