/*
 * Rotates a 3D view around the model's Z axis, driven only by horizontal mouse drags. MouseDown
 * enters a wait state and starts a short one-shot timer. Movement during that delay is gathered
 * into one angle, which is applied when the timer fires, and later drags then rotate step by step.
 * Releasing the button with Ctrl held (and rotation enabled) starts a continued spin: the
 * always-running rotation timer reapplies the last step until MouseDown or StopRotation clears it.
 * Initialize must run before any mouse handler, because startRotateTimer exists only between
 * Initialize and Uninitialize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using D3Axis = MiraTo.D3Viewer.Core.Axis;


namespace MiraTo.M3DApp.D3View
{
	internal class LockAxisRotationOperation
	{
		#region private enums

		private enum State
		{
			None,
			Wait,
			Rotate
		}
		#endregion

		/// <summary>
		/// Angle per pixel of horizontal travel; a 20-pixel move gives 0.005 × 20 = 0.1 passed to
		/// the Z rotation.
		/// </summary>
		private const double RotateXRatio = 0.005;
		private const int RotationTimerInterval = 50;
		/// <summary>
		/// Delay in milliseconds between the press and the switch from Wait to Rotate.
		/// </summary>
		private const int StartRotateTimerInterval = 100;

		#region private fields

		private D3ViewerControl d3Control = null;

		private Point ptOld;
		/// <summary>
		/// Angle of the most recent rotation step; MouseUp copies it into continueAngle, so a spin
		/// runs at the speed of the last drag step per 50 ms tick.
		/// </summary>
		private double lastAngle;
		/// <summary>
		/// Nonzero only while a continued spin is running; MouseDown and StopRotation reset it to
		/// 0.
		/// </summary>
		private double continueAngle;

		private Timer rotationTimer = null;

		private bool rotationEnabled = true;

		private State state = State.None;

		private Timer startRotateTimer = null;

		private double firstRotateAngle;
		private Point ptStartRotate;
		#endregion

		public LockAxisRotationOperation(D3ViewerControl _d3Control)
		{
			d3Control = _d3Control;
		}

		public void Dispose()
		{
			Uninitialize();

			d3Control = null;
		}

		#region properties

		public bool IsInRotation
		{
			get
			{
				return continueAngle != 0;
			}
		}

		public bool RotationEnabled
		{
			get
			{
				return rotationEnabled;
			}
			set
			{
				rotationEnabled = value;
			}
		}

		public bool IsOperating
		{
			get
			{
				return state != State.None;
			}
		}
		#endregion

		/// <summary>
		/// The rotation timer is enabled here and ticks for as long as the object is initialized,
		/// doing nothing while continueAngle is 0; the start timer is created stopped and is only
		/// started by MouseDown.
		/// </summary>
		public void Initialize()
		{
			continueAngle = 0;

			state = State.None;

			if(rotationTimer == null) {
				rotationTimer = new Timer();
				rotationTimer.Interval = RotationTimerInterval;
				rotationTimer.Tick += new EventHandler(rotationTimer_Tick);
				rotationTimer.Enabled = true;
			}

			if(startRotateTimer == null) {
				startRotateTimer = new Timer();
				startRotateTimer.Interval = StartRotateTimerInterval;
				startRotateTimer.Tick += new EventHandler(startRotateTimer_Tick);
			}
		}

		public void Uninitialize()
		{
			state = State.None;

			if(rotationTimer != null) {
				rotationTimer.Enabled = false;
				rotationTimer.Tick -= new EventHandler(rotationTimer_Tick);
				rotationTimer.Dispose();
				rotationTimer = null;
			}

			if(startRotateTimer != null) {
				startRotateTimer.Enabled = false;
				startRotateTimer.Tick -= new EventHandler(startRotateTimer_Tick);
				startRotateTimer.Dispose();
				startRotateTimer = null;
			}
		}


		public void MouseDown(object sender, MouseEventArgs e)
		{
			ptOld = new Point(e.X, e.Y);

			continueAngle = 0;

			firstRotateAngle = 0;
			ptStartRotate = ptOld;
			startRotateTimer.Start();

			state = State.Wait;
		}

		/// <summary>
		/// Ends the gesture like MouseUp but never starts a continued spin.
		/// </summary>
		public void BeginMouseUp(object sender, MouseEventArgs e)
		{
			state = State.None;
			startRotateTimer.Stop();
		}

		public void MouseUp(object sender, MouseEventArgs e)
		{
			state = State.None;
			startRotateTimer.Stop();

			// The Ctrl key is read at release time, so a Ctrl-release with rotation enabled turns
			// the last drag step into a continuous spin.
			if(rotationEnabled && ((Control.ModifierKeys & Keys.Control) != 0)) {
				continueAngle = lastAngle;
			}
		}

		public void MouseMove(object sender, MouseEventArgs e)
		{
			switch (state) {
			case State.Wait:
				{
					// In Wait the angle is measured from the press point rather than summed per
					// move, so only the offset at the moment the timer fires counts.
					int dx = e.X - ptStartRotate.X;

					firstRotateAngle = RotateXRatio * dx;

					ptOld = new Point(e.X, e.Y);
					break;
				}
			case State.Rotate:
				{
					int dx = e.X - ptOld.X;

					if(dx != 0) {
						double angle = RotateXRatio * dx;
						// Only horizontal motion rotates; vertical movement is ignored.
						RotateOnModelAxisZ(D3Axis.Z, angle);

						ptOld = new Point(e.X, e.Y);

						lastAngle = angle;
					}
					
					break;
				}
			}
		}

		public void StopRotation()
		{
			continueAngle = 0;
			state = State.None;
			startRotateTimer.Stop();
		}

		/// <summary>
		/// Reads the three view angles first, applies RotateAbsolute on the chosen axis alone, then
		/// reapplies the saved angles with Rotate. Rendering is suspended so the in-between state
		/// is not drawn, and the finally block resumes it even if a call throws.
		/// </summary>
		private void RotateOnModelAxisZ(D3Axis _axis, double _angle)
		{
			ModelView modelView = d3Control.ModelView;
			double x = modelView.AngleX;
			double y = modelView.AngleY;
			double z = modelView.AngleZ;
			d3Control.SuspendRender();
			try {
				switch (_axis) {
				case D3Axis.X:
					modelView.RotateAbsolute(_angle, 0, 0);
					break;
				case D3Axis.Y:
					modelView.RotateAbsolute(0, _angle, 0);
					break;
				case D3Axis.Z:
					modelView.RotateAbsolute(0, 0, _angle);
					break;
				default:
					break;
				}

				modelView.Rotate(x, y, z);
			}
			finally {
				d3Control.ResumeRender();
			}
		}

		private void startRotateTimer_Tick(object sender, EventArgs e)
		{
			startRotateTimer.Stop();

			// A release or StopRotation before the delay has already left Wait, so the gathered
			// angle is dropped.
			if(state != State.Wait) {
				return;
			}

			if(firstRotateAngle != 0) {
				RotateOnModelAxisZ(D3Axis.Z, firstRotateAngle);
			}

			lastAngle = firstRotateAngle;

			state = State.Rotate;
		}

		private void rotationTimer_Tick(object sender, EventArgs e)
		{
			if(IsInRotation && continueAngle != 0) {
				RotateOnModelAxisZ(D3Axis.Z, continueAngle);
			}
		}
	}
}
