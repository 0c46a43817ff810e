/*
 * Lets the user pick one image point on a 2D viewer with a left click, while also allowing panning
 * and zooming. Every press, wheel event and move is forwarded to an internal magnify operation.
 * Once that operation reports a drag, the event stops there and does not reach the point-picking
 * logic. Otherwise moves go to the optional annotation operation and place an optional point mark
 * at the cursor when the image data there is accepted. A left release stores the image point,
 * hides the mark and annotation, and raises Pointed. Mouse handlers that change models group their
 * updates between a suspend and a resume of the optional renderer. When there is no renderer, the
 * control is redrawn directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.D2View;

using MiraTo.D2Model.Drawing;

using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Common.ViewerModel;

namespace MiraTo.M3DApp.Common.ControlOperation
{
	internal class D2PointOperation : ID2ViewerControlOperation, IDisposable
	{
		private D2ViewerCtrl d2Control;
		private ID2ViewerControlRenderer renderer;

		private ID2PointMark pointMark;
		private Point point;

		private D2MagnifyOperation magnifyOperation;
		private ID2AnnotationOperation annotationOperation;

		/// <summary>
		/// Chooses which validity test decides whether the mark may be shown at the cursor.
		/// </summary>
		private bool maskEnable;

		/// <summary>
		/// True between Initialize and Uninitialize. While true, the PointMark setter must swap the
		/// model inside the viewer's model manager.
		/// </summary>
		private bool initialized;

		public D2PointOperation(D2ViewerCtrl _d2Control,
			ID2ViewerControlRenderer _renderer, ID2AnnotationOperation _annotationOperation,
			ID2PointMark _pointMark)
		{
			this.d2Control = _d2Control;
			this.renderer = _renderer;

			this.annotationOperation = _annotationOperation;

			this.pointMark = _pointMark;

			// Created by the application factory with this operation's control. Its drag state
			// decides whether mouse events reach the point-picking logic.
			this.magnifyOperation = MiraTo.M3DApp.Special.M3DFactory.Instance.CreateD2MagnifyOperation( this.d2Control );
		}

		public void Dispose()
		{
			if( this.pointMark != null ) {
				// The mark may still be registered in the viewer, so it is removed before the
				// reference is dropped.
				this.d2Control.InnerControl.D2ModelManager.Remove( this.pointMark );
				this.pointMark = null;
			}

			this.d2Control = null;

			this.magnifyOperation.Dispose();
			this.magnifyOperation = null;

			this.annotationOperation = null;

			this.Pointed = null;
		}

		public event EventHandler Pointed;

		public Point Point
		{
			get { return this.point; }
		}

		/// <summary>
		/// マーク可能領域
		/// </summary>
		public bool MaskEnable
		{
			get { return this.maskEnable; }
			set { this.maskEnable = value; }
		}

		public ID2PointMark PointMark
		{
			set
			{
				// Before Initialize only the field changes. Initialize later adds whichever mark
				// is set at that time.
				if( this.initialized ) {
					if( this.pointMark != null ) {
						this.d2Control.InnerControl.D2ModelManager.Remove( this.pointMark );
					}
					if( value != null ) {
						this.d2Control.InnerControl.D2ModelManager.Add( value );
					}
				}

				this.pointMark = value;
			}
		}

		public void Initialize()
		{
			if( this.annotationOperation != null ) {
				this.annotationOperation.Initialize();
			}

			if( this.pointMark != null ) {
				// The mark starts hidden and appears only after a move over a valid point, or on
				// mouse enter.
				this.pointMark.Enabled = false;
				this.d2Control.InnerControl.D2ModelManager.Add( this.pointMark );
			}

			this.initialized = true;
		}

		public void Uninitialize()
		{
			this.initialized = false;

			if( this.annotationOperation != null ) {
				this.annotationOperation.Uninitialize();
			}

			if( this.pointMark != null ) {
				this.d2Control.InnerControl.D2ModelManager.Remove( this.pointMark );
			}
		}

		public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            if (this.annotationOperation != null)
            {
                this.annotationOperation.MouseDownOnModel(sender, e);
            }

            // The magnify operation sees every press, so it can record the start point for a
            // possible right-button pan.
            this.magnifyOperation.MouseDownOnModel(sender, e);
        }
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            // A release that ends a pan is passed only to the magnify operation and never picks a
            // point.
            if (this.magnifyOperation.IsDragging)
            {
                this.magnifyOperation.MouseUpOnModel(sender, e);
                return;
            }
            // Image coordinates of the release become the picked point. The mark and annotation
            // are hidden before listeners run.
            if ((e.Button & MouseButtons.Left) != 0)
            {
                this.point = new Point(e.ImageX, e.ImageY);

                if (this.pointMark != null)
                {
                    this.pointMark.Enabled = false;
                }

                if (this.annotationOperation != null)
                {
                    this.annotationOperation.Enabled = false;
                }

                if (this.Pointed != null)
                {
                    this.Pointed(this, EventArgs.Empty);
                }
            }
        }
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            // Starts a grouped update so the forwarded handlers and the mark change redraw
            // together when it is resumed.
            object lockObj = this.SuspendRender();

            this.magnifyOperation.MouseMoveOnModel(sender, e);
            if (this.magnifyOperation.IsDragging)
            {
                if (this.annotationOperation != null)
                {
                    this.annotationOperation.Enabled = false;
                }
                // While panning, the grouped update is cancelled instead of resumed, and the mark
                // is not moved.
                CancelSuspendRender(lockObj);
                return;
            }

            if (this.annotationOperation != null)
            {
                this.annotationOperation.MouseMoveOnModel(sender, e);
            }

            if (this.pointMark != null)
            {
                Point p = new Point(e.ImageX, e.ImageY);

                // Because && binds tighter than ||, this reads as (MaskEnable and IsValidData) or
                // (not MaskEnable and IsValidPoint). Exactly one test applies, depending on
                // MaskEnable.
                if (this.MaskEnable && D3ViewerUtility.IsValidData(this.d2Control.InnerControl.D3ViewerData, p)
                    || !this.MaskEnable && D3ViewerUtility.IsValidPoint(this.d2Control.InnerControl.D3ViewerData, p))
                {
                    this.pointMark.SetPoint(p);
                    this.pointMark.Enabled = true;
                }
                else
                {
                    this.pointMark.Enabled = false;
                }
            }

            this.ResumRender(lockObj);
        }
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            this.magnifyOperation.MouseWheelOnModel(sender, e);
        }
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            object lockObj = this.SuspendRender();

            if (this.annotationOperation != null)
            {
                this.annotationOperation.MouseEnterOnModel(sender, e);
            }

            if (this.pointMark != null)
            {
                this.pointMark.Enabled = true;
            }

            this.ResumRender(lockObj);
        }
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            object lockObj = this.SuspendRender();

            if (this.annotationOperation != null)
            {
                this.annotationOperation.MouseLeaveOnModel(sender, e);
            }

            if (this.pointMark != null)
            {
                this.pointMark.Enabled = false;
            }

            this.ResumRender(lockObj);
        }


		private object SuspendRender()
		{
			// A fresh object per call identifies this particular suspend to the renderer when it
			// is resumed or cancelled.
			object lockObj = new object();
			if( this.renderer != null ) {
				this.renderer.SuspendRender( lockObj );
			}

			return lockObj;
		}

		private void ResumRender(object lockObj)
		{
			if( this.renderer != null ) {
				this.renderer.ResumeRender( lockObj );
			}
			else {
				// Without a renderer there is nothing to resume, so the control is redrawn
				// directly.
				this.d2Control.Render();
			}
		}
		private void CancelSuspendRender(object lockObj)
		{
			if( this.renderer != null ) {
				this.renderer.CancelSuspend( lockObj );
			}
		}
	}
}
