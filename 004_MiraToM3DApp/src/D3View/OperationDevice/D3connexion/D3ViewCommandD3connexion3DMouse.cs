/*
 * Turns 3D mouse button presses into selections of the angle-zoom command. Initialize subscribes
 * to the listener that the watcher calls and Uninitialize unsubscribes. Dispose releases the
 * watcher first and then detaches the handler. While any thread-modal dialog is open, events are
 * handled only if this control's own form is modal and is the topmost open form. Otherwise they
 * are left unhandled.
 */
using System.Windows.Forms;
using D3D = MiraTo.M3DApp.Common.Device.D3connexion;
using MiraTo.M3DUI.D3View;


namespace MiraTo.M3DApp.D3View.OperationDevice.D3connexion
{
	internal class D3ViewCommandD3connexion3DMouse : ID3ViewCommandDevice
	{
		private D3ViewCommandSet commands;
		private D3D.D3connexion3DMouseWatcher mouse;
		private MouseListener listener;
		private Control control;
		private Form parentForm;


		public D3ViewCommandD3connexion3DMouse(Control control, D3ViewCommandSet commands)
		{
			this.control = control;
			this.commands = commands;

			listener = new MouseListener();
			mouse = new D3D.D3connexion3DMouseWatcher(listener);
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
				Uninitialize();
				listener = null;
			}
		}

		public void Initialize()
		{
			listener.MouseEvent += listener_MouseEvent;
		}

		public void Uninitialize()
		{
			listener.MouseEvent -= listener_MouseEvent;
		}

		/// <summary>
		/// Static and set by application-wide modal events, so all instances share one flag.
		/// </summary>
		private static bool isApplicationModel;

		static D3ViewCommandD3connexion3DMouse()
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

		private bool listener_MouseEvent(object sender, ref D3D.D3xMouseEvent e)
		{
			if (isApplicationModel)
			{
				// The owning form is cached while modal and cleared once the modal state ends. The
				// walk starts at the control's parent, so the control itself is never taken as the
				// form.
				if (parentForm == null)
				{
					Control parent = control.Parent;

					while (parent != null)
					{
						if (parent is Form)
						{
							break;
						}

						parent = parent.Parent;
					}

					parentForm = parent as Form;
				}

				if (parentForm == null)
					return false;

				if (!parentForm.Modal)
					return false;

				if (Application.OpenForms[Application.OpenForms.Count - 1] != parentForm)
					return false;
			}
			else
			{
				parentForm = null;
			}

			D3D.D3xMouseEventTypes e1 = e.EventType;
			if (e1 == D3D.D3xMouseEventTypes.ButtonPresse)
			{
				// Buttons 13–16 map to item IDs 1–4. For example, button 14 gives count 2, and the
				// first item whose Value.ID is 2 is selected.
				if (e.ButtonData.Number >= 13 && e.ButtonData.Number <= 16)
				{
					AngleCommandSet command = commands.AngleCommands;

					if (command.AngleZoomSelectCommand.Enabled)
					{
						int count = e.ButtonData.Number - 12;

						for (int i = 0; i < command.AngleZoomSelectCommand.ItemCount; i++)
						{
							AngleZoomSelectionItem item = (AngleZoomSelectionItem)command.AngleZoomSelectCommand.GetItem(i);

							if (item.Value.ID == count)
							{
								command.AngleZoomSelectCommand.PerformChangeIndex(i);
								break;
							}
						}
					}

					// Returns true for these buttons even when the command is disabled or no item
					// matches, so the press counts as handled.
					return true;
				}
			}

			return false;
		}

        #region MouseListener

        private class MouseListener : D3D.ID3connexion3DMouseListener
        {
            #region Delegates and Events
            public delegate bool MouseEventHandler(object sender, ref D3D.D3xMouseEvent e);

            public event MouseEventHandler MouseEvent;
            #endregion

            /// <summary>
            /// The returned bool goes back to the watcher; it is false when no handler is attached.
            /// </summary>
            public bool Proc(ref D3D.D3xMouseEvent e)
            {
                if (MouseEvent != null)
                    return MouseEvent(this, ref e);

                return false;
            }
        }

        #endregion
    }
}
