/*
 * Lists five threshold methods, from Distinction (0) to PTile (4).
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiFilterThresholdCalcType
    {
        Distinction,
        Mode,
        Valley,
        Slope,
        PTile,
    }
}
