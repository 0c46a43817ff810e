/*
 * Display magnification values run from 0 for X100 to 2 for X200, and Unknown is -1.
 */
namespace MiraTo.Imaging
{
    public enum VsiWindowScalingDisplayMagnifications
    {
        VsiWindowScalingDisplayMagnificationUnknown = -1,
        VsiWindowScalingDisplayMagnificationX100 = 0,
        VsiWindowScalingDisplayMagnificationX150,
        VsiWindowScalingDisplayMagnificationX200
    }
}
