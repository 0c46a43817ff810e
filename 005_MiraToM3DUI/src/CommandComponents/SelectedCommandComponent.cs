/*
 * Keeps one selected value of type T in step across several WinForms selector controls: radio
 * button sets, checked menu items, tab pages and combo boxes. Each SelectedComponentGroup ties one
 * set of controls to a list of values by position, reads and writes the selection through those
 * controls, and raises Execute when the user changes it. SelectedCommandComponent holds a list of
 * groups and the shared selected value. When any group raises Execute, it copies the value into
 * every other group and then raises its own Execute. Enabled state, visible state and per-value
 * enabled flags are stored on the component and applied to each group as it is added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model;

namespace MiraTo.M3DUI.CommandComponents
{
	#region SelectedComponentGroup<T>

	/// <summary>
	/// Ties one set of controls to a list of values by position, so control i stands for values[i].
	/// componentType chooses the branch every member takes: RadioButton, ToolStripMenuItem,
	/// TabControl for tab pages, or ComboBox.
	/// </summary>
	internal class SelectedComponentGroup<T> : IDisposable
	{
		/// <summary>
		/// Controls in value order. A combo box group adds nothing here, and the combo box's item
		/// index stands for the position instead.
		/// </summary>
		private List<Component> components = new List<Component>();
		private Type componentType;
		/// <summary>
		/// The owning TabControl, the combo box, or the parent menu item when the group is built
		/// from a drop-down. It stays null for radio buttons and for plain menu item arrays, and
		/// Enabled and Visible test it for null.
		/// </summary>
		private Component parentComponent;
		private List<T> values = new List<T>();
		private bool enabled = true;
		/// <summary>
		/// Per-value enabled flags, kept apart from the group-wide flag so that enabling the group
		/// again restores each control's own state instead of enabling every control.
		/// </summary>
		private List<bool> componentEnables = new List<bool>();

		public event EventHandler Execute;

		/// <summary>
		/// Every public constructor chains here. It fills values and starts one true flag per
		/// value, so both lists line up with the controls index by index.
		/// </summary>
		private SelectedComponentGroup(T[] _values)
		{
			values.AddRange(_values);
			for (int i = 0; i < _values.Length; i++)
				componentEnables.Add(true);
		}

		public SelectedComponentGroup(RadioButton[] _radioButtons, T[] _values)
			: this(_values)
		{
			// Equal lengths are what make the index mapping between controls and values hold.
			if (_radioButtons.Length != _values.Length)
				throw new ArgumentException("_values");

			this.componentType = typeof(RadioButton);
			this.components.AddRange(_radioButtons);

			bool checkSelected = false;
			for (int i = 0; i < _radioButtons.Length; i++)
			{
				RadioButton radioButton = _radioButtons[i];
				radioButton.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
				if (radioButton.Checked)
					checkSelected = true;
			}

			// When no button is checked, the first one is checked so that SelectedValue has a
			// definite answer. The handler is detached around this so that building the group
			// raises no Execute.
			if (!checkSelected)
			{
				_radioButtons[0].CheckedChanged -= new EventHandler(radioButton_CheckedChanged);
				_radioButtons[0].Checked = true;
				_radioButtons[0].CheckedChanged += new EventHandler(radioButton_CheckedChanged);
			}
		}

		public SelectedComponentGroup(ToolStripMenuItem[] _menuItems, T[] _values)
			: this(_values)
		{
			if (_menuItems.Length != _values.Length)
				throw new ArgumentException("_values");

			this.componentType = typeof(ToolStripMenuItem);

			InitializeMenuItemGroup(_menuItems, _values);
		}

		/// <summary>
		/// Uses the parent's drop-down items as the group. Each drop-down item is cast to
		/// ToolStripMenuItem, so any other item type makes the cast throw.
		/// </summary>
		public SelectedComponentGroup(ToolStripMenuItem _parentMenuItem, T[] _values)
			: this(_values)
		{
			if (_parentMenuItem.DropDownItems.Count != _values.Length)
				throw new ArgumentException("_values");

			this.componentType = typeof(ToolStripMenuItem);
			this.parentComponent = _parentMenuItem;

			ToolStripMenuItem[] items = new ToolStripMenuItem[_parentMenuItem.DropDownItems.Count];
			for (int i = 0; i < items.Length; i++)
				items[i] = (ToolStripMenuItem)_parentMenuItem.DropDownItems[i];

			InitializeMenuItemGroup(items, _values);
		}

		/// <summary>
		/// Hooks Click rather than CheckedChanged, because the click handler moves the check mark
		/// itself through SelectedValue. Checking the first item when none is checked therefore
		/// raises nothing.
		/// </summary>
		private void InitializeMenuItemGroup(ToolStripMenuItem[] _menuItems, T[] _values)
		{
			this.components.AddRange(_menuItems);

			bool checkSelected = false;
			for (int i = 0; i < _menuItems.Length; i++)
			{
				ToolStripMenuItem menuItem = _menuItems[i];
				menuItem.Click += new EventHandler(toolStripMenuItem_Click);
				if (menuItem.Checked)
					checkSelected = true;
			}

			if (!checkSelected)
				_menuItems[0].Checked = true;
		}

		/// <summary>
		/// All pages must share one parent, which is taken as the TabControl. The group listens on
		/// that control rather than on the pages, and its Selecting handler can cancel a switch to
		/// a disabled page.
		/// </summary>
		public SelectedComponentGroup(TabPage[] _tabPages, T[] _values)
			: this(_values)
		{
			if (_tabPages.Length != _values.Length)
				throw new ArgumentException("_values");
			for (int i = 1; i < _tabPages.Length; i++)
				if (_tabPages[i].Parent != _tabPages[0].Parent)
					throw new ArgumentException("_tabPages");
			this.componentType = typeof(TabControl);

			TabControl tabControl = (TabControl)_tabPages[0].Parent;
			this.parentComponent = tabControl;

			for (int i = 0; i < _tabPages.Length; i++)
			{
				TabPage tabPage = _tabPages[i];
				this.components.Add(tabPage);
			}
			tabControl.Selected += new TabControlEventHandler(tabControl_Selected);
			tabControl.Selecting += new TabControlCancelEventHandler(tabControl_Selecting);
		}

		public SelectedComponentGroup(ComboBox _comboBox, T[] _values)
			: this(_values)
		{
			if (_comboBox.Items.Count != _values.Length)
				throw new ArgumentException("_values");

			this.componentType = typeof(ComboBox);

			this.parentComponent = _comboBox;

			// The first item is chosen before the handler is attached, so this default selection
			// raises no Execute.
			if (_comboBox.SelectedIndex < 0)
				_comboBox.SelectedIndex = 0;

			_comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
		}

		/// <summary>
		/// Detaches the handlers found through each stored control, then empties the list.
		/// </summary>
		public void Dispose()
		{
			foreach (Component component in this.components)
			{
				if (component is RadioButton)
				{
					((RadioButton)component).CheckedChanged -= new EventHandler(radioButton_CheckedChanged);
				}
				else if (component is ToolStripMenuItem)
				{
					((ToolStripMenuItem)component).Click -= new EventHandler(toolStripMenuItem_Click);
				}
				else if (component is TabPage)
				{
					TabControl tabControl = (TabControl)((TabPage)component).Parent;
					tabControl.Selected -= new TabControlEventHandler(tabControl_Selected);
					tabControl.Selecting -= new TabControlCancelEventHandler(tabControl_Selecting);
				}
				else if (component is ComboBox)
				{
					((ComboBox)component).SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
				}
			}

			components.Clear();
		}

		/// <summary>
		/// Turns the current control state into a value through its position. For example, with
		/// radio values [10, 20, 30] and the second button checked, selectedIndex becomes 1 and the
		/// result is 20. For radio buttons and menu items, index 0 is used when nothing is checked.
		/// </summary>
		public T SelectedValue
		{
			get
			{
				int selectedIndex = 0;
				if (this.componentType == typeof(RadioButton))
				{
					for (int i = 0; i < this.components.Count; i++)
					{
						if (((RadioButton)this.components[i]).Checked)
						{
							selectedIndex = i;
							break;
						}
					}
				}
				else if (this.componentType == typeof(ToolStripMenuItem))
				{
					for (int i = 0; i < this.components.Count; i++)
					{
						if (((ToolStripMenuItem)this.components[i]).Checked)
						{
							selectedIndex = i;
							break;
						}
					}
				}
				else if (this.componentType == typeof(TabControl))
				{
					TabControl tabControl = (TabControl)this.parentComponent;
					TabPage tabPage = tabControl.SelectedTab;
					selectedIndex = this.components.IndexOf(tabPage);
				}
				else if (this.componentType == typeof(ComboBox))
				{
					ComboBox comboBox = (ComboBox)this.parentComponent;
					selectedIndex = comboBox.SelectedIndex;
				}
				// If the selected tab page is not one of this group's pages, IndexOf returns -1
				// and the list indexer throws.
				return this.values[selectedIndex];
			}
			// Values that are not in the group are ignored. Each branch returns early when the
			// target is already selected, and detaches its change handler around the write so that
			// setting the value from code raises no Execute.
			set
			{
				int index = this.values.IndexOf(value);
				if (index < 0)
					return;
				if (this.componentType == typeof(RadioButton))
				{
					RadioButton radioButton = ((RadioButton)this.components[index]);
					if (radioButton.Checked)
						return;

					radioButton.CheckedChanged -= new EventHandler(radioButton_CheckedChanged);
					radioButton.Checked = true;
					radioButton.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
				}
				else if (this.componentType == typeof(ToolStripMenuItem))
				{
					if (((ToolStripMenuItem)this.components[index]).Checked)
						return;

					// Menu items have no exclusive checking of their own, so every item's Checked
					// is rewritten: true for the target and false for the rest.
					for (int i = 0; i < this.components.Count; i++)
						((ToolStripMenuItem)this.components[i]).Checked = i == index;
				}
				else if (this.componentType == typeof(TabControl))
				{
					TabControl tabControl = (TabControl)this.parentComponent;
					if (this.components[index] == tabControl.SelectedTab)
						return;
					tabControl.Selected -= new TabControlEventHandler(tabControl_Selected);
					tabControl.Selecting -= new TabControlCancelEventHandler(tabControl_Selecting);
					tabControl.SelectedTab = (TabPage)this.components[index];
					tabControl.Selected += new TabControlEventHandler(tabControl_Selected);
					tabControl.Selecting += new TabControlCancelEventHandler(tabControl_Selecting);
				}
				else if (this.componentType == typeof(ComboBox))
				{
					ComboBox comboBox = ((ComboBox)this.parentComponent);
					if (comboBox.SelectedIndex == index)
						return;
					comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
					comboBox.SelectedIndex = index;
					comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
				}
			}
		}

		/// <summary>
		/// Enabling restores each control's stored per-value flag, while disabling turns every
		/// control off. A disabled tab group changes no control here; instead, tabControl_Selecting
		/// cancels page switches while the group flag is false.
		/// </summary>
		public bool Enabled
		{
			set
			{
				this.enabled = value;

				if (this.componentType == typeof(RadioButton))
				{
					if (this.enabled)
					{
						for (int i = 0; i < this.components.Count; i++)
						{
							((RadioButton)this.components[i]).Enabled = this.componentEnables[i];
						}
					}
					else
					{
						foreach (Component component in this.components)
							((RadioButton)component).Enabled = false;
					}
				}
				else if (this.componentType == typeof(ToolStripMenuItem))
				{
					if (this.enabled)
					{
						if (this.parentComponent != null)
							((ToolStripMenuItem)this.parentComponent).Enabled = true;
						for (int i = 0; i < this.components.Count; i++)
						{
							((ToolStripMenuItem)this.components[i]).Enabled = this.componentEnables[i];
						}
					}
					else
					{
						// With a parent menu item, disabling only the parent shuts off the whole
						// drop-down and leaves the children's own Enabled values untouched.
						if (this.parentComponent != null)
							((ToolStripMenuItem)this.parentComponent).Enabled = false;
						else
						{
							foreach (Component component in this.components)
								((ToolStripMenuItem)component).Enabled = false;
						}
					}
				}
				else if (this.componentType == typeof(TabControl))
				{
					
				}
				else if (this.componentType == typeof(ComboBox))
				{
					((ComboBox)this.parentComponent).Enabled = this.enabled;
				}
			}
		}

		/// <summary>
		/// Shows or hides the whole group. Where there is a parent (menu item, tab control or combo
		/// box), only the parent is toggled.
		/// </summary>
		public bool Visible
		{
			set
			{
				if (this.componentType == typeof(RadioButton))
				{
					foreach (Component component in this.components)
						((RadioButton)component).Visible = value;
				}
				else if (this.componentType == typeof(ToolStripMenuItem))
				{
					if (this.parentComponent != null)
						((ToolStripMenuItem)this.parentComponent).Visible = value;
					else
					{
						foreach (Component component in this.components)
							((ToolStripMenuItem)component).Visible = value;
					}
				}
				else if (this.componentType == typeof(TabControl))
				{
					((TabControl)this.parentComponent).Visible = value;
				}
				else if (this.componentType == typeof(ComboBox))
				{
					((ComboBox)this.parentComponent).Visible = value;
				}
			}
		}

		public T[] Values
		{
			// Returns a copy, so callers cannot change the group's value list.
			get { return this.values.ToArray(); }
		}

		/// <summary>
		/// Unlike the SelectedValue setter, this goes through the controls with their handlers
		/// attached, so Execute follows as it would for user input. Checking a radio button raises
		/// CheckedChanged, PerformClick runs toolStripMenuItem_Click, and setting SelectedIndex
		/// raises SelectedIndexChanged.
		/// </summary>
		public void PerformChangeSelectedValue(T value)
		{
			int index = values.IndexOf(value);
			if (this.componentType == typeof(RadioButton))
			{
				((RadioButton)components[index]).Checked = true;
			}
			else if (this.componentType == typeof(ToolStripMenuItem))
			{
				((ToolStripMenuItem)components[index]).PerformClick();
			}
			else if (this.componentType == typeof(TabControl))
			{
				TabControl tabControl = (TabControl)this.parentComponent;
				TabPage tabPage = (TabPage)components[index];
				if (tabControl.SelectedTab != tabPage)
				{
					tabControl.SelectedTab = tabPage;
					// When the tab control is hidden, Execute is raised here directly instead of
					// waiting for its Selected event.
					if (!tabControl.Visible)
						Execute?.Invoke(this, EventArgs.Empty);
				}
			}
			else if (this.componentType == typeof(ComboBox))
			{
				ComboBox comboBox = (ComboBox)this.parentComponent;
				comboBox.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Always records the flag, so it survives while the whole group is disabled and is applied
		/// when the group is enabled again. It is applied to the control at once only when the
		/// group is enabled. For tabs, the stored flag is enforced in tabControl_Selecting. For a
		/// combo box, the whole box follows the last flag set.
		/// </summary>
		public void SetEnabled(T _value, bool _enabled)
		{
			int index = this.values.IndexOf(_value);
			if (index < 0)
				return;
			this.componentEnables[index] = _enabled;
			if (!this.enabled)
				return;

			if (this.componentType == typeof(RadioButton))
			{
				((RadioButton)this.components[index]).Enabled = _enabled;
			}
			else if (this.componentType == typeof(ToolStripMenuItem))
			{
				((ToolStripMenuItem)this.components[index]).Enabled = _enabled;
			}
			else if (this.componentType == typeof(TabControl))
			{
				
			}
			else if (this.componentType == typeof(ComboBox))
			{
				((ComboBox)this.parentComponent).Enabled = _enabled;
			}
		}

		/// <summary>
		/// Values not in the group are ignored. Tab and combo groups throw NotSupportedException.
		/// </summary>
		public void SetVisible(T _value, bool _visible)
		{
			int index = this.values.IndexOf(_value);
			if (index < 0)
				return;
			if (this.componentType == typeof(RadioButton))
			{
				((RadioButton)this.components[index]).Visible = _visible;
			}
			else if (this.componentType == typeof(ToolStripMenuItem))
			{
				((ToolStripMenuItem)this.components[index]).Visible = _visible;
			}
			else if (this.componentType == typeof(TabControl))
			{
				throw new NotSupportedException();
			}
			else if (this.componentType == typeof(ComboBox))
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// A value that is not in the group makes IndexOf return -1, and the indexer then throws.
		/// </summary>
		public Component GetComponent(T _value)
		{
			int index = this.values.IndexOf(_value);
			return this.components[index];
		}

		public T GetValue(Component _component)
		{
			int index = this.components.IndexOf(_component);
			return this.values[index];
		}

		public bool Contains(Component _component)
		{
			return this.components.Contains(_component);
		}

		/// <summary>
		/// CheckedChanged fires both for the button that loses its check and for the one that gains
		/// it. Only the newly checked button raises Execute, so one user change gives one event.
		/// </summary>
		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton radioButton = ((RadioButton)sender);
			if (!radioButton.Checked)
				return;

			if (this.Execute != null)
				this.Execute(this, EventArgs.Empty);
		}

		/// <summary>
		/// Clicking the item that is already checked does nothing. Otherwise the check mark moves
		/// before Execute, so listeners that read SelectedValue see the new value.
		/// </summary>
		private void toolStripMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			if (menuItem.Checked)
				return;

			int index = this.components.IndexOf(menuItem);
			this.SelectedValue = this.values[index];

			if (this.Execute != null)
				this.Execute(this, EventArgs.Empty);
		}

		private void tabControl_Selected(object sender, TabControlEventArgs e)
		{
			// A page of the same tab control that is not in this group selects no value.
			if (this.Execute != null && this.components.Contains(e.TabPage))
				this.Execute(this, EventArgs.Empty);
		}

		/// <summary>
		/// Cancels the switch when the whole group is disabled, or when the target page's own flag
		/// is false. A page outside the group gets index -1 and is held back only by the group
		/// flag.
		/// </summary>
		private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
		{
			if (!this.enabled)
				e.Cancel = true;
			int index = this.components.IndexOf(e.TabPage);
			if (index >= 0 && !this.componentEnables[index])
				e.Cancel = true;
		}

		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.Execute != null)
				this.Execute(this, EventArgs.Empty);
		}
	}

	#endregion

	#region SelectedCommandComponent<T>

	/// <summary>
	/// Designer component that owns the shared selected value and keeps every attached group
	/// showing it.
	/// </summary>
	public class SelectedCommandComponent<T> : Component, ICommandComponent
	{
		#region Parameters
		/// <summary>
		/// Created in InitializeComponent and disposed in Dispose(bool).
		/// </summary>
		private System.ComponentModel.Container components = null;

		public event EventHandler Execute;
		/// <summary>
		/// Raised only for radio button clicks and carries the clicked button's value. Execute, by
		/// contrast, follows any selection change.
		/// </summary>
		public event EventHandler<MD3EventArgs<T>> Click;
		public event EventHandler EnabledChanged;

		private List<SelectedComponentGroup<T>> componentGroups = new List<SelectedComponentGroup<T>>();
		private T selectedValue;
		/// <summary>
		/// Tells a value set by the caller apart from default(T). InitializeGroup uses it to decide
		/// whether the first group takes the stored value or supplies its own.
		/// </summary>
		private bool selectedValueInitialized = false;
		private List<RadioButton> radioButtons = new List<RadioButton>();
		private bool visible = true;
		private bool enabled = true;
		/// <summary>
		/// Per-value enabled flags remembered here, so that groups added later receive them in
		/// InitializeGroup.
		/// </summary>
		private Dictionary<T, bool> valueEnabled = new Dictionary<T, bool>();
		/// <summary>
		/// Values hidden one by one through SetVisible. Visible skips them, so showing the
		/// component does not bring them back.
		/// </summary>
		private List<T> invisibleValues = new List<T>();
		#endregion

		#region Constructor
		public SelectedCommandComponent(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public SelectedCommandComponent()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Unsubscribes from and disposes each group and detaches the radio button Click handlers,
		/// then runs the base dispose.
		/// </summary>
		public void Dispose()
		{
			foreach (SelectedComponentGroup<T> group in componentGroups)
			{
				group.Execute -= new EventHandler(component_Execute);
				group.Dispose();
			}
			this.componentGroups.Clear();

			this.radioButtons.ForEach(r => r.Click -= new EventHandler(RadioButton_Click));
			this.radioButtons.Clear();

			base.Dispose();
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region public property
		public T SelectedValue
		{
			get { return this.selectedValue; }
			// Pushes the value into every group, and groups that do not hold the value leave their
			// controls unchanged. Setting the initialized flag makes a first group added later
			// adopt this value.
			set
			{
				this.selectedValueInitialized = true;

				this.selectedValue = value;
				foreach (SelectedComponentGroup<T> group in this.componentGroups)
				{
					group.SelectedValue = this.selectedValue;
				}
			}
		}

		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				// Groups receive the value every time, but EnabledChanged is raised only on a real
				// change.
				bool changed = this.enabled != value;
				this.enabled = value;

				foreach (SelectedComponentGroup<T> group in this.componentGroups)
				{
					group.Enabled = this.enabled;
				}

				if (changed)
					EnabledChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool Visible
		{
			get { return this.visible; }
			set
			{
				this.visible = value;

				// With nothing hidden individually, whole groups are toggled. Otherwise each value
				// not in invisibleValues is set one by one, so individually hidden values stay
				// hidden.
				if (this.invisibleValues.Count <= 0)
				{
					foreach (SelectedComponentGroup<T> group in this.componentGroups)
					{
						group.Visible = visible;
					}
				}
				else
				{
					foreach (T item in this.Values)
					{
						if (this.invisibleValues.Contains(item))
							continue;

						foreach (SelectedComponentGroup<T> group in this.componentGroups)
						{
							group.SetVisible(item, visible);
						}
					}
				}
			}
		}

		/// <summary>
		/// Union of all group values in first-seen order, with duplicates dropped. For example,
		/// groups [A, B] and [B, C] give [A, B, C].
		/// </summary>
		public T[] Values
		{
			get
			{
				List<T> values = new List<T>();
				foreach (SelectedComponentGroup<T> group in this.componentGroups)
				{
					foreach (T value in group.Values)
					{
						if (!values.Contains(value))
							values.Add(value);
					}
				}
				return values.ToArray();
			}
		}
		#endregion

		#region public method
		/// <summary>
		/// One control per group, in group order, all standing for the same value.
		/// </summary>
		public Component[] GetComponents(T value)
		{
			List<Component> components = new List<Component>();
			this.componentGroups.ForEach(g => components.Add(g.GetComponent(value)));
			return components.ToArray();
		}

		#region AddControl
		/// <summary>
		/// Also hooks Click to feed the Click event, and keeps the buttons so Dispose can detach
		/// that handler.
		/// </summary>
		public void AddControl(RadioButton[] buttons, params T[] values)
		{
			SelectedComponentGroup<T> group = new SelectedComponentGroup<T>(buttons, values);
			this.InitializeGroup(group, values);
			foreach (RadioButton radioButton in buttons)
			{
				radioButton.Click += new EventHandler(RadioButton_Click);
			}
			this.radioButtons.AddRange(buttons);
		}

		public void AddControl(ComboBox comboBox, params T[] values)
		{
			SelectedComponentGroup<T> group = new SelectedComponentGroup<T>(comboBox, values);
			this.InitializeGroup(group, values);
		}

		public void AddControl(ToolStripMenuItem parentItem, T[] values)
		{
			SelectedComponentGroup<T> group = new SelectedComponentGroup<T>(parentItem, values);
			this.InitializeGroup(group, values);
		}

		public void AddControl(ToolStripMenuItem[] items, T[] values)
		{
			SelectedComponentGroup<T> group = new SelectedComponentGroup<T>(items, values);
			this.InitializeGroup(group, values);
		}

		public void AddControl(TabPage[] tabPages, params T[] values)
		{
			SelectedComponentGroup<T> group = new SelectedComponentGroup<T>(tabPages, values);
			this.InitializeGroup(group, values);
		}

		/// <summary>
		/// Takes over the other component's groups: each is detached from the other's handler, then
		/// attached here through InitializeGroup, which also forces this component's selected value
		/// and its enabled and visible state onto it. The other component keeps the groups in its
		/// own list.
		/// </summary>
		public void AddCommandComponent(SelectedCommandComponent<T> commandComponent)
		{
			foreach (SelectedComponentGroup<T> componentGroup in commandComponent.componentGroups)
			{
				componentGroup.Execute -= new EventHandler(commandComponent.component_Execute);
				InitializeGroup(componentGroup, componentGroup.Values);
			}
		}

		/// <summary>
		/// Reverses AddCommandComponent, but only for the groups this component actually holds;
		/// each of those gets the other component's handler again.
		/// </summary>
		public void RemoveCommandComponent(SelectedCommandComponent<T> commandComponent)
		{
			foreach (SelectedComponentGroup<T> componentGroup in commandComponent.componentGroups)
			{
				if (this.componentGroups.Remove(componentGroup))
				{
					componentGroup.Execute -= new EventHandler(component_Execute);
					componentGroup.Execute += new EventHandler(commandComponent.component_Execute);
				}
			}
		}

		public void SetEnabled(T _value, bool _enabled)
		{
			// Stored even when no group holds the value yet, so a group added later picks it up.
			this.valueEnabled[_value] = _enabled;
			foreach (SelectedComponentGroup<T> group in this.componentGroups)
			{
				group.SetEnabled(_value, _enabled);
			}
		}


		public void SetVisible(T _value, bool _visible)
		{
			foreach (SelectedComponentGroup<T> componentGroup in this.componentGroups)
			{
				componentGroup.SetVisible(_value, _visible);
			}

			// Keeps invisibleValues in step, so the Visible setter leaves hidden values alone.
			if (_visible)
			{
				if (this.invisibleValues.Contains(_value))
					this.invisibleValues.Remove(_value);
			}
			else
			{
				if (!this.invisibleValues.Contains(_value))
					this.invisibleValues.Add(_value);
			}
		}
		#endregion

		/// <summary>
		/// With no groups, the value is stored, and Execute is raised only when it differs from the
		/// current one. With groups, the first group's controls are driven, and its Execute reaches
		/// component_Execute, which updates the stored value, syncs the other groups and raises
		/// Execute.
		/// </summary>
		public void PerformChangeSelectedValue(T value)
		{
			if (this.componentGroups.Count <= 0)
			{
				if (!value.Equals(this.selectedValue))
				{
					this.selectedValue = value;
					if (this.Execute != null)
						this.Execute(this, EventArgs.Empty);
				}
			}
			else
			{
				this.componentGroups[0].PerformChangeSelectedValue(value);
			}
		}
		#endregion

		#region private method
		/// <summary>
		/// The first group either takes a value set earlier by the caller or supplies its own
		/// initial selection. For example, with no value set and the second of three radio buttons
		/// checked, selectedValue becomes values[1]. Later groups always follow the stored value.
		/// After subscribing, the group gets this component's visibility, enabled state and stored
		/// per-value flags.
		/// </summary>
		private void InitializeGroup(SelectedComponentGroup<T> group, T[] values)
		{
			if (this.componentGroups.Count <= 0)
			{
				if (selectedValueInitialized)
				{
					group.SelectedValue = this.selectedValue;
				}
				else
				{
					this.selectedValue = group.SelectedValue;
					this.selectedValueInitialized = true;
				}
			}
			else
			{
				group.SelectedValue = this.selectedValue;
			}

			group.Execute += new EventHandler(component_Execute);
			this.componentGroups.Add(group);

			group.Visible = this.visible;
			group.Enabled = this.enabled;

			foreach (T value in values)
			{
				if (this.valueEnabled.ContainsKey(value))
				{
					group.SetEnabled(value, valueEnabled[value]);
				}
			}
		}

		/// <summary>
		/// Reads the new value from the group that changed and pushes it into every other group;
		/// the sender already shows it. The group setters detach their handlers, so this push does
		/// not raise Execute again.
		/// </summary>
		private void component_Execute(object sender, EventArgs e)
		{
			SelectedComponentGroup<T> group = (SelectedComponentGroup<T>)sender;
			this.selectedValue = group.SelectedValue;
			foreach (SelectedComponentGroup<T> g in this.componentGroups)
			{
				if (g != group)
				{
					g.SelectedValue = this.selectedValue;
				}
			}

			if (Execute != null)
				Execute(this, EventArgs.Empty);
		}

		private void RadioButton_Click(object sender, EventArgs e)
		{
			if (this.Click != null)
			{
				Component component = (Component)sender;
				// Finds the first group holding the clicked button and maps the button to its
				// value.
				T value = this.componentGroups.Where(g => g.Contains(component)).First().GetValue(component);

				this.Click(this, new MD3EventArgs<T>(value));
			}
		}
		#endregion
	}

	#endregion
}
