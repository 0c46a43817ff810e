using MiraTo.D3Viewer.Core;
using System.Windows.Forms;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime;
using System.Runtime.ExceptionServices;
namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// Shared user control for rendering. Forwards the mouse events of hooked controls.
	/// </summary>
	internal class RenderControl : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components;
		/// <summary>
		/// Controls whose mouse events are forwarded; cleared on dispose so the handlers do not
		/// keep this control alive.
		/// </summary>
		private List<Control> m_mouseEventHook;
		/// <summary>
		/// Construct instance.
		/// </summary>
		public RenderControl()
		{
			// If construction fails, the base control is disposed in the finally block so its
			// resources are not left behind.
			bool boot = false;
			try
			{
				m_mouseEventHook = new List<Control>();
				boot = true;
			}
			finally { if (!boot) { base.Dispose(true); } }
		}
		private void ReleaseMouseEventHooks()
		{
			foreach (Control control in m_mouseEventHook)
			{
				control.MouseDown -= new MouseEventHandler(HookMouseDown);
				control.MouseUp -= new MouseEventHandler(HookMouseUp);
				control.MouseMove -= new MouseEventHandler(HookMouseMove);
				control.MouseWheel -= new MouseEventHandler(HookMouseWheel);
			}
			m_mouseEventHook.Clear();
		}
		/// <summary>
		/// Starts forwarding the mouse events of the given control.
		/// </summary>
		/// <param name="control">Control whose mouse events are hooked.</param>
		public void AddMouseEventHook(Control control)
		{
			// Adding the same control twice subscribes it twice, so its events are then forwarded
			// twice.
			control.MouseDown += new MouseEventHandler(HookMouseDown);
			control.MouseUp += new MouseEventHandler(HookMouseUp);
			control.MouseMove += new MouseEventHandler(HookMouseMove);
			control.MouseWheel += new MouseEventHandler(HookMouseWheel);
			m_mouseEventHook.Add(control);
		}
		/// <summary>
		/// Stops forwarding the mouse events of the given control.
		/// </summary>
		/// <param name="control">Control whose mouse events are no longer hooked.</param>
		public void RemoveMouseEventHook(Control control)
		{
			control.MouseDown -= new MouseEventHandler(HookMouseDown);
			control.MouseUp -= new MouseEventHandler(HookMouseUp);
			control.MouseMove -= new MouseEventHandler(HookMouseMove);
			control.MouseWheel -= new MouseEventHandler(HookMouseWheel);
			m_mouseEventHook.Remove(control);
		}
		private void InitializeComponent()
		{
			SuspendLayout();
			//
			// RenderControl
			//
			BackColor = Color.Black;
			this.Name = "RenderControl";
			Size = new Size(200, 168);
			ResumeLayout(false);
		}
		/// <summary>
		/// Mouse events from hooked controls are converted to this control's coordinates and raised
		/// here only when they fall inside the client area.
		/// </summary>
		private void HookMouseDown(object sender, MouseEventArgs e)
		{
			var target = MouseEventArgsToClient((Control) sender, e);
			var point = target.Location;
			var rect= this.ClientRectangle;
			// ClientRectangle and the point are both in client coordinates.
			if (rect.Contains(point))
			{
				OnMouseDown(target);
			}
		}
		private void HookMouseUp(object sender, MouseEventArgs e)
		{
			var target = MouseEventArgsToClient((Control) sender, e);
			var point = target.Location;
			var rect= this.ClientRectangle;
			if (rect.Contains(point))
			{
				OnMouseUp(target);
			}
		}
		private void HookMouseMove(object sender, MouseEventArgs e)
		{
			var target = MouseEventArgsToClient((Control) sender, e);
			var point = target.Location;
			var rect = this.ClientRectangle;
			if (rect.Contains(point))
			{
				OnMouseMove(target);
			}
		}
		private void HookMouseWheel(object sender, MouseEventArgs e)
		{
			var target = MouseEventArgsToClient((Control) sender, e);
			var point = target.Location;
			var rect = this.ClientRectangle;
			if (rect.Contains(point))
			{
				OnMouseWheel(target);
			}
		}
		private MouseEventArgs MouseEventArgsToClient(Control control, MouseEventArgs e)
		{
			// The point is converted through screen coordinates because the hooked control can
			// have any parent.
			var point = control.PointToScreen(e.Location);
			var convert_point = this.PointToClient(point);
			return new MouseEventArgs(e.Button, e.Clicks, convert_point.X, convert_point.Y, e.Delta);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool is_disposing)
		{
			// Hooks are released only on explicit dispose, and base.Dispose runs even if releasing
			// throws.
			if (is_disposing)
			{
				try
				{
					ReleaseMouseEventHooks();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
