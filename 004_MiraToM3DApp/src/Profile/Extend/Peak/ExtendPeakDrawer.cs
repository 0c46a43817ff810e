/*
 * Paints ExtendPeak results onto the profile chart as square outlines, but only for peaks measured
 * on the profile line that is currently shown. DrawResult returns false for any other kind of
 * result and true for every peak, including peaks it skips because they belong to another line.
 * The outline color shows the peak's state, and the size and line width come from the peak
 * settings scaled for the application.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile;

using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.Peak
{
    /// <summary>
    /// オリジナルの計測結果(peak)を描画するクラス
    /// </summary>
    internal class ExtendPeakDrawer : IExtendProfileDrawer
    {
        /// <summary>
        /// Starts as null and is set only through the write-only property; it is the line that
        /// peaks are compared against with IsSameProfileLine.
        /// </summary>
        private ProfileResult currentProfileResult;

        private readonly D3MeasurementDocument document;

        private readonly ChartControlSet chartControl;
        private readonly ExtendProfileSetting setting;

        public ExtendPeakDrawer(D3MeasurementDocument _document, ExtendProfileSetting _setting,
            ChartControlSet _chartControl)
        {
            currentProfileResult = null;
            document = _document;
            setting = _setting;
            chartControl = _chartControl;
        }

        public ProfileResult CurrentProfileResult
        {
            set { currentProfileResult = value; }
        }

        /// <summary>
        /// Returning true for a peak reports it as handled even when nothing is drawn.
        /// </summary>
        public bool DrawResult(Graphics3D g, IMeasurementResult result)
        {
            if (!(result is ExtendPeak))
            {
                return false;
            }

            ExtendPeak extendPeak = (ExtendPeak)result;
            // Peaks from another profile line are skipped but still count as handled.
            if (!extendPeak.SourceProfile.IsSameProfileLine(currentProfileResult))
            {
                return true;
            }

            int radius = M3DApplicationScale.GetProfileChartFigureDrawingSize(setting.Peak.Size);
            // Half the size is subtracted so the square sits centred on the point; for example,
            // radius 9 gives dPos 4, and the square spans X-4 to X+5.
            int dPos = radius / 2;

            using (System.Drawing.Pen pen = new System.Drawing.Pen(g.Pen.Color))
            {
                pen.Width = (float)M3DApplicationScale.GetProfileChartLineDrawingWidth(setting.Peak.Width);
                // Any exception while choosing the color, converting the position or drawing is
                // swallowed, so this peak is simply not drawn and the method still returns true.
                try
                {
                    // Selected takes precedence over pointed, and pointed over the default peak
                    // color.
                    if (extendPeak == document.Results.SelectedResult)
                    {
                        pen.Color = setting.SelectedColor;
                    }
                    else if (extendPeak.Pointed)
                    {
                        pen.Color = setting.PointedColor;
                    }
                    else
                    {
                        pen.Color = setting.Peak.Color;
                    }

                    // Position is in chart value units and is converted to screen pixels here.
                    System.Drawing.Point drawingValue = chartControl.ValueToPosition(extendPeak.Position);

                    g.GDIplusCanvas.DrawRectangle(pen, drawingValue.X - dPos,
                        drawingValue.Y - dPos, radius, radius);
                }
                catch (Exception) { }
            }
            return true;
        }
    }
}
