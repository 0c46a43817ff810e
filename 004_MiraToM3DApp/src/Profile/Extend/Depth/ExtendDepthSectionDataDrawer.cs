/*
 * Draws the section data of depth base data by handing the wrapped ExtendSectionData to a single
 * ExtendSectionDataDrawer. ExtendDepthDrawer tries it after the circle drawer and calls Draw only
 * when IsDrawObject accepts the data.
 */
namespace MiraTo.M3DApp.Profile.Extend.Depth
{
    using Steema.TeeChart.Drawing;
    using MiraTo.D3Measurement;
    using MiraTo.M3DApp.Profile.Extend.Component;

    /// <summary>
    /// Depth断面一次データを描画。
    /// </summary>
    internal class ExtendDepthSectionDataDrawer : IExtendDepthDataDrawer
    {
        /// <summary>断面線描画機能</summary>
        private ExtendSectionDataDrawer drawer = new ExtendSectionDataDrawer();

        /// <summary>描画対象かどうか</summary>
        public bool IsDrawObject(IExtendDepthData data)
        {
            return data is ExtendDepthSectionData;
        }

        /// <summary>
        /// 描画する。
        /// </summary>
        /// <param name="chartControl">チャートコントロールセット</param>
        /// <param name="g">描画対象</param>
        /// <param name="xUnit">X単位</param>
        /// <param name="yUnit">Y単位</param>
        /// <param name="pen">線</param>
        /// <param name="baseData">二次データ</param>
        public void Draw(MiraTo.M3DUI.Profile.ChartControlSet chartControl, Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, ChartPen pen, IExtendDepthData baseData)
        {
            // The cast relies on IsDrawObject having accepted the data first.
            ExtendDepthSectionData data = (ExtendDepthSectionData)baseData;

            // The profile's X and Y units are passed through, so the section is plotted in the
            // chart's units.
            this.drawer.Draw(chartControl, g, xUnit, yUnit, data.SectionData);
        }
    }
}
