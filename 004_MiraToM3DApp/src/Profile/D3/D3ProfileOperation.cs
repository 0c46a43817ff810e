/*
 * Routes mouse input on a 3D viewer among three handlers: a draggable profile slicer line, the
 * measurement result text, and a view operation made by the factory. Each mouse handler returns
 * early until the control is Ready. It then gives the event to the result text if a text drag is
 * running, otherwise to the line. The view operation gets the event only when the line reports no
 * MovingTarget. Initialize and Uninitialize must be called as a pair: they switch the line on and
 * off and attach or detach the handlers that redraw the profile mark. The line's MovedSlicer and
 * DroppedSlicer events are raised again with this object as the sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DApp.Special;

namespace MiraTo.M3DApp.Profile.D3
{
    class D3ProfileOperation : ID3ViewerControlOperation, IDisposable
    {

        private ID3ViewerControl control;
        private D3ViewerControlRenderer renderer;
        private D3ProfileLine d3Line;
        /// <summary>
        /// This object creates and owns this operation. Dispose casts it to IDisposable, so that
        /// cast throws InvalidCastException if the factory's type does not implement the interface.
        /// </summary>
        private ID3ViewerControlOperation controlOperation;
        /// <summary>
        /// Passed in by the caller and never disposed here; it is only initialized and
        /// uninitialized along with this operation.
        /// </summary>
        private MeasurementResultTextOperation resultTextOperation;

        /// <summary>
        /// When false, mouse events skip the line, but the line's MovingTarget still decides
        /// whether the view operation receives them.
        /// </summary>
        public bool SlicerOperationEnable { get; set; } = true;

        public D3ProfileOperation(D3ViewerControl _control, D3ViewerControlRenderer _renderer,
            ResultCollection _results, MeasurementResultTextOperation _resultTextOperation,
            IProfileLineCursorCollection _profileLineCursors)
        {

            this.control = _control;
            this.renderer = _renderer;

            var pos = new ProfileLine();
            // The location is taken from the viewer data at construction time; SetInitLocation
            // recomputes it later from the same rule.
            pos.Location = GetInitLocation(this.control.D3ViewerData);

            d3Line = new D3ProfileLine(pos, control, renderer, _profileLineCursors);
            // The line stays inactive until Initialize is called.
            d3Line.Active = false;
            d3Line.MovedSlicer += this.d3Line_MovedSlicer;
            d3Line.DroppedSlicer += this.d3Line_DroppedSlicer;

            // The constructor parameter is a D3ViewerControl, so this cast from the
            // interface-typed field cannot fail.
            controlOperation = M3DFactory.Instance.CreateD3ViewOperation((D3ViewerControl)control);
            resultTextOperation = _resultTextOperation;
        }

        public void Dispose()
        {
            // Outside subscribers are dropped before the line's events are unhooked and the line
            // is released.
            MovedSlicer = null;
            DroppedSlicer = null;
            d3Line.MovedSlicer -= this.d3Line_MovedSlicer;
            d3Line.DroppedSlicer -= this.d3Line_DroppedSlicer;

            d3Line.Dispose();
            d3Line = null;
            control = null;
            renderer = null;

            ((IDisposable)controlOperation).Dispose();
            controlOperation = null;

        }

        public event EventHandler MovedSlicer;
        public event EventHandler DroppedSlicer;

        public ProfileLineRoi SlicerLocation
        {
            get { return d3Line.Location; }
        }

        public int SlicerAlpha
        {
            set { d3Line.Alpha = value; }
        }

        public Color SlicerColor
        {
            set { d3Line.Color = value; }
        }

        public bool EnabledSlicer
        {
            get { return d3Line.Active; }
            set { d3Line.Active = value; }
        }

        public bool EnabledSlicerMove
        {
            get { return d3Line.EnabledMouseMove; }
            set { d3Line.EnabledMouseMove = value; }
        }

        public ProfileEditMode Mode
        {
            get { return d3Line.Mode; }
            set { d3Line.Mode = value; }
        }

        public bool ProfileMark
        {
            set { d3Line.ProfileMark = value; }
        }

        public Size ProfileMarkSize
        {
            get { return d3Line.EdgeSize; }
            set { d3Line.EdgeSize = value; }
        }

        public void SetInitLocation()
        {
            d3Line.Location = GetInitLocation(control.D3ViewerData);
        }

        public void FixSlicerLocation()
        {
            d3Line.FixSlicerLocation();
        }

        public void RestoreSlicerLocation()
        {
            d3Line.RestoreSlicerLocation();
        }

        public void ProfileRender()
        {
            // The mark is drawn only when enabled, whereas the resize and model-view handlers
            // redraw without checking this flag.
            if (d3Line.ProfileMark)
            {
                d3Line.DrawProfileMark();
            }
        }

        public void SetSlicerLocation(ProfileLineRoi profileLine)
        {
            d3Line.Location = profileLine;
        }

        public void Initialize()
        {
            if (d3Line != null)
            {
                d3Line.Active = true;
            }

            controlOperation.Initialize();
            resultTextOperation.Initialize(this.renderer);

            ((Control)control).Resize += this.d3Control_Resize;
            control.ModelView.Change += ModelView_Change;
        }

        public void Uninitialize()
        {
            if (d3Line != null)
            {
                d3Line.Active = false;
            }

            controlOperation.Uninitialize();
            resultTextOperation.Uninitialize();

            ((Control)control).Resize -= this.d3Control_Resize;
            control.ModelView.Change -= ModelView_Change;
        }
        public void MouseDown(object sender, MouseEventArgs e)
        {
            if(!control.Ready)
            {
                return;

            }

            // The line gets the press first. If it grabs something (MovingTarget is not None),
            // neither the result text nor the view operation sees the event.
            if (SlicerOperationEnable != false)
            {
                d3Line.MouseDown(sender, e);
            }

            if(d3Line.MovingTarget == MovingTarget.None)
            {
                // A true return means the result text took the press, so the view operation does
                // not receive it.
                if (resultTextOperation.MouseDown(sender, e))
                {
                    return;
                }
                controlOperation.MouseDown(sender, e);
            }

        }

        public void MouseUp(object sender, MouseEventArgs e)
        {

            if (!control.Ready)
            {
                return;
            }

            // While a text drag is in progress, the release goes only to the result text and the
            // line never sees it.
            if (resultTextOperation.IsOperating)
            {
                resultTextOperation.MouseUp(sender, e);
                return;
            }

            if (SlicerOperationEnable != false)
            {
                d3Line.MouseUp(sender, e);
            }

            if (d3Line.MovingTarget == MovingTarget.None)
            {
                controlOperation.MouseUp(sender, e);

                // The mark is redrawn after the view operation has handled the release, for
                // example after the view moved.
                if (d3Line.ProfileMark)
                {
                    d3Line.DrawProfileMark();
                }
            }
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (!control.Ready)
            {
                return;
            }

            if (resultTextOperation.IsOperating)
            {
                // A fresh object is the token that pairs SuspendRender with ResumeRender. The
                // finally block resumes rendering even if the text move throws, so rendering is
                // never left suspended.
                var entry = new object();

                try
                {
                    renderer.SuspendRender(entry);

                    resultTextOperation.MouseMove(sender, e);
                }
                finally
                {
                    renderer.ResumeRender(entry);
                }
                return;
            }

            if (SlicerOperationEnable != false)
            {
                d3Line.MouseMove(sender, e);
            }

            if (d3Line.MovingTarget == MovingTarget.None)
            {
                controlOperation.MouseMove(sender, e);
            }
    }

        public void MouseWheel(object sender, MouseEventArgs e)
        {
            if (!control.Ready)
            {
                return;
            }

            // The wheel goes neither to the line nor to the result text, and it is ignored while
            // the line is being dragged.
            if (d3Line.MovingTarget == MovingTarget.None)
            {
                controlOperation.MouseWheel(sender, e);
            }
        }

        private void ModelView_Change(object sender, EventArgs e)
        {
            if(d3Line != null)
            {
                d3Line.DrawProfileMark();
            }
        }

        private void d3Line_MovedSlicer(object sender, EventArgs e)
        {
            // Re-raised with this object as the sender so subscribers never see the inner line.
            if (MovedSlicer != null)
            {
                MovedSlicer(this, EventArgs.Empty);
            }
        }

        private void d3Line_DroppedSlicer(object sender, EventArgs e)
        {
            if (DroppedSlicer != null)
            {
                DroppedSlicer(this, EventArgs.Empty);
            }
        }

        private static ProfileLineRoi GetInitLocation(D3ViewerData d3ViewerData)
        {

            // When set, the orientation picked from the longer side is flipped, so the line
            // crosses the short side instead.
            bool isByShortSide = M3DProperties.AppProperties.M3DConfig.
                ProfileConfig.ProfileLineInitLocationByShortSide;

            var cData =
                d3ViewerData.ApplicationData.ClippingData;

            // If clipping is on in X or Y, the line is placed in view-bounds coordinates;
            // otherwise it is placed in image pixel coordinates.
            if (cData.ClipX ||
                 cData.ClipY)
            {
                Rectangle viewBounds = d3ViewerData.ApplicationData.ViewBounds;

                // True here yields a line from left to right at mid-height. Example: bounds at
                // (10,20), size 100x50, not by short side, gives vertical true and a line from
                // (10,45) to (110,45). Right is X+Width, so the end point is 110.
                bool vertical = viewBounds.Width > viewBounds.Height;
                if (isByShortSide)
                {
                    vertical = !vertical;
                }

                if (vertical)
                {
                    return new ProfileLineRoi(new Point(viewBounds.Left, viewBounds.Top + viewBounds.Height / 2),
                        new Point(viewBounds.Right, viewBounds.Top + viewBounds.Height / 2), false);
                }
                else
                {
                    return new ProfileLineRoi(
                        new Point(viewBounds.Left + viewBounds.Width / 2, viewBounds.Top),
                        new Point(viewBounds.Left + viewBounds.Width / 2, viewBounds.Bottom), false);
                }
            }
            else
            {
                Size imageSize = d3ViewerData.ModelData.ImageSize;

                // Example: a 640x480 image gives vertical true and a line from (0,240) to
                // (639,240). With by-short-side set, it gives (320,0) to (320,479). A square image
                // gives false, so it gets the mid-column line unless by-short-side flips it.
                bool vertical = imageSize.Width > imageSize.Height;
                if (isByShortSide)
                {
                    vertical = !vertical;
                }

                if (vertical)
                {
                    return new ProfileLineRoi(new Point(0, (imageSize.Height) / 2),
                        new Point((imageSize.Width - 1), (imageSize.Height) / 2), false);
                }
                else
                {
                    return new ProfileLineRoi(
                        new Point(imageSize.Width / 2, 0),
                        new Point(imageSize.Width / 2, (imageSize.Height - 1)), false);
                }
            }
        }

        private void d3Control_Resize(object sender, EventArgs e)
        {
            // The null check guards against a resize that arrives after Dispose has cleared the
            // line.
            if (d3Line != null)
            {
                d3Line.DrawProfileMark();
            }
        }



    }
}
