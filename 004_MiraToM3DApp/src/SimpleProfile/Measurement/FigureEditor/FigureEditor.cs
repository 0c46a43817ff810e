/*
 * Turns mouse input on the profile chart into changes on one figure, and picks the editor class
 * that fits a given figure type. The generic base keeps IsEditing and, at the start and end of a
 * drag, adds and later removes guide and additional figures in the drawing collection while
 * raising Begin and End. The line and segment editors start a drag on the left button, move the
 * figure's X or Y while the pointer stays inside the chart, and end the drag through the base
 * MouseUp. The dispatcher keeps one prototype of each editor, matches a figure against their
 * FigureType in list order, and creates a fresh editor of the matching class with the given owner
 * and drawing collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Properties;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor
{
    /// <summary>
    /// Base for editors of one figure type T; each Mouse* method returns true when it handled the
    /// event.
    /// </summary>
    internal abstract class SimpleProfileFigureEditor<T> : ISimpleProfileFigureEditor where T : ISimpleProfileFigure
    {
        public event EventHandler Begin;
        public event EventHandler End;

        protected SimpleProfileFigureEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
        {
            Owner = owner;
            DrawingFigures = drawingFigures;
        }

        public object Owner { get; set; }
        private SimpleProfileDrawingFigureCollection DrawingFigures { get; set; }

        /// <summary>
        /// The interface setter casts to T, so assigning a figure of another type throws
        /// InvalidCastException.
        /// </summary>
        ISimpleProfileFigure ISimpleProfileFigureEditor.Figure
        {
            get { return Figure; }
            set { Figure = (T)value; }
        }
        public T Figure { get; set; }

        public Type FigureType
        {
            get { return typeof(T); }
        }

        public bool IsEditing { get; protected set; }

        /// <summary>
        /// These are kept so that EndEditing removes exactly the figures BeginEditing added.
        /// </summary>
        private ISimpleProfileFigure[] GuidFigures { get; set; }
        private ISimpleProfileFigure[] AdditionalFigures { get; set; }

        public abstract bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e);
        public abstract bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e);
        /// <summary>
        /// Clears IsEditing before EndEditing and redraws inside one chart update, returning true
        /// only when a drag was in progress.
        /// </summary>
        public virtual bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (IsEditing)
            {
                IsEditing = false;
                using (e.BeginUpdateChart())
                {
                    EndEditing();
                    e.BeginRedrawChart();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the figures, adds them to the drawing collection only when one was supplied, then
        /// raises Begin.
        /// </summary>
        protected void BeginEditing(ISimpleProfileFigure[] guideFigures = null,
                                    ISimpleProfileFigure[] additionalFigures = null)
        {
            GuidFigures = guideFigures;
            AdditionalFigures = additionalFigures;
            if (DrawingFigures != null)
            {
                if (GuidFigures != null)
                {
                    DrawingFigures.AddGuideFigure(GuidFigures);
                }
                if (AdditionalFigures != null)
                {
                    DrawingFigures.AddAdditionalFigure(AdditionalFigures);
                }
            }
            if (Begin != null)
                Begin(this, EventArgs.Empty);
        }
        /// <summary>
        /// Removes the figures stored by BeginEditing, then raises End; the stored arrays are not
        /// cleared here.
        /// </summary>
        protected void EndEditing()
        {
            if (DrawingFigures != null)
            {
                if (GuidFigures != null)
                {
                    DrawingFigures.RemoveFigure(GuidFigures);
                }
                if (AdditionalFigures != null)
                {
                    DrawingFigures.RemoveFigure(AdditionalFigures);
                }
            }
            if (End != null)
                End(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Drags a vertical segment sideways by setting its X from the pointer.
    /// </summary>
    internal class SimpleProfileVerticalSegmentEditor : SimpleProfileFigureEditor<SimpleProfileVerticalSegment>
    {
        private const int Near = 1;
        public SimpleProfileVerticalSegmentEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
            : base(owner, drawingFigures)
        { }

        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (Figure == null)
            {
                return false;
            }

            // Only the left button starts a drag; other buttons leave the event unhandled.
            if (e.MouseEventArgs.Button == MouseButtons.Left)
            {
                IsEditing = true;
                Cursor.Current = Cursors.VSplit;
                BeginEditing(null, null);
                return true;
            }
            return false;
        }

        public override bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (IsEditing)
            {
                // The figure moves only while the pointer is inside the chart area; outside it,
                // the figure keeps its last value but the event still counts as handled.
                if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location))
                {
                    var xValue = e.XValue;
                    // The chart reports X in the axis unit, and the segment's X is set in Pixel
                    // unit.
                    xValue = Calibration.Convert(xValue, e.XUnit, CalibrationUnit.Pixel);
                    var oldX = Figure.X;
                    using (e.BeginUpdateChart())
                    {
                        Figure.X = xValue;
                        // A redraw is requested only when the stored X actually differs from the
                        // value before the move.
                        if (Figure.X != oldX)
                        {
                            e.BeginRedrawChart();
                        }
                    }
                }
                Cursor.Current = Cursors.VSplit;
                return true;
            }
            else
            {
                // Even when no drag is active, the move is reported as handled and the split
                // cursor is shown.
                Cursor.Current = Cursors.VSplit;
                return true;
            }
        }
        public override bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e)
        {
            return base.MouseUp(sender, e);
        }
    }
    /// <summary>
    /// Drags a horizontal line up and down by setting its Y from the pointer.
    /// </summary>
    internal class SimpleProfileHorizontalLineEditor : SimpleProfileFigureEditor<ISimpleProfileHorizontalLine>
    {
        public SimpleProfileHorizontalLineEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
            : base(owner, drawingFigures)
        { }

        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (Figure == null)
            {
                return false;
            }

            if (e.MouseEventArgs.Button == MouseButtons.Left)
            {
                IsEditing = true;
                Cursor.Current = Cursors.HSplit;
                BeginEditing(null, null);
                return true;
            }
            return false;
        }
        public override bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (IsEditing)
            {
                if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location))
                {
                    var yValue = e.YValue;
                    // The Y value is converted from the axis unit to Pixel unit before it is
                    // stored.
                    yValue = Calibration.Convert(yValue, e.YUnit, CalibrationUnit.Pixel);
                    var oldY = Figure.Y;
                    using (e.BeginUpdateChart())
                    {
                        Figure.Y = yValue;
                        if (Figure.Y != oldY)
                        {
                            e.BeginRedrawChart();
                        }
                    }
                }
                Cursor.Current = Cursors.HSplit;
                return true;
            }
            else
            {
                Cursor.Current = Cursors.HSplit;
                return true;
            }
        }
        public override bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e)
        {
            return base.MouseUp(sender, e);
        }
    }
    /// <summary>
    /// Drags a vertical line sideways by setting its X from the pointer.
    /// </summary>
    internal class SimpleProfileVerticalLineEditor : SimpleProfileFigureEditor<ISimpleProfileVerticalLine>
    {
        public SimpleProfileVerticalLineEditor(object owner = null, SimpleProfileDrawingFigureCollection drawingFigures = null)
            : base(owner, drawingFigures) { }

        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (Figure == null)
            {
                return false;
            }

            if (e.MouseEventArgs.Button == MouseButtons.Left)
            {
                IsEditing = true;
                Cursor.Current = Cursors.VSplit;
                BeginEditing(null, null);
                return true;
            }
            return false;
        }
        public override bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (IsEditing)
            {
                if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location))
                {
                    var xValue = e.XValue;
                    // The chart reports X in the axis unit, while the line stores X in the default
                    // unit of the section data, as the builder that placed it does.
                    xValue = Calibration.Convert(xValue, e.XUnit, Define.DefaultXUnit);
                    var oldX = Figure.X;
                    using (e.BeginUpdateChart())
                    {
                        Figure.X = xValue;
                        if (oldX != Figure.X)
                        {
                            e.BeginRedrawChart();
                        }
                    }
                }
                Cursor.Current = Cursors.VSplit;
                return true;
            }
            else
            {
                Cursor.Current = Cursors.VSplit;
                return true;
            }
        }
        public override bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e)
        {
            return base.MouseUp(sender, e);
        }
    }

    /// <summary>
    /// Picks and creates the editor for a figure based on the figure's runtime type.
    /// </summary>
    internal class SimpleProfileFigureEditorDispatcher
    {
        private List<ISimpleProfileFigureEditor> editors;

        public SimpleProfileFigureEditorDispatcher()
        {
            // List order matters, because Dispatch takes the first prototype whose FigureType
            // matches.
            editors = new List<ISimpleProfileFigureEditor>();

            editors.Add(new SimpleProfileResultLabelEditor());
            editors.Add(new SimpleProfileFreeHeightHorizontalLineEditor());
            editors.Add(new SimpleProfileHorizontalLineEditor());
            editors.Add(new SimpleProfileVerticalLineEditor());
            editors.Add(new SimpleProfileVerticalSegmentEditor());
            editors.Add(new SimpleProfileHorizontalSegmentEditor());
            editors.Add(new SimpleProfileSnappingPointEditor());
            editors.Add(new SimpleProfileAngleArcEditor());
            editors.Add(new SimpleProfileCurveEditor());
            editors.Add(new SimpleProfileRadiusSegmentEditor());
        }

        public ISimpleProfileFigureEditor Dispatch(object owner, SimpleProfileDrawingFigureCollection drawingFigures, ISimpleProfileFigure figure)
        {
            // figure must not be null, since its runtime type is read at once.
            var t = figure.GetType();
            ISimpleProfileFigureEditor editor = null;
            foreach (var item in editors)
            {
                var ft = item.FigureType;
                // An interface FigureType matches any figure class that implements it, and a class
                // FigureType matches the same class or any subclass.
                if (ft.IsInterface)
                {
                    if (t.GetInterfaces().Contains(ft))
                    {
                        editor = item;
                        break;
                    }
                }
                else
                {
                    if (t == ft)
                    {
                        editor = item;
                        break;
                    }
                    else if (t.IsSubclassOf(ft))
                    {
                        editor = item;
                        break;
                    }
                }
            }
            if (editor == null)
            {
                return null;
            }
            // The prototype is used only for its type; a new editor is built through its (owner,
            // drawingFigures) constructor, and null is returned when no prototype matched.
            return Activator.CreateInstance(editor.GetType(), owner, drawingFigures) as ISimpleProfileFigureEditor;
        }
    }
}
