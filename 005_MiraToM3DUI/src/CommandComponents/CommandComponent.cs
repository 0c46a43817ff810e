/*
 * Groups buttons, tool-strip buttons, menu items, tool-strip menu items and ColorComboBoxCtrl
 * controls so that activating any of them raises one Execute event. Members are held in an array
 * that is replaced, not resized in place, on every change. Enabled and Visible are pushed to each
 * member. Members added through Add also remove themselves from the group when disposed. Add and
 * Remove with another CommandComponent move members and their event wiring between groups, and a
 * modal design-time editor picks the members from the designer's container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CommandComponents
{
	public class CommandComponent : System.ComponentModel.Component, ICommandComponent
    {
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Starts empty rather than null, so the loops over it work before any member is added.
        /// </summary>
        private Component[] componentList = new Component[0];
        public event EventHandler Execute;

        [Editor(typeof(ControlSelectingEditor),typeof(UITypeEditor))]
        public Component[] Components
        {
            // Returns the stored array itself; writing into its elements changes membership
            // without any rewiring.
            get{return componentList;}
            set
            {
                // Only click handlers are swapped here. Disposed hooks, enabled and visible values
                // are not applied in this path, unlike in Add.
                foreach (Component component in componentList)
                {
                    RemoveClickEventHandler(component);
                }
                componentList = value;
                foreach (Component component in componentList)
                {
                    AddClickEventHandler(component);
                }
            }
        }
        private bool enabled = true;

        public bool Enabled
        {
            get
            { return enabled; }
            set
            {
                // No change check and no event: each assignment applies the value to every member
                // again.
                enabled = value;
                foreach (Component component in Components)
                {
                    ApplyEnabled(component);
                }
            }
        }

        private bool visible = true;

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                foreach (Component component in Components)
                {
                    ApplyVisible(component);
                }
            }
        }

        public CommandComponent(IContainer container)
		{
            container.Add(this);

			InitializeComponent();
		}

        public CommandComponent()
        {

            InitializeComponent();
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// This is the only path that checks enabled; clicks from members reach Execute through
        /// control_Click without that check.
        /// </summary>
        public void PerformClick()
        {
            if (enabled && Execute != null)
            {
                Execute(this, EventArgs.Empty);
            }
        }

        public void Add(Component _component)
        {
            {
                // Grows the array by one copy. For example, a length of 2 gives a new array of 3
                // with the added component at index 2.
                int length = componentList.Length;
                Component[] newList = new Component[length + 1];
                Array.Copy(componentList, newList, length);
                newList[length] = _component;
                componentList = newList;
            }

            // The same type dispatch as AddClickEventHandler. A ColorComboBoxCtrl is hooked on
            // ValueChanged, so a value change counts as an execution.
            if (_component is Button)
            {
                ((Button)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is ToolStripButton)
            {
                ((ToolStripButton)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is MenuItem)
            {
                ((MenuItem)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is ColorComboBoxCtrl)
            {
                ((ColorComboBoxCtrl)_component).ValueChanged += new EventHandler(control_Click);
            }
            ApplyEnabled(_component);
            ApplyVisible(_component);
            // Lets the group drop this member through component_Disposed when the member is
            // disposed.
            _component.Disposed += new EventHandler(component_Disposed);
        }

        /// <summary>
        /// Moves each member here by unhooking the other group's click and Disposed handlers and
        /// then calling Add, which applies this group's enabled and visible values. The other
        /// group's array is left as it was.
        /// </summary>
        public void Add(CommandComponent _component)
        {
            foreach (Component component in _component.componentList)
            {
                _component.RemoveClickEventHandler(component);
                
                component.Disposed -= new EventHandler(_component.component_Disposed);
                Add(component);
            }
        }

        /// <summary>
        /// Keeps members not listed in the other group and hands the matching ones back to it,
        /// together with their Disposed and click wiring. For example, this group [A,B,C] and the
        /// other [B] leave this group with [A,C], and clicks on B then raise the other group's
        /// Execute. Enabled and visible values are not applied again.
        /// </summary>
        public void Remove(CommandComponent _component)
        {
            List<Component> newList = new List<Component>();
            foreach (Component component in componentList)
            {
                if (Array.IndexOf(_component.componentList, component) < 0)
                {
                    newList.Add(component);
                    continue;
                }
                component.Disposed -= new EventHandler(component_Disposed);
                component.Disposed += new EventHandler(_component.component_Disposed);
                RemoveClickEventHandler(component);
                _component.AddClickEventHandler(component);
            }
            componentList = newList.ToArray();
        }

        /// <summary>
        /// Unhooks clicks and Disposed hooks for every member; the members keep whatever enabled
        /// and visible values they last received.
        /// </summary>
        public void Clear()
        {
            foreach (Component component in componentList)
            {
                if (component is Button)
                {
                    (component as Button).Click -= new EventHandler(control_Click);
                }
                else if (component is ToolStripButton)
                {
                    (component as ToolStripButton).Click -= new EventHandler(control_Click);
                }
                else if (component is MenuItem)
                {
                    (component as MenuItem).Click -= new EventHandler(control_Click);
                }
                else if (component is ToolStripMenuItem)
                {
                    (component as ToolStripMenuItem).Click -= new EventHandler(control_Click);
                }
                else if (component is ColorComboBoxCtrl)
                {
                    (component as ColorComboBoxCtrl).ValueChanged -= new EventHandler(control_Click);
                }
                component.Disposed -= new EventHandler(component_Disposed);
            }
            componentList = new Component[0];
        }

        /// <summary>
        /// Unhooks the sender first, then removes it from the array if it is still a member.
        /// </summary>
        private void component_Disposed(object sender, EventArgs e)
        {
            if (sender is Button)
            {
                (sender as Button).Click -= new EventHandler(control_Click);
            }
            else if (sender is ToolStripButton)
            {
                (sender as ToolStripButton).Click -= new EventHandler(control_Click);
            }
            else if (sender is MenuItem)
            {
                (sender as MenuItem).Click -= new EventHandler(control_Click);
            }
            else if (sender is ToolStripMenuItem)
            {
                (sender as ToolStripMenuItem).Click -= new EventHandler(control_Click);
            }
            else if (sender is ColorComboBoxCtrl)
            {
                (sender as ColorComboBoxCtrl).ValueChanged -= new EventHandler(control_Click);
            }

            (sender as Component).Disposed -= new EventHandler(component_Disposed);

            if (Array.IndexOf(componentList, sender) < 0) return;
            // Copies the remaining members into an array one shorter. For example, [A,B,C] with B
            // disposed gives [A,C].
            Component[] newList = new Component[componentList.Length - 1];
            int ni = 0;
            for (int ci = 0; ci < componentList.Length; ci++)
            {
                if (componentList[ci] != sender)
                {
                    // Guards against writing past the new array; when this is hit, the list stays
                    // unchanged.
                    if (ni >= newList.Length)
                    {
                        return;
                    }
                    newList[ni] = componentList[ci];
                    ni++;
                }
            }
            componentList = newList;
        }

        /// <summary>
        /// The sender is ignored, so every wired member triggers the same Execute.
        /// </summary>
        private void control_Click(object sender,EventArgs e)
        {
            if(Execute != null)
            {
                Execute(this,EventArgs.Empty);
            }
        }

        /// <summary>
        /// The type list here is repeated inline in Add, Clear and component_Disposed; a new member
        /// type has to be added in all of these places to stay wired consistently.
        /// </summary>
        private void AddClickEventHandler(Component _component)
        {
            if (_component is Button)
            {
                ((Button)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is ToolStripButton)
            {
                ((ToolStripButton)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is MenuItem)
            {
                ((MenuItem)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is ColorComboBoxCtrl)
            {
                ((ColorComboBoxCtrl)_component).ValueChanged += new EventHandler(control_Click);
            }
        }

        private void RemoveClickEventHandler(Component _component)
        {
            if (_component is Button)
            {
                ((Button)_component).Click -= new EventHandler(control_Click);
            }
            else if (_component is ToolStripButton)
            {
                ((ToolStripButton)_component).Click -= new EventHandler(control_Click);
            }
            else if (_component is MenuItem)
            {
                ((MenuItem)_component).Click -= new EventHandler(control_Click);
            }
            else if (_component is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)_component).Click -= new EventHandler(control_Click);
            }
            else if (_component is ColorComboBoxCtrl)
            {
                ((ColorComboBoxCtrl)_component).ValueChanged -= new EventHandler(control_Click);
            }
        }

        /// <summary>
        /// Unlike the checked group, this sets Control.Enabled whether or not the handle exists.
        /// </summary>
        private void ApplyEnabled(Component _component)
        {
            if (_component is Control)
            {
                ((Control)_component).Enabled = enabled;
            }
            else if (_component is ToolStripButton)
            {
                ((ToolStripButton)_component).Enabled = enabled;
            }
            else if (_component is MenuItem)
            {
                ((MenuItem)_component).Enabled = enabled;
            }
            else if(_component is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)_component).Enabled = enabled;
            }
            else if(_component is ColorComboBoxCtrl)
            {
                ((ColorComboBoxCtrl)_component).Enabled = enabled;
            }
        }

        private void ApplyVisible(Component _component)
        {
            if (_component is Control)
            {
                ((Control)_component).Visible = visible;
            }
            else if (_component is ToolStripButton)
            {
                ((ToolStripButton)_component).Visible = visible;
            }
            else if (_component is MenuItem)
            {
                ((MenuItem)_component).Visible = visible;
            }
            else if (_component is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)_component).Visible = visible;
            }
            else if (_component is ColorComboBoxCtrl)
            {
                ((ColorComboBoxCtrl)_component).Visible = visible;
            }
        }
    }

	/// <summary>
	/// Offers the designer's Button, ToolStripButton, ToolBarButton and ToolStripMenuItem
	/// components. On OK the designer assigns the selection through the Components setter; on
	/// cancel the current array is returned unchanged.
	/// </summary>
	internal class ControlSelectingEditor : UITypeEditor
	{
		public ControlSelectingEditor() : base()
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			// There is no try/catch here, so a failed cast or a null container goes straight back
			// to the designer.
			CommandComponent component = (CommandComponent)context.Instance;
			List<Component> list = new List<Component>();
			foreach (IComponent c in context.Container.Components)
			{
				if (c is Button || c is ToolStripButton || c is ToolBarButton || c is ToolStripMenuItem )
				{
					list.Add((Component)c);
				}
			}

		
			ControlSelectingForm form = new ControlSelectingForm();
			form.Initialize(list.ToArray());
            form.SelectedComponents = component.Components;

            if (form.ShowDialog() == DialogResult.OK)
            {
                return form.SelectedComponents;
            }
            else
            {
                return component.Components;
            }
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
