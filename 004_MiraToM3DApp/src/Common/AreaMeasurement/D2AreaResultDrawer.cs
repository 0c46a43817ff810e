/*
 * Draws a set of stored area results and one selected result on a 2D view. One drawer per ROI
 * shape (rectangle, ellipse, free) is reused and pointed at each result's ROI in turn.
 * Non-selected results use the ResultDrawing style and are skipped when result drawing is off or
 * the array is null or empty. The selected result is drawn last with the SelectedDrawing style. A
 * non-empty ClippingArea narrows the clip for that result only, and the graphics clip is restored
 * before Draw returns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{
    class D2AreaResultDrawer : ID2Model, IAreaResultDrawer
    {
        /// <summary>
        /// One shared drawer per shape. GetDrawer finds it by exact ROI type, so each drawer's
        /// style and Roi are overwritten per result.
        /// </summary>
        IRoiDrawing[] drawers;

        bool enabled;

        IAreaResult[] results;
        IAreaResult selected;

        AreaDrawingSetting resultDrawing;
        AreaDrawingSetting selectedDrawing;

        /// <summary>
        /// Unclip is applied to the result drawers on every Draw. The selected result is unclipped
        /// if either this or SelectedResultUnclip is true.
        /// </summary>
        public bool Unclip { get; set; } = true;
        public bool SelectedResultUnclip { get; set; } = true;

        public D2AreaResultDrawer()
        {
            drawers = new IRoiDrawing[]
            {
                new D2Rectangle(),
                new D2Ellipse(),
                new D2FreeRoi()
            };

            results = null;
            selected = null;
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        bool resultsDrawingEnable = true;

        public bool ResultsDrawingEnable
        {
            // False when switched off or when there are no results. The getter is private, so only
            // Draw reads it.
            private get
            {
                if (!resultsDrawingEnable)
                    return false;

                return results != null && results.Length > 0;
            }
            set
            {
                resultsDrawingEnable = value;
            }
        }

        public AreaDrawingSetting SelectedDrawing
        {
            set
            {
                selectedDrawing = value;
            }
        }

        public AreaDrawingSetting ResultDrawing
        {
            set
            {
                resultDrawing = value;
            }
        }

        public IAreaResult Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }

        public IAreaResult[] Results
        {
            get
            {
                return results;
            }
            set
            {
                results = value;
            }
        }

        public void Draw(Graphics g, Rectangle clipRect)
        {
            // Saves the clip so each result's narrowing can be undone.
            RectangleF oldClip = g.ClipBounds;

            try
            {
                if (ResultsDrawingEnable)
                {
                    // ResultDrawing must be set before results are drawn, since its LineWidth is
                    // read directly.
                    float lineWidth = M3DApplicationScale.GetLineDrawingWidthF(resultDrawing.LineWidth);
                    foreach (var drawer in drawers)
                    {
                        drawer.BackColor = resultDrawing.BackColorArgb;
                        drawer.Color = resultDrawing.LineColor;
                        drawer.Width = lineWidth;
                        drawer.DashStyle = resultDrawing.LineStyle;
                        ((ID2ModelEx)drawer).Unclip = Unclip;
                    }

                    foreach (var result in results)
                    {
                        // The selected result is skipped here and drawn below in its own style,
                        // even when it is also in the results array.
                        if (result != selected)
                        {
                            if (!result.ClippingArea.IsEmpty)
                            {
                                // The clip is intersected with the current clip and reset to the
                                // saved bounds right after, so one result's area does not limit
                                // the next.
                                g.IntersectClip(result.ClippingArea);
                            }

                            IRoiDrawing drawer = GetDrawer(result.Roi);
                            drawer.Roi = result.Roi;
                            drawer.Draw(g, clipRect);

                            if (!result.ClippingArea.IsEmpty)
                            {
                                g.SetClip(oldClip);
                            }
                        }
                    }
                }

                if (selected != null)
                {
                    // SelectedDrawing must be set whenever a selection exists.
                    float lineWidth = M3DApplicationScale.GetLineDrawingWidthF(selectedDrawing.LineWidth);
                    IRoiDrawing drawer = GetDrawer(selected.Roi);
                    drawer.BackColor = selectedDrawing.BackColorArgb;
                    drawer.Color = selectedDrawing.LineColor;
                    drawer.Width = lineWidth;
                    drawer.DashStyle = selectedDrawing.LineStyle;

                    if (!selected.ClippingArea.IsEmpty)
                    {
                        g.IntersectClip(selected.ClippingArea);
                    }
                    ((ID2ModelEx)drawer).Unclip = Unclip || SelectedResultUnclip;

                    drawer.Roi = selected.Roi;
                    drawer.Draw(g, clipRect);
                }
            }
            finally
            {
                // Also undoes the selected result's clip, which is not reset inside the block.
                g.SetClip(oldClip);
            }
        }

        IRoiDrawing GetDrawer(IRoi roi)
        {
            foreach (var drawer in drawers)
            {
                // Equals on the runtime type requires an exact match, so an ROI subclass finds no
                // drawer and the plain Exception is thrown.
                if (drawer.RoiType.Equals(roi.GetType()))
                {
                    return drawer;
                }
            }

            throw new Exception();
        }
    }
}
