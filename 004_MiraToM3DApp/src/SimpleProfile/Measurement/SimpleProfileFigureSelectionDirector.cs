/*
 * Selects a profile figure by a click: a press near a figure records it, a release raises
 * FigureSelected with it, and a move of more than two pixels in between drops the pending
 * selection. Nearness is tested by the dispatcher's selectors against each figure's drawer on the
 * chart. While no press is pending, moves give hover feedback, switching chart zoom off and
 * showing a hand cursor over a figure. IsNextActionWaiting tells the caller that a press is
 * pending, so later moves and the release come here first.
 */
using Steema.TeeChart;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    class SimpleProfileFigureSelectionDirector
    {
        private ISimpleProfileFigure targetFigure = null;
        private Point? mouseDownPos = null;
        private SimpleProfileFigureSelectorDispatcher dispatcher = new SimpleProfileFigureSelectorDispatcher();
        private ReadOnlyDictionary<ISimpleProfileFigure, ISimpleProfileFigureDrawer> drawers;
        private IEnumerable<ISimpleProfileFigure> figures;

        public SimpleProfileFigureSelectionDirector(ChartControlSet chart, ReadOnlyDictionary<ISimpleProfileFigure, ISimpleProfileFigureDrawer> drawers)
        {
            Chart = chart;
            this.drawers = drawers;
        }

        public event EventHandler<MD3EventArgs<ISimpleProfileFigure>> FigureSelected;

        public bool IsNextActionWaiting => mouseDownPos != null;

        public IEnumerable<ISimpleProfileFigure> Figures
        {
            get { return figures; }
            set
            {
                // A null assignment becomes an empty array.
                if (value == null)
                    figures = new ISimpleProfileFigure[0];
                else
                    figures = value;
            }
        }

        private ChartControlSet Chart { get; }

        public ISimpleProfileFigure GetNearFigure(IEnumerable<ISimpleProfileFigure> targets, Point point)
        {
            // Selectors form the outer loop, so the first selector that matches any figure decides
            // the result, even if a later selector would match an earlier figure; figures without
            // a drawer are skipped.
            foreach (ISimpleProfileFigureSelector selector in dispatcher.Selectors)
            {
                selector.Chart = Chart;
                foreach (ISimpleProfileFigure t in targets)
                {
                    if (drawers.TryGetValue(t, out ISimpleProfileFigureDrawer d) && selector.IsNear(d, point))
                        return t;
                }
            }
            return null;
        }

        public bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e)
        {
            targetFigure = GetNearFigure(Figures, e.MouseEventArgs.Location);
            if (targetFigure != null)
            {
                // Recording the press position makes IsNextActionWaiting true.
                mouseDownPos = e.MouseEventArgs.Location;
                return true;
            }
            return false;
        }

        public bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (mouseDownPos != null)
            {
                FigureSelected?.Invoke(this, new MD3EventArgs<ISimpleProfileFigure>(targetFigure));
                targetFigure = null;
                mouseDownPos = null;

                //カーソルの位置にあるか
                var figure = GetNearFigure(Figures, e.MouseEventArgs.Location);
                // After a selection, the cursor and zoom are set from what now lies under the
                // pointer.
                if (figure != null)
                {
                    Chart.Chart.Zoom.Direction = ZoomDirections.None;
                    Cursor.Current = Cursors.Hand;
                }
                else
                {
                    Chart.Chart.Zoom.Direction = ZoomDirections.Both;
                    Cursor.Current = Cursors.Default;
                }
                return true;
            }
            return false;
        }

        public bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (mouseDownPos != null)
            {
                var move = mouseDownPos.Value - (Size)e.MouseEventArgs.Location;
                var moveDistance2 = move.X * move.X + move.Y * move.Y;
                // A squared distance over 4 means a move of more than two pixels: a move of (2,0)
                // gives 4 and keeps the selection, while (2,1) gives 5 and drops it, so the later
                // release selects nothing.
                if (moveDistance2 > 4)
                {
                    mouseDownPos = null;
                    targetFigure = null;
                }
                // The move is claimed even when the selection was dropped, so the caller handles
                // nothing else for it.
                return true;
            }
            //カーソルの位置にあるか
            var figure = GetNearFigure(Figures, e.MouseEventArgs.Location);
            if (figure != null)
            {
                Chart.Chart.Zoom.Direction = ZoomDirections.None;
                Cursor.Current = Cursors.Hand;
                return true;
            }
            Chart.Chart.Zoom.Direction = ZoomDirections.Both;
            return false;
        }
    }
}
