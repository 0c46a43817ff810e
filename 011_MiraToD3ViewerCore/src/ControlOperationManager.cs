/*
 * Routes Windows Forms input from one control to two replaceable handlers: mouse buttons, movement
 * and wheel go to an ID3ViewerControlOperation, and key presses go to an
 * IViewerControlKeyOperation. SetControl moves every event subscription from the old control to
 * the new one. Wheel events come from a MouseEventEx built over the control, not from the control
 * itself. Replacing a handler uninitializes the old one before initializing the new one. Handlers
 * may be null, in which case their events are dropped.
 */
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Viewer.Core
{
	public class ControlOperationManager
	{
		public ControlOperationManager(Control control)
		{
			// The field is still null here, so only the subscribing half of SetControl runs.
			SetControl(control);
		}

		/// <summary>
		/// Passing null detaches the current control and leaves the manager without input until
		/// another control is set.
		/// </summary>
		public void SetControl(Control control)
		{
			// 初期化解除
			if (m_control != null)
			{
				m_control.MouseDown -= MouseDown;
				m_control.MouseUp -= MouseUp;
				m_control.MouseMove -= MouseMove;

				m_mouseEvent.MouseWheel -= MouseWheel;

				m_control.KeyDown -= KeyDown;
				m_control.KeyUp -= KeyUp;

				m_control = null;

				// The MouseEventEx belongs to this manager, so it is disposed together with the
				// old control binding.
				if (m_mouseEvent != null)
					m_mouseEvent.Dispose();
				m_mouseEvent = null;
			}

			// 初期化
			m_control = control;
			if (control != null)
			{
				// A fresh wrapper is created for each control so that wheel events are read from
				// the control now bound.
				m_mouseEvent = new MouseEventEx(control);

				m_control.MouseDown += MouseDown;
				m_control.MouseUp += MouseUp;
				m_control.MouseMove += MouseMove;

				m_mouseEvent.MouseWheel += MouseWheel;

				m_control.KeyDown += KeyDown;
				m_control.KeyUp += KeyUp;
			}
		}

		/// <summary>
		/// If the same instance is passed again, it is uninitialized and then initialized again.
		/// </summary>
		public void SetOperation(ID3ViewerControlOperation operation)
		{
			// 終了
			if (m_operation != null)
				m_operation.Uninitialize();

			m_operation = operation;

			// 初期化
			if (operation != null)
				operation.Initialize();
		}
		public void SetKeyOperation(IViewerControlKeyOperation operation)
		{
			// 終了
			if (m_keyOperation != null)
				m_keyOperation.Uninitialize();

			m_keyOperation = operation;

			// 初期化
			if (operation != null)
				operation.Initialize();
		}

		/// <summary>
		/// Re-runs Initialize on the handlers already held without replacing them, so it pairs with
		/// Uninitialize.
		/// </summary>
		public void Initialize()
		{
			if (m_operation != null)
				m_operation.Initialize();

			if (m_keyOperation != null)
				m_keyOperation.Initialize();
		}

		public void Uninitialize()
		{
			if (m_operation != null)
				m_operation.Uninitialize();

			if (m_keyOperation != null)
				m_keyOperation.Uninitialize();

		}

		public ID3ViewerControlOperation Operation { get { return m_operation; } }

		void MouseDown(object sender, MouseEventArgs e)
		{
			if (m_operation != null)
				m_operation.MouseDown(sender, e);
		}
		void MouseUp(object sender, MouseEventArgs e)
		{
			if (m_operation != null)
				m_operation.MouseUp(sender, e);
		}
		void MouseMove(object sender, MouseEventArgs e)
		{
			if (m_operation != null)
				m_operation.MouseMove(sender, e);
		}

		/// <summary>
		/// Receives the extended arguments from MouseEventEx, which carry a Keys value as well as
		/// the wheel delta.
		/// </summary>
		void MouseWheel(object sender, MouseEventArgsEx e)
		{
			if (m_operation != null)
				m_operation.MouseWheel(sender, e);
		}

		void KeyDown(object sender, KeyEventArgs e)
		{
			if (m_keyOperation != null)
				m_keyOperation.KeyDown(sender, e);
		}
		void KeyUp(object sender, KeyEventArgs e)
		{
			if (m_keyOperation != null)
				m_keyOperation.KeyUp(sender, e);
		}

		Control m_control;
		ID3ViewerControlOperation m_operation;
		IViewerControlKeyOperation m_keyOperation;
		MouseEventEx m_mouseEvent;
	}
}
