/*
 * Keeps one checked state in step across a group of check boxes, menu items, tool-strip menu items
 * and ICommandCheckBox components, and raises Execute when that state is set through Checked or a
 * member is clicked. Each member's click handler leads to control_Click, which reads the new state
 * from the sender, writes it to every member through UpdateControlChecked, then fires Execute.
 * Enabled and Visible are pushed to each member when it joins and whenever they are assigned. For
 * a Control whose handle does not exist yet, the checked and enabled values are applied later from
 * its HandleCreated event. A modal design-time editor lets the Components list be picked from the
 * designer's container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.CommandComponents
{
    /// <summary>
    /// The check field holds the state; members only mirror it and are overwritten from it whenever
    /// UpdateControlChecked runs.
    /// </summary>
    public class CheckedCommandComponent : System.ComponentModel.Component, ICommandComponent
    {
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose; nothing in this class adds to
        /// it.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// control_Click writes this field directly rather than going through Checked, so that path
        /// raises Execute itself.
        /// </summary>
        private bool check = false;
        private List<Component> componentList = new List<Component>();

        private bool enabled = true;
        public event EventHandler Execute;
        public event EventHandler EnableChanged;

        [Editor(typeof(CheckedControlSelectingEditor), typeof(UITypeEditor))]
        public Component[] Components
        {
            // Returns a copy, so changing the returned array does not change membership; Enabled
            // and Visible loop over such a copy.
            get{return componentList.ToArray();}
            set
            {
                // The old entries lose their click handlers before clearing, so a component
                // assigned again is subscribed only once.
                foreach (Component component in componentList)
                {
                    RemoveClickEventHandler(component);
                }
                componentList.Clear();
                // A null value throws here, after the old members have already been unsubscribed
                // and the list cleared.
                componentList.AddRange(value);
                foreach(Component component in componentList)
                {
                    AddClickEventHandler(component);
                    // ApplyEnabled skips a Control that has no handle yet; the HandleCreated
                    // subscription below covers that case.
                    ApplyEnabled(component);
                    ApplyVisible(component);

                    Control control = component as Control;
                    if (control != null)
                    {
                        // Controls that already have a handle are not subscribed;
                        // UpdateControlChecked after the loop sets them directly.
                        if (!control.IsHandleCreated)
                        {
                            control.HandleCreated += new EventHandler(Control_HandleCreated);
                        }
                    }
                }
                // One pass after the loop gives every member the current check value, so a newly
                // assigned check box takes this component's state rather than passing its own
                // state in.
                UpdateControlChecked();
            }
        }

        private bool visible = true;

        public bool Checked
        {
            get{return check;}
            set
            {
                // Assigning the current value does nothing. Going from false to true pushes true
                // to every member and raises Execute once; assigning true again is ignored.
                if(check != value)
                {
                    check = value;
                    UpdateControlChecked();
                    if(Execute != null)
                    {
                        Execute(this, EventArgs.Empty);
                    }
                }
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
            
                // The value is pushed to members even when unchanged; only EnableChanged depends
                // on an actual change.
                bool oldEnabled = enabled;
                enabled = value;
                foreach (Component component in Components)
                {
                    ApplyEnabled(component);
                }
                if (oldEnabled != enabled)
                {
                    EnableChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                // There is no change check: each assignment applies visibility to every member
                // again.
                visible = value;
                foreach (Component component in Components)
                {
                    ApplyVisible(component);
                }
            }
        }

        public CheckedCommandComponent(IContainer container)
        {
            // Registering with the container lets the container dispose this component along with
            // its other components.
            container.Add(this);
            InitializeComponent();
        }

        public CheckedCommandComponent()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// Unlike the Components setter, this appends without unsubscribing anything, then
        /// refreshes the checked state of every member, not only the new one.
        /// </summary>
        public void Add(Component _component)
        {
            componentList.Add(_component);
            
            Control control = _component as Control;
            if (control != null)
            {
                if (!control.IsHandleCreated)
                {
                    control.HandleCreated += new EventHandler(Control_HandleCreated);
                }
            }
            AddClickEventHandler(_component);
            ApplyEnabled(_component);
            ApplyVisible(_component);
            UpdateControlChecked();
        }

        /// <summary>
        /// Moves the other group's members into this one: their click handlers and any pending
        /// HandleCreated handlers move from the other group to this one. The other group's list
        /// keeps its entries; only the event wiring moves. The final refresh gives all moved
        /// members this group's state.
        /// </summary>
        public void Add(CheckedCommandComponent _component)
        {
            foreach (Component component in _component.componentList)
            {
                //unregist remote control event handler
                _component.RemoveClickEventHandler(component);
                Control control = component as Control;
                if (control != null)
                {
                    if (!control.IsHandleCreated)
                    {
                        // Delegate removal compares target and method, so a new delegate built on
                        // the other instance's method unhooks the handler that group subscribed.
                        control.HandleCreated -= new EventHandler(_component.Control_HandleCreated);
                        control.HandleCreated += new EventHandler(Control_HandleCreated);
                    }
                }
                //regist local control
                componentList.Add(component);
                AddClickEventHandler(component);
                ApplyEnabled(component);
                ApplyVisible(component);
            }
            UpdateControlChecked();       
        }

        /// <summary>
        /// Reverses the transfer for each of the other group's members that this group holds;
        /// members it does not hold are skipped. The removed members keep their current checked,
        /// enabled and visible values, because nothing is applied from the other group.
        /// </summary>
        public void Remove(CheckedCommandComponent _component)
        {
            foreach (Component component in _component.componentList)
            {
                if (componentList.Remove(component))
                {
                    //unregist remote control event handler
                    _component.RemoveClickEventHandler(component);
                    Control control = component as Control;
                    if (control != null)
                    {
                        if (!control.IsHandleCreated)
                        {
                            control.HandleCreated -= new EventHandler(Control_HandleCreated);
                            control.HandleCreated += new EventHandler(_component.Control_HandleCreated);
                        }
                    }
                    //remove local control
                    RemoveClickEventHandler(component);
                    _component.AddClickEventHandler(component);
                }
            }
        }

        /// <summary>
        /// A check box has already toggled when Click fires, so its Checked value is taken as is;
        /// for menu items the new state is the inverse of the item's current Checked. For example,
        /// with the group checked, a click on a menu item showing true sets check to false, all
        /// members become unchecked and Execute fires. Execute is raised even when the value did
        /// not change, and a sender of another type leaves check as it was.
        /// </summary>
        private void control_Click(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                CheckBox checkBox = (CheckBox)sender;
                check = checkBox.Checked;
            }
            else if (sender is MenuItem)
            {
                MenuItem menuItem = (MenuItem)sender;
                check = !menuItem.Checked;
            }
            else if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem toolMenuItem = (ToolStripMenuItem)sender;
                check = !toolMenuItem.Checked;
            }
            else if (sender is ICommandCheckBox)
            {
                check = ((ICommandCheckBox)sender).Checked;
            }

            UpdateControlChecked();
            if (Execute != null)
            {
                Execute(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only the first matching type is wired. A component of none of these types gets no
        /// handler, so it cannot change the state, though it may still receive enabled and visible
        /// values. ICommandCheckBox is hooked through CheckBoxClick rather than Click.
        /// </summary>
        private void AddClickEventHandler(Component _component)
        {
            if (_component is CheckBox)
            {
                ((CheckBox)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is MenuItem)
            {
                ((MenuItem)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)_component).Click += new EventHandler(control_Click);
            }
            else if (_component is ICommandCheckBox)
            {
                ((ICommandCheckBox)_component).CheckBoxClick += new EventHandler(control_Click);
            }
        }

        /// <summary>
        /// Must match AddClickEventHandler type for type, so that each subscription made there can
        /// be undone here.
        /// </summary>
        private void RemoveClickEventHandler(Component _component)
        {
            if (_component is CheckBox)
            {
                ((CheckBox)_component).Click -= new EventHandler(control_Click);
            }
            else if (_component is MenuItem)
            {
                ((MenuItem)_component).Click -= new EventHandler(control_Click);
            }
            else if (_component is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)_component).Click -= new EventHandler(control_Click);
            }
            else if (_component is ICommandCheckBox)
            {
                ((ICommandCheckBox)_component).CheckBoxClick -= new EventHandler(control_Click);
            }
        }

        /// <summary>
        /// Controls without a handle are skipped and updated later by Control_HandleCreated.
        /// Setting CheckBox.Checked in code does not raise Click, so this loop does not lead back
        /// into control_Click.
        /// </summary>
        private void UpdateControlChecked()
        {
            foreach (Component component in componentList)
            {
                Control control = component as Control;
                if (control == null || control.IsHandleCreated)
                {
                    if (component is CheckBox)
                    {
                        CheckBox checkBox = (CheckBox)component;
                        checkBox.Checked = Checked;
                    }
                    else if (component is MenuItem)
                    {
                        MenuItem menuItem = (MenuItem)component;
                        menuItem.Checked = Checked;
                    }
                    else if (component is ToolStripMenuItem)
                    {
                        ToolStripMenuItem menuItem = (ToolStripMenuItem)component;
                        menuItem.Checked = Checked;
                    }
                    else if (component is ICommandCheckBox)
                    {
                        ICommandCheckBox cmcheckbox = ((ICommandCheckBox)component);
                        cmcheckbox.Checked = Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ApplyEnabled, this applies whether or not a control's handle exists.
        /// </summary>
        private void ApplyVisible(Component component)
        {
            if (component is Control)
            {
                Control control = (Control)component;
                control.Visible = visible;
            }
            else if (component is MenuItem)
            {                
                MenuItem menuItem = (MenuItem)component;
                menuItem.Visible = visible;
            }
            else if (component is ToolStripMenuItem)
            {
                ToolStripMenuItem menuItem = (ToolStripMenuItem)component;
                menuItem.Visible = visible;
            }
        }

        /// <summary>
        /// A Control without a handle is skipped; Control_HandleCreated applies the value once the
        /// handle exists.
        /// </summary>
        private void ApplyEnabled(Component component)
        {
            if (component is Control)
            {
                Control control = (Control)component;
                if (control.IsHandleCreated)
                {
                    control.Enabled = enabled;
                }
            }
            else if (component is MenuItem)
            {
                MenuItem menuItem = (MenuItem)component;
                menuItem.Enabled = enabled;
            }
            else if (component is ToolStripMenuItem)
            {
                ToolStripMenuItem menuItem = (ToolStripMenuItem)component;
                menuItem.Enabled = enabled;
            }
        }

        /// <summary>
        /// Runs when a deferred control's handle is created and refreshes its enabled and visible
        /// values and every member's checked state. The subscription stays in place, so a recreated
        /// handle triggers the same refresh.
        /// </summary>
        private void Control_HandleCreated(object sender, EventArgs e)
        {
            ApplyEnabled((Component)sender);
            ApplyVisible((Component)sender);
            UpdateControlChecked();
        }
    }

    /// <summary>
    /// Offers the designer's CheckBox, MenuItem, ToolStripMenuItem and CheckGroupBox components. On
    /// OK the selection is returned and the designer assigns it through the Components setter; on
    /// cancel the current list is returned unchanged.
    /// </summary>
    internal class CheckedControlSelectingEditor : UITypeEditor
    {
        public CheckedControlSelectingEditor()
            : base()
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // Throws if the edited instance is not a CheckedCommandComponent; the catch below
                // reports that failure.
                CheckedCommandComponent component = (CheckedCommandComponent)context.Instance;
                List<Component> list = new List<Component>();
                foreach (Component c in context.Container.Components)
                {
                   
                    if (c is CheckBox
                        || c is MenuItem
                        || c is ToolStripMenuItem
                        || c is CheckGroupBox
                        )
                    {
                        list.Add(c);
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
            catch (Exception exception)
            {
                // Shows the full exception text and then rethrows, so the designer still sees the
                // failure.
                MessageBox.Show(exception.ToString());
                throw;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
