/*
 * Typed collection of chart cursors; all members come from the generic base.
 */
namespace MiraTo.M3DUI.M3DChart
{
    public class M3DChartCursorCollection : M3DChartItemCollection<M3DChartCursor>
    {
    }
}
