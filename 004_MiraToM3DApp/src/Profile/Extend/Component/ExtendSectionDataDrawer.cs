/*
 * Draws section data as one polyline. Each sample is converted from the data's own x and y units
 * into the chart's axis units and then mapped to a pixel position by the horizontal and vertical
 * axes.
 */
using System;
using System.Text;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Profile.Extend.Component
{
    /// <summary>
    /// ExtendSectionDataDrawer
    /// </summary>
    class ExtendSectionDataDrawer : IExtendDataDrawer
    {
        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(ChartControlSet chartControl, Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, IExtendData data)
        {
            this.Draw(chartControl, g, xUnit, yUnit, (ExtendSectionData)data);
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(ChartControlSet chartControl, Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, ExtendSectionData data)
        {
            System.Drawing.Point[] points = new System.Drawing.Point[data.Length];
            for( int i = 0; i < data.Length; i++ )
            {
                // Conversion happens only for drawing, so the stored values keep their own units
                // and ConvertUnit is not called here.
                double xPos = Calibration.Convert( data.IndexToX(i), data.XUnit, xUnit );
                double yPos = Calibration.Convert( data.IndexToY(i), data.YUnit, yUnit );
                int posX = chartControl.HorizontalAxis.CalcPosValue( xPos );
                int posY = chartControl.VerticalAxis.CalcPosValue( yPos );
                points[i] = new System.Drawing.Point( posX, posY );
            }

            // All samples are joined in index order, so the curve follows the array order, not
            // sorted x.
            g.Polyline( 0, points );
        }
    }
}
