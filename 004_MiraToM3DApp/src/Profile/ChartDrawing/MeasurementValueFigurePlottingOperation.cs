/*
 * Combines label dragging with point plotting on one chart by routing each mouse event to a
 * MeasurementValueFigureOperation or to the ChartPlottingOperation it was given. Labels can be
 * grabbed only while the plotting operation holds no points. While a label is hovered or dragged,
 * plotting is suspended; it resumes once the mouse moves off the label or the drag ends. The
 * plotting operation's Plot, CursorMove and Drag events are re-raised from this object as Plot,
 * CursorMove and PointDrag.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    class MeasurementValueFigurePlottingOperation : IChartMouseOperation
    {
        ChartControlSet chartControl;
        ChartPlottingOperation plottingOperation;

        MeasurementValueFigureOperation figureOperation;


        public MeasurementValueFigurePlottingOperation(ChartControlSet _chartControl, ChartFigureManager _figureManager, ChartPlottingOperation _plottingOperation)
        {
            chartControl = _chartControl;
            figureOperation = new MeasurementValueFigureOperation(_chartControl, _figureManager);

            plottingOperation = _plottingOperation;
            // Re-raised with this object as sender, so subscribers see the combined operation
            // rather than the inner one.
            _plottingOperation.Plot += delegate (object sender, MouseEventArgs e)
            {
                if (Plot != null) Plot(this, e);
            };
            _plottingOperation.CursorMove += delegate (object sender, MouseEventArgs e)
            {
                if (CursorMove != null) CursorMove(this, e);
            };
            _plottingOperation.Drag += delegate (object sender, MouseEventArgs e)
            {
                if (PointDrag != null) PointDrag(this, e);
            };
        }

        #region IChartMouseOperation members

        public event EventHandler<MouseEventArgs> Plot;
        public event EventHandler<MouseEventArgs> CursorMove;
        public event EventHandler CursorLeave;
        #endregion

        #region public members

        public event EventHandler<MouseEventArgs> PointDrag;
        public ProfileResult CurrentProfileResult
        {
            get { return plottingOperation.CurrentProfileResult; }
            set { plottingOperation.CurrentProfileResult = value; }
        }
        public int DraggingIndex
        {
            get { return plottingOperation.DraggingIndex; }
        }
        #endregion

        /// <summary>
        /// True only when PointCount is zero or less; with one or more points, label handling is
        /// bypassed.
        /// </summary>
        bool ResultFigureOperatable
        {
            get { return plottingOperation.PointCount <= 0; }
        }

        #region Init

        public void Initialize()
        {
            figureOperation.Initialize();
            plottingOperation.Initialize();
            // A suspension left over from earlier use is lifted so plotting starts active.
            if (plottingOperation.IsSuspending)
            {
                plottingOperation.ResumeOperation();
            }
        }

        public void Uninitialize()
        {
            figureOperation.Uninitialize();
            plottingOperation.Uninitialize();
        }

        #endregion

        public void MouseDown(object _sender, MouseEventArgs _e)
        {
            if (!chartControl.DisplayChartBounds.Contains(_e.Location)) return;

            // The figure operation sees the press first. If it grabbed a label, plotting is
            // suspended and does not receive the press.
            if (ResultFigureOperatable)
            {
                figureOperation.MouseDown(_sender, _e);
            }
            if (figureOperation.IsOperating)
            {
                plottingOperation.SuspendOperation();
            }
            else
            {
                plottingOperation.MouseDown(_sender, _e);
            }
        }

        public void MouseUp(object _sender, MouseEventArgs _e)
        {
            if (figureOperation.IsOperating)
            {
                figureOperation.MouseUp(_sender, _e);
                // Plotting resumes only if this release actually ended the drag, which only a left
                // release does.
                if (!figureOperation.IsOperating)
                {
                    plottingOperation.ResumeOperation();
                }
            }
            else
            {
                plottingOperation.MouseUp(_sender, _e);
            }
        }

        public void MouseMove(object _sender, MouseEventArgs _e)
        {
            var cursor = Cursors.Default;
            MouseMove(_sender, _e, ref cursor);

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
            // During a label drag, plotting receives no moves at all.
            if (figureOperation.IsOperating)
            {
                figureOperation.MouseMove(_sender, _e, ref _cursor);
                return;
            }

            if (!ResultFigureOperatable)
            {
                plottingOperation.MouseMove(_sender, _e, ref _cursor);
                return;
            }

            // The figure operation signals a hovered label only by changing the cursor, so
            // comparing with the cursor from before the call detects it.
            var oldCursor = _cursor;

            figureOperation.MouseMove(_sender, _e, ref _cursor);
            if (oldCursor != _cursor)
            {
                // Over a label, plotting is suspended so that the press which follows goes to the
                // label.
                plottingOperation.SuspendOperation();
                return;
            }

            // Off any label, plotting is resumed and handles the move itself.
            plottingOperation.ResumeOperation();
            plottingOperation.MouseMove(_sender, _e, ref _cursor);
        }

        public void MouseWheel(object _sender, MouseEventArgs _e)
        {
            if (!figureOperation.IsOperating)
            {
                plottingOperation.MouseWheel(_sender, _e);
            }
        }

        public void MouseEnter(object _sender, EventArgs _e)
        {
            if (!figureOperation.IsOperating)
            {
                plottingOperation.MouseEnter(_sender, _e);
            }
        }

        public void MouseLeave(object _sender, EventArgs _e)
        {
            // Both operations receive the leave whatever the drag state, and CursorLeave is raised
            // afterwards.
            figureOperation.MouseLeave(_sender, _e);
            plottingOperation.MouseLeave(_sender, _e);

            if (CursorLeave != null) CursorLeave(this, _e);
        }
        
    }
}
