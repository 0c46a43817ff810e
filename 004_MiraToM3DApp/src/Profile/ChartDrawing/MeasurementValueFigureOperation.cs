/*
 * Mouse handling that lets the user drag measurement value labels on the profile chart and
 * highlights the label under the cursor. A left press on a visible label's drawn rectangle starts
 * a drag. Each move then places the label by the mouse's travel in value coordinates from the
 * press point, and a left release ends the drag. Without a drag, moving sets IsPointed on the
 * hovered figure, clears it on the others and invalidates the chart only when that state changes.
 * Hits are found through ChartFigureManager and each label's DrawingBounds from its last Draw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    class MeasurementValueFigureOperation : IChartMouseOperation
    {
        ChartControlSet chartControl;

        ChartFigureManager figureManager;

        /// <summary>
        /// Value position of the press that started the drag; every move is measured from here.
        /// </summary>
        PointD ptStart;

        IMeasurementValueFigure operatingFigure;
        /// <summary>
        /// Label location at the press. The new location is this plus the total mouse travel, not a
        /// running sum of small steps.
        /// </summary>
        PointD operationStartingLocation;

        public MeasurementValueFigureOperation(ChartControlSet _chartControl, ChartFigureManager _figureManager)
        {
            chartControl = _chartControl;
            figureManager = _figureManager;
        }

        #region IChartMouseOperation Members

        public bool IsOperating
        {
            get
            {
                return this.operatingFigure != null;
            }
        }

        public void Initialize()
        {
            operatingFigure = null;
        }

        public void Uninitialize()
        {
        }

        public void MouseDown(object _sender, MouseEventArgs _e)
        {
            // Presses outside the plot area are ignored and leave any drag state as it was.
            if (!chartControl.DisplayChartBounds.Contains(_e.Location)) return;
            
            if (_e.Button == MouseButtons.Left)
            {
                this.ptStart = this.chartControl.PositionToValueD(_e.Location);
                this.operatingFigure = GetFigure(_e.Location);

                if (this.operatingFigure != null)
                {
                    this.operationStartingLocation = this.operatingFigure.Label.Location;
                }
            }
            else
            {
                // A press with any other button cancels a drag.
                this.operatingFigure = null;
            }
        }

        public void MouseUp(object _sender, MouseEventArgs _e)
        {
            // Only a left release ends the drag; other releases leave it running.
            if (operatingFigure != null && _e.Button == MouseButtons.Left)
            {
                this.operatingFigure = null;
                return;
            }
        }

        public void MouseMove(object _sender, MouseEventArgs _e)
        {
            var cursor = Cursors.Default;
            MouseMove(_sender, _e, ref cursor);

            // While the chart itself is dragging, the cursor is left to the chart.
            if (!chartControl.Chart.IsDrag)
            {
                if (Cursor.Current != cursor)
                    Cursor.Current = cursor;
                if (chartControl.Chart.Cursor != cursor)
                    chartControl.Chart.Cursor = cursor;
            }
        }

        public void MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            Point ptCurrent = new Point(_e.X, _e.Y);
            Rectangle rect = this.chartControl.DisplayChartBounds;
            
            // Moves outside the plot area during a drag are ignored, so the label stays where it
            // was last placed.
            if (operatingFigure != null)
            {
                if (rect.Contains(ptCurrent))
                {
                    PointD v = chartControl.PositionToValueD(ptCurrent);

                    double dx = v.X - this.ptStart.X;
                    double dy = v.Y - this.ptStart.Y;

                    // Example: pressing at (5, 2) on a label at (7, 3), then moving to (6, 1),
                    // places the label at (8, 2).
                    PointD p = new PointD(this.operationStartingLocation.X + dx, this.operationStartingLocation.Y + dy);

                    this.operatingFigure.Label.Location = p;

                    this.chartControl.Chart.Invalidate();
                    
                    Cursor.Current = Cursors.Hand;
                    _cursor = Cursors.Hand;
                }
            }
            else
            {
                // Hover highlighting runs only while the right button is up.
                if ((_e.Button & MouseButtons.Right) == 0 &&
                    rect.Contains(ptCurrent))
                {
                    var figure = GetFigure(ptCurrent);
                    if (figure != null)
                    {
                        // Flags are reset and the chart repainted only when the hovered figure
                        // changes.
                        if (!figure.IsPointed)
                        {
                            foreach (var v in figureManager.MeasurementValueFigures)
                            {
                                v.IsPointed = (figure == v);
                            }
                            this.chartControl.Chart.Invalidate();
                        }
                        
                        Cursor.Current = Cursors.Hand;
                        _cursor = Cursors.Hand;
                        // Returning here keeps the hovered figure's flag set.
                        return;
                    }
                }

                // Off any label, every flag is cleared, and the chart is repainted only if one was
                // set.
                bool needToInvalidate = false;
                foreach (var v in figureManager.MeasurementValueFigures)
                {
                    if (v.IsPointed)
                    {
                        needToInvalidate = true;
                    }
                    v.IsPointed = false;
                }
                if (needToInvalidate)
                    this.chartControl.Chart.Invalidate();
            }

        }

        public void MouseWheel(object _sender, MouseEventArgs _e)
        {
        }

        public void MouseEnter(object _sender, EventArgs _e)
        {
        }

        public void MouseLeave(object _sender, EventArgs _e)
        {
            // During a drag only the cursor is reset and the drag is kept; otherwise highlights
            // are cleared without a repaint.
            if (operatingFigure != null)
            {
                if (!this.chartControl.Chart.IsDrag && this.chartControl.Chart.Cursor != Cursors.Default)
                {
                    this.chartControl.Chart.Cursor = Cursors.Default;
                }
            }
            else
            {

                foreach (var v in figureManager.MeasurementValueFigures)
                {
                    v.IsPointed = false;
                }
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Returns the first figure in manager order that is visible and whose visible label was
        /// drawn over pos. Labels drawn off screen have empty bounds and are never returned.
        /// </summary>
        IMeasurementValueFigure GetFigure(Point pos)
        {
            foreach (var figure in figureManager.MeasurementValueFigures)
            {
                if (!figure.Visible) continue;

                var label = figure.Label;
                if (!label.Visible) continue;

                if (label.DrawingBounds.Contains(pos))
                {
                    return figure;
                }
            }
            return null;
        }
        #endregion

    }
}
