/*
 * Names lookup-table kinds numbered from 0; the trailing Count equals 10, the number of kinds
 * listed before it.
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiFilterLookUpTableType
    {
        Parallel,
        NotParallel,
        Quantization,
        Extract,
        Gamma,
        Log,
        Contour,
        ContourLinear,
        HistgramAverageIntensityCorrection,
        HistgramPeakIntensityCorrection,
        Count,
    }
}
