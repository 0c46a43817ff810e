/*
 * Chooses among Max, Add and Vector, numbered 0 to 2.
 */
namespace MiraTo.Imaging.Filter
{
    internal enum VsiFilterEdgeProc
    {
        Max,
        Add,
        Vector,
    }
}
