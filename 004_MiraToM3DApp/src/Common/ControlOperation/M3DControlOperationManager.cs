/*
 * Hooks a WinForms control's mouse, wheel and key events and forwards each one to the single
 * current operation. Mouse events are forwarded only if the operation implements IMouseOperation,
 * and key events only if it implements IKeyOperation. Wheel events come through a MouseEventEx
 * wrapper rather than the control's own wheel event. SetOperation uninitializes the previous
 * operation before initializing the new one, and passing null leaves no operation active. When the
 * control is disposed, the manager disposes itself: it uninitializes the operation, unhooks every
 * handler and releases the wrapper. Calling SetOperation after that throws.
 */
using System;
using System.Windows.Forms;

using MiraTo.D2Model;
using MiraTo.D3Viewer.Core;

using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Common.ControlOperation
{
	public class M3DControlOperationManager
	{
		private Control control;
		private MouseEventEx mouseEvent;
		/// <summary>
		/// The active operation. The two fields below are casts of it and are null when it lacks
		/// that interface.
		/// </summary>
		private IControlOperation operation;
		private IMouseOperation mouseOperation;
		private IKeyOperation keyOperation;

		public M3DControlOperationManager(Control _control)
		{
			this.control = _control;
			// The wrapper supplies the extended wheel arguments, which carry extra data beyond a
			// plain MouseEventArgs.
			this.mouseEvent = new MouseEventEx( this.control );

			this.control.MouseDown += new MouseEventHandler( control_MouseDown );
			this.control.MouseUp += new MouseEventHandler( control_MouseUp );
			this.control.MouseMove += new MouseEventHandler( control_MouseMove );
			this.mouseEvent.MouseWheel += new MouseEventHandlerEx( control_MouseWheel );
			this.control.MouseEnter += new EventHandler( control_MouseEnter );
			this.control.MouseLeave += new EventHandler( control_MouseLeave );

			this.control.KeyDown += new KeyEventHandler( control_KeyDown );
			this.control.KeyUp += new KeyEventHandler( control_KeyUp );

			this.control.Disposed += new EventHandler( control_Disposed );
		}

		public void Dispose()
		{
			// Gives the active operation a chance to remove its models before the references are
			// dropped.
			if( this.operation != null ) {
				this.operation.Uninitialize();
				this.operation = null;
				this.mouseOperation = null;
				this.keyOperation = null;
			}

			if( this.control != null ) {
				// Removing with new delegate instances works because delegates with the same
				// target and method compare equal.
				this.control.MouseDown -= new MouseEventHandler( control_MouseDown );
				this.control.MouseUp -= new MouseEventHandler( control_MouseUp );
				this.control.MouseMove -= new MouseEventHandler( control_MouseMove );
				this.mouseEvent.MouseWheel -= new MouseEventHandlerEx( control_MouseWheel );
				this.control.MouseEnter -= new EventHandler( control_MouseEnter );
				this.control.MouseLeave -= new EventHandler( control_MouseLeave );

				this.control.KeyDown -= new KeyEventHandler( control_KeyDown );
				this.control.KeyUp -= new KeyEventHandler( control_KeyUp );

				this.control.Disposed -= new EventHandler( control_Disposed );

				// A null control marks the manager as disposed, which makes a second Dispose skip
				// unhooking and makes SetOperation throw.
				this.control = null;

				this.mouseEvent.Dispose();
				this.mouseEvent = null;
			}
		}

		public void SetOperation(IControlOperation _operation)
		{
			// Once disposed, the manager can no longer deliver events, so it refuses a new
			// operation.
			if( this.control == null ) throw new InvalidOperationException();

			if( this.operation != null ) {
				// The old operation is uninitialized before the new one initializes, so the two
				// never share the viewer at the same time.
				this.operation.Uninitialize();
			}

			this.operation = _operation;
			this.mouseOperation = this.operation as IMouseOperation;
			this.keyOperation = this.operation as IKeyOperation;

			if( this.operation != null ) {
				this.operation.Initialize();
			}
		}

		private void control_Disposed(object sender, EventArgs e)
		{
			// The manager follows the control's lifetime, so no handlers keep the operation alive
			// after the control is gone.
			this.Dispose();
		}

		private void control_MouseDown(object sender, MouseEventArgs e)
		{
			if( this.mouseOperation != null ) {
				this.mouseOperation.MouseDown( sender, e );
			}
		}
		private void control_MouseUp(object sender, MouseEventArgs e)
		{
			if( this.mouseOperation != null ) {
				this.mouseOperation.MouseUp( sender, e );
			}
		}
		private void control_MouseMove(object sender, MouseEventArgs e)
		{
			if( this.mouseOperation != null ) {
				this.mouseOperation.MouseMove( sender, e );
			}
		}
		private void control_MouseWheel(object sender, MouseEventArgsEx e)
		{
			if( this.mouseOperation != null ) {
				this.mouseOperation.MouseWheel( sender, e );
			}
		}
		private void control_MouseEnter(object sender, EventArgs e)
		{
			if( this.mouseOperation != null ) {
				this.mouseOperation.MouseEnter( sender, e );
			}
		}
		private void control_MouseLeave(object sender, EventArgs e)
		{
			if( this.mouseOperation != null ) {
				this.mouseOperation.MouseLeave( sender, e );
			}
		}

		private void control_KeyDown(object sender, KeyEventArgs e)
		{
			if( this.keyOperation != null ) {
				this.keyOperation.KeyDown( sender, e );
			}
		}
		private void control_KeyUp(object sender, KeyEventArgs e)
		{
			if( this.keyOperation != null ) {
				this.keyOperation.KeyUp( sender, e );
			}
		}



	}
}
