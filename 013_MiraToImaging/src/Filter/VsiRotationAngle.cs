/*
 * Member values are 0 to 2, not the degrees their names give.
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiRotationAngle
    {
        VsiRotationAngle90,
        VsiRotationAngle180,
        VsiRotationAngle270,
    }
}
