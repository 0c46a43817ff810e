/*
 * Draws circle data by casting the generic IExtendData to ExtendCircleData and passing its centre,
 * radius and unit, with the chart's axis units, to ProfileUtility.DrawCircle.
 */
using MiraTo.M3DUI.Profile;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.Extend.Component
{
    /// <summary>
    /// ExtendCircleDataDrawer
    /// </summary>
    class ExtendCircleDataDrawer : IExtendDataDrawer
    {
        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(ChartControlSet chartControl, Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, IExtendData data)
        {
            this.Draw(chartControl, g, xUnit, yUnit, (ExtendCircleData)data);
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(ChartControlSet chartControl, Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, ExtendCircleData data)
        {
            // The centre is narrowed to float for PointF while the radius stays double; both go
            // out in the circle's own unit.
            ProfileUtility.DrawCircle(chartControl, g, new System.Drawing.PointF((float)data.Center.X, (float)data.Center.Y), data.Radius, data.Unit, xUnit, yUnit);
        }
    }
}
