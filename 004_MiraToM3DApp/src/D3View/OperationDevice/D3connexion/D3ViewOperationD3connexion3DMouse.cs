/*
 * Drives a 3D view from 3D mouse motion, applying either rotation, zoom or panning. Each motion
 * event is assigned to one of these operations by its strongest component. A new operation takes
 * effect only after it has stayed the same for a short delay. Every applied step goes through
 * BeginOperation, which raises Operating at the start of a burst. A 50 ms timer raises Operated
 * once events stop. Modal dialogs limit handling to the case where this control's own form is the
 * topmost modal form.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.Device.D3connexion;
using MiraTo.D3Viewer.Core;
using D3D = MiraTo.M3DApp.Common.Device.D3connexion;
using MiraTo.M3DUI.D3View;

namespace MiraTo.M3DApp.D3View.OperationDevice.D3connexion
{
	internal class D3ViewOperationD3connexion3DMouse : ID3ViewOperationDevice
	{
		private D3D.D3connexion3DMouseWatcher mouse;

		private MouseListener listener;

		private D3ViewerControl control;
		private Form parentForm;

		/// <summary>
		/// Static and set by application-wide modal events, so all instances share it.
		/// </summary>
		private static bool isApplicationModel;

		private enum D3Operations
		{
			Undefined,
			Rotate,
			Zoom,
			Move
		}

		/// <summary>
		/// Operation chosen by the previous motion event; a change resets firstOperationEvent.
		/// </summary>
		private D3Operations d3Operating = D3Operations.Undefined;

		static D3ViewOperationD3connexion3DMouse()
		{
			Application.EnterThreadModal += (sender, e) =>
			{
				isApplicationModel = true;
			};
			Application.LeaveThreadModal += (sender, e) =>
			{
				isApplicationModel = false;
			};
		}

		private Timer deviceOperationTimer = null;
		private bool isOperating;

		public D3ViewOperationD3connexion3DMouse(D3ViewerControl control)
		{
			listener = new MouseListener();
			mouse = new D3D.D3connexion3DMouseWatcher(listener);

			this.control = control;

			// Restarted by every applied step; it fires only after 50 ms without another step,
			// which marks the end of a burst.
			deviceOperationTimer = new Timer();
			deviceOperationTimer.Interval = 50;
			deviceOperationTimer.Tick += new EventHandler(deviceOperationTimer_Tick);
		}

		public void Dispose()
		{
			if (mouse != null)
			{
				mouse.Dispose();
				mouse = null;
			}

			if (listener != null)
			{
				// Uninitialize uses the timer, so it has to run before the timer is disposed
				// below.
				Uninitialize();
				listener = null;
			}

			if (deviceOperationTimer != null)
			{
				deviceOperationTimer.Dispose();
				deviceOperationTimer = null;
			}
		}

		public event EventHandler Operating;
		public event EventHandler Operated;

		/// <summary>
		/// Multipliers from raw device units to view changes; they can be changed through the speed
		/// properties.
		/// </summary>
		private double zoomSpeed = 0.000015;
		private double moveSpeed = 0.000007;
		private double rotateSpeed = 0.000055;

		/// <summary>
		/// Tick count at which the current operation was first seen.
		/// </summary>
		private int firstOperationEvent = -1;

		#region ID3ViewOperationDevice

		public double RotateSpeed
		{
			set { rotateSpeed = value; }
			get { return rotateSpeed; }
		}

		public double ZoomSpeed
		{
			set { zoomSpeed = value; }
			get { return zoomSpeed; }
		}

		public double MoveSpeed
		{
			set { moveSpeed = value; }
			get { return moveSpeed; }
		}

		public bool IsOperating
		{
			get { return isOperating; }
		}

		public void Initialize()
		{
			listener.MouseEvent += listener_MouseEvent;
		}

		public void Uninitialize()
		{
			deviceOperationTimer.Stop();

			isOperating = false;

			listener.MouseEvent -= listener_MouseEvent;
		}
		#endregion

		private bool listener_MouseEvent(object sender, ref D3D.D3xMouseEvent e)
		{
			int now = Environment.TickCount;

			if(isApplicationModel) {
				// The owning form is cached while modal and cleared once the modal state ends.
				if(parentForm == null) {
					Control parent = control.Parent;

					while(parent != null) {
						if(parent is Form) {
							break;
						}

						parent = parent.Parent;
					}

					parentForm = parent as Form;
				}

				if(parentForm == null)
					return false;

				if(!parentForm.Modal)
					return false;

				if(Application.OpenForms[Application.OpenForms.Count - 1] != parentForm)
					return false;
			}
			else {
				parentForm = null;
			}

			D3xMouseEventTypes e1 = e.EventType;
			if(e1 == D3xMouseEventTypes.Motion) {
				int tx = e.MotionData.Tx;
				int tz = e.MotionData.Tz;
				int ry = e.MotionData.Ry;
				int rx = e.MotionData.Rx;
				int rz = e.MotionData.Rz;

				// The three components are compared as magnitudes, and translation counts at half
				// weight. For example, rx=300, rz=-100, ry=50, tx=400, tz=0 gives rr=300, ay=50
				// and mm=200, so the event is treated as Rotate.
				int ay = Math.Abs(ry);
				int rr = Math.Max(Math.Abs(rx), Math.Abs(rz));
				int mm = (int)(Math.Max(Math.Abs(tx), Math.Abs(tz)) * 0.5);

				// Comparisons are strict, so a tie for the largest value leaves Undefined; the
				// event then falls through and returns false.
				D3Operations d3Operating = D3Operations.Undefined;

				if(rr > mm && rr > ay) {
					d3Operating = D3Operations.Rotate;
				}
				else if(ay > rr && ay > mm) {
					d3Operating = D3Operations.Zoom;
				}
				else if(mm > rr && mm > ay) {
					d3Operating = D3Operations.Move;
				}

				if(this.d3Operating != d3Operating) {
					this.d3Operating = d3Operating;
					firstOperationEvent = now;
				}

				switch(this.d3Operating) {
				case D3Operations.Rotate:
					{
						// For the first 100 ms of a newly chosen rotation or zoom, events are
						// consumed but not applied; panning waits 200 ms.
						if(now - firstOperationEvent >= 100) {
							double ax = rx * rotateSpeed;
							double az = rz * rotateSpeed;

							// rz goes to the second parameter, which is the only angle used in
							// fixed-axis mode. For example, rz=1000 at the default speed gives
							// 0.055.
							this.Rotate(ax, az, 0);
						}

						return true;
					}
				case D3Operations.Zoom:
					{
						if(now - firstOperationEvent >= 100) {
							var f = ry*zoomSpeed;
							this.Zoom(f);
						}

						return true;
					}
				case D3Operations.Move:
					{
						if(now - firstOperationEvent >= 200) {
							double mx = tx*moveSpeed;
							// The negation here and the one in Move cancel out, so the view's Y
							// translation is +tz × moveSpeed.
							double my = -tz*moveSpeed;

							this.Move(mx, my);
						}

						return true;
					}
				}
			}

			return false;
		}

		private void Rotate(double rotateX, double rotateY, double rotateZ)
		{
			if(!this.BeginOperation()) {
				return;
			}

			ModelView modelView = control.ModelView;

			// In fixed-axis mode, only rotateY is applied through RotateAbsolute about Z, and then
			// the saved angles are reapplied, the same way as the lock-axis mouse operation.
			if(control.FixedRotateAxis) {
				double x = modelView.AngleX;
				double y = modelView.AngleY;
				double z = modelView.AngleZ;

				control.SuspendRender();
				try {
					modelView.RotateAbsolute(0, 0, rotateY);
					modelView.Rotate(x, y, z);
				}
				finally {
					control.ResumeRender();
				}
			}
			else {
				modelView.Rotate(rotateX, rotateY, rotateZ);
			}
		}

		private void Move(double x, double y)
		{
			if(!this.BeginOperation()) {
				return;
			}

			ModelView modelView = control.ModelView;
			modelView.Translate(x, -y, 0);
		}

		private void Zoom(double magnification)
		{
			if(!this.BeginOperation()) {
				return;
			}

			ModelView modelView = control.ModelView;

			// The zoom step is proportional to the current Z translation. For example, z=-100,
			// ry=200 and speed 0.000015 give next=-0.3 and position=-100.3.
			double zoom = modelView.TranslateMatrix[2, 3];
			var next = zoom*magnification;

			double position = zoom + next;

			// Out of range, Z is set to the bound while the X and Y translations are kept.
			if(position < D3ViewerControl.TranslateMin) {
				modelView.TranslateAbsolute(modelView.TranslateMatrix[0, 3], modelView.TranslateMatrix[1, 3], D3ViewerControl.TranslateMin);
			}
			else if(position > D3ViewerControl.TranslateMax) {
				modelView.TranslateAbsolute(modelView.TranslateMatrix[0, 3], modelView.TranslateMatrix[1, 3], D3ViewerControl.TranslateMax);
			}
			else {
				modelView.Translate(0, 0, next);
			}
		}

		private bool BeginOperation()
		{
			// Steps are refused while the control is not ready or its view is fixed; nothing is
			// raised then.
			if(!control.Ready) {
				return false;
			}

			if(control.FixedModelView) {
				return false;
			}

			// Operating is raised only when the timer was idle, so it fires once per burst.
			if(deviceOperationTimer.Enabled) {
				deviceOperationTimer.Stop();
			}
			else {
				if(Operating != null) {
					Operating(this, EventArgs.Empty);
				}
			}

			deviceOperationTimer.Start();

			isOperating = true;

			return true;
		}

		/// <summary>
		/// Fires 50 ms after the last applied step and closes the burst. Uninitialize stops the
		/// timer without raising Operated.
		/// </summary>
		private void deviceOperationTimer_Tick(object sender, EventArgs e)
		{
			deviceOperationTimer.Stop();

			isOperating = false;

			if(Operated != null) {
				Operated(this, EventArgs.Empty);
			}
		}

		#region MouseListener

		private class MouseListener : D3D.ID3connexion3DMouseListener
		{
			#region Delegates and Events
			public delegate bool MouseEventHandler(object sender, ref D3D.D3xMouseEvent e);

			public event MouseEventHandler MouseEvent;
			#endregion

			#region ID3connexion3DMouseListener

			public bool Proc(ref D3D.D3xMouseEvent e)
			{
				if (MouseEvent != null)
					return MouseEvent(this, ref e);

				return false;
			}

			#endregion
		}

		#endregion
	}
}
