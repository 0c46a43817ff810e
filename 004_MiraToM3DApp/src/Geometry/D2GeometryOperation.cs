/*
 * Dispatches mouse input on the 2D plan view between a measurement-result text operation and a
 * magnify operation, and reports left-button clicks as selections. The text operation gets first
 * claim on down, move and up, and a true return stops the event there; on mouse up, an active
 * magnify drag is served before anything else. An unclaimed left click inside the clipping area,
 * or anywhere when clipping is off, is stored as SelectPoint and DoSelection is raised. Initialize
 * and Uninitialize attach the text operation to the renderer and detach it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Geometry
{
    /// <summary>
    /// A class that controls the processing of two-dimensional plan view. 
    /// </summary>
    internal class D2GeometryOperation : IGeometryOperation, ID2ViewerControlOperation
    {
        //===========================================================================
        #region Constants
        #endregion

        //===========================================================================
        #region Variables
        //===========================================================================
        private D2ViewerCtrl d2Control;
        /// <summary>
        /// Held only to hand to the text operation in Initialize.
        /// </summary>
        private ID2ViewerControlRenderer renderer;
        /// <summary>
        /// Image coordinates of the last accepted selection click.
        /// </summary>
        private Point ptSelect;
        private D2MagnifyOperation magnifyOperation;

        private MeasurementResultTextOperation resultTextOperation;
        #endregion

        //===========================================================================
        #region Constructor/Destructor
        /// <summary>
        /// D2GeometryOperation constructor.
        /// </summary>
        /// <param name="d2Control">Two-dimensional plan view.</param>
        /// <param name="renderer"></param>
        /// <param name="results">Measurement result list.</param>
        /// <param name="resultTextOperation"></param>
        public D2GeometryOperation(D2ViewerCtrl d2Control, ID2ViewerControlRenderer renderer, ResultCollection results, MeasurementResultTextOperation resultTextOperation)
        {
            this.d2Control = d2Control;
            this.renderer = renderer;
            // Created here and disposed in Dispose.
            magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(this.d2Control);

            this.resultTextOperation = resultTextOperation;
        }

        public void Dispose()
        {
            d2Control = null;

            magnifyOperation.Dispose();
            magnifyOperation = null;

            this.resultTextOperation = null;
            // Setting the event to null removes all of its subscribers.
            DoSelection = null;
        }
        #endregion

        //===========================================================================
        #region Events
        /// <summary>
        /// The event from the opening of the process to the program. 
        /// </summary>
        public event EventHandler DoSelection;
        #endregion

        //===========================================================================
        #region Properties
        /// <summary>
        /// Gets this point of the mouse clicked. 
        /// </summary>
        public Point SelectPoint
        {
            get { return ptSelect; }
        }
        #endregion
        #region Functions
        public void Initialize()
        {
            this.resultTextOperation.Initialize(this.renderer);
        }
        public void Uninitialize()
        {
            this.resultTextOperation.Uninitialize();
        }

        /// <summary>
        /// Handles D3Viewer's MouseDownOnModel event
        /// </summary>
        /// <param name="sender">event origin</param>
        /// <param name="e">event argument</param>
        /// <remarks>Do not call magnifyOperation.MouseDownOnModel in the measurement result text operation</remarks>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // A true return means the text operation handled the press, so magnify never starts a
            // drag from it.
            if (this.resultTextOperation.MouseDown(sender, e))
            {
                return;
            }

            this.magnifyOperation.MouseDownOnModel(sender, e);
        }
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            // A drag in progress is finished by magnify first, so releasing it never counts as a
            // text click or a selection.
            if (this.magnifyOperation.IsDragging)
            {
                this.magnifyOperation.MouseUpOnModel(sender, e);
                return;
            }
            if (this.resultTextOperation.MouseUp(sender, e))
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // Without subscribers the click is ignored and SelectPoint keeps its earlier
                // value.
                if (DoSelection != null)
                {
                    // ImageX and ImageY are used, so SelectPoint is in image coordinates, not
                    // control coordinates.
                    Point pos = new Point(e.ImageX, e.ImageY);

                    // While clipping is on, clicks outside the clipping area are dropped.
                    if (!this.d2Control.Clipping || D3ViewerUtility.IsPointInClippingArea(this.d2Control.InnerControl.D3ViewerData, pos))
                    {
                        // Stored before the event is raised, so handlers can read SelectPoint.
                        ptSelect = pos;
                        DoSelection(this, EventArgs.Empty);
                    }
                }
            }
        }
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            if (this.resultTextOperation.MouseMove(sender, e))
            {
                return;
            }

            this.magnifyOperation.MouseMoveOnModel(sender, e);
        }
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            // Wheel input always goes to magnify; the text operation never sees it.
            this.magnifyOperation.MouseWheelOnModel(sender, e);
        }

        public void MouseEnterOnModel(object sender, EventArgs e)
        {
        }
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
