/*
 * Chooses Polygon (0) or Circular (1) approximation.
 */
namespace MiraTo.Imaging.SeparateCircularFigure
{
    public enum VsiSeparateCircularFigureApproximation
    {
        Polygon,
        Circular,
    }
}
