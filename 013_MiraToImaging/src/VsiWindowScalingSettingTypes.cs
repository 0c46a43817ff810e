/*
 * Auto is 0, Any is 1, and Unknown is -1.
 */
namespace MiraTo.Imaging
{
    public enum VsiWindowScalingSettingTypes
    {
        VsiWindowScalingTypeUnknown = -1,
        VsiWindowScalingTypeAuto = 0,
        VsiWindowScalingTypeAny,
    }
}
