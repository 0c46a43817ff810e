/*
 * Keeps one selected index in step across groups of radio buttons, combo boxes, drop-down menu
 * items, menu item arrays and tab pages. Choosing an entry in any registered group selects the
 * same position in all the others and raises Execute. Each AddControl overload records
 * item-to-position lookups, hooks the click or selection events, and then pushes the current
 * index, enabled state and visible state onto the new controls. User actions flow through the
 * event handlers into index, and UpdateSelectedIndex then copies it to every entry in the controls
 * list. Enabled and Visible apply to whole groups, while SetEnabled can disable single positions.
 */
using System;
using System.Windows.Forms;

using System.ComponentModel;
using System.Collections.Generic;

namespace MiraTo.M3DUI.CommandComponents
{
	/// <summary>
	/// インデックス付きコマンドコンポーネント
	/// </summary>
	[Obsolete("SelectedCommandComponentを使用してください")]
	public class IndexedCommandComponent : System.ComponentModel.Component, ICommandComponent
	{
		// Methods
		public IndexedCommandComponent(IContainer container)
		{
			// Registering with the container means the container's disposal also disposes this
			// component.
			container.Add(this);
			this.InitializeComponent();
		}

		public IndexedCommandComponent()
		{
			this.InitializeComponent();
		}

		public void AddControl(RadioButton[] _radioButtons)
		{
			for (int i = 0; i < _radioButtons.Length; i++)
			{
				// Position in the array becomes the index. A button registered twice keeps only
				// its latest position, because the table entry is overwritten.
				this.radioIndexTable[_radioButtons[i]] = i;
				_radioButtons[i].Click += new System.EventHandler(this.radioButton_Click);
			}
			// The whole array is stored as one entry, so ApplyEnabledByIndex and
			// UpdateSelectedIndex address its buttons by array position.
			this.controls.Add(_radioButtons);
			// UpdateSelectedIndex checks the button at the current index, so the array must have
			// more than Index elements or the indexer throws.
			this.UpdateSelectedIndex();
			this.ApplyEnabled(_radioButtons);
			this.ApplyVisible(_radioButtons);
		}

		public void AddControl(ComboBox _comboBox)
		{
			_comboBox.SelectedIndexChanged += new System.EventHandler(this._comboBox_SelectedIndexChanged);
			this.controls.Add(_comboBox);
			// The change handler is already attached here. If the combo's selection differs from
			// index, this assignment raises SelectedIndexChanged, which stores the same index and
			// raises Execute.
			_comboBox.SelectedIndex = this.index;
			this.UpdateSelectedIndex();
			this.ApplyEnabled(_comboBox);
			this.ApplyVisible(_comboBox);
		}
		
		public void AddControl(ToolStripMenuItem _parentItem)
		{
			for(int i=0; i<_parentItem.DropDownItems.Count; i++)
			{
				// Every drop-down item must be a ToolStripMenuItem; a separator or any other item
				// type makes this cast throw.
				ToolStripMenuItem item = (ToolStripMenuItem)_parentItem.DropDownItems[i];
				this.menuIndexTable[item] = i;
				item.Click += new EventHandler(this.menuItem_Click);
			}
			this.controls.Add(_parentItem);
			this.UpdateSelectedIndex();
			this.ApplyEnabled(_parentItem);
			this.ApplyVisible(_parentItem);
		}
		
		public void AddControl(ToolStripMenuItem[] _items)
		{
			for(int i=0; i<_items.Length; i++)
			{
				this.menuIndexTable[_items[i]] = i;
				_items[i].Click += new EventHandler(this.menuItem_Click);
			}
			this.controls.Add(_items);
			this.UpdateSelectedIndex();
			this.ApplyEnabled(_items);
			this.ApplyVisible(_items);
		}

		public void AddControl(TabPage _tabPage, int _index)
		{
			// Add throws if the same page is registered twice. The given index, not the page's tab
			// position, is the number that selection maps to.
			this.pageIndexTable.Add(_tabPage, _index);
			// The page must already sit inside a TabControl, otherwise the cast fails or
			// tabControl is null.
			TabControl tabControl = (TabControl)_tabPage.Parent;
			// Several pages of one TabControl share a single entry in controls, so its events are
			// hooked only once.
			if (!this.controls.Contains(tabControl))
			{
				tabControl.Selected += new TabControlEventHandler(this._tabControl_Selected);
				tabControl.Selecting += new TabControlCancelEventHandler(this._tabControl_Selecting);
				this.controls.Add(tabControl);
			}
			this.UpdateSelectedIndex();
			// ApplyEnabled has no TabControl branch; a disabled state takes effect for tabs
			// through _tabControl_Selecting instead.
			this.ApplyEnabled(tabControl);
			this.ApplyVisible(tabControl);
		}

		/// <summary>
		/// Sets the group-wide enabled flag on the given group, then re-applies the per-position
		/// flags across all registered groups.
		/// </summary>
		private void ApplyEnabled(object _control)
		{
			if(_control is RadioButton[])
			{
				foreach (RadioButton control in (RadioButton[])_control)
				{
					control.Enabled = this.enabled;
				}
			}
			else if(_control is ComboBox)
			{
				((ComboBox)_control).Enabled = this.enabled;
			}
			else if(_control is ToolStripMenuItem)
			{
				((ToolStripMenuItem)_control).Enabled = this.enabled;
			}
			else if(_control is ToolStripMenuItem[])
			{
				foreach (ToolStripMenuItem item in ((ToolStripMenuItem[])_control))
				{
					item.Enabled = this.enabled;
				}
			}
			this.ApplyEnabledByIndex();
		}

		private void ApplyEnabledByIndex()
		{
			// When the whole component is disabled, the per-position table is ignored and every
			// item stays disabled; when it is enabled, the table decides item by item.
			if (!this.Enabled)
			{
				return;
			}
			foreach (object control in this.controls)
			{
				if (control is RadioButton[])
				{
					RadioButton[] buttonArray2 = (RadioButton[])control;
					for (int i = 0; i < buttonArray2.Length; i++)
					{
						// Example: after SetEnabled(2, false) the third button is disabled and the
						// others stay enabled.
						buttonArray2[i].Enabled = this.GetEnabled(i);
					}
				}
				else if (!(control is ComboBox))
				{
					if (control is ToolStripMenuItem)
					{
						ToolStripMenuItem item = (ToolStripMenuItem)control;
						for (int j = 0; j < item.DropDownItems.Count; j++)
						{
							item.DropDownItems[j].Enabled = this.GetEnabled(j);
						}
					}
					else if (control is ToolStripMenuItem[])
					{
						ToolStripMenuItem[] itemArray = (ToolStripMenuItem[])control;
						for (int k = 0; k < itemArray.Length; k++)
						{
							itemArray[k].Enabled = this.GetEnabled(k);
						}
					}
				}
			}
		}

		private void ApplyVisible(object _control)
		{
			RadioButton[] buttonArray;
			ToolStripMenuItem[] itemArray;
			if(_control is RadioButton[])
			{
				buttonArray = (RadioButton[])_control;
				foreach (RadioButton button in buttonArray)
				{
					button.Visible = this.visible;
				}
				return;
			}
			if (_control is ComboBox)
			{
				((ComboBox)_control).Visible = this.visible;
				return;
			}
			if (_control is ToolStripMenuItem)
			{
				((ToolStripMenuItem)_control).Visible = this.visible;
				return;
			}
			if (_control is ToolStripMenuItem[])
			{
				itemArray = (ToolStripMenuItem[])_control;
				foreach (ToolStripMenuItem item in itemArray)
				{
					item.Visible = this.visible;
				}
				return;
			}
			if (_control is TabControl)
			{
				((TabControl)_control).Visible = this.visible;
				return;
			}
		}

		private bool GetEnabled(int _index)
		{
			// Positions never passed to SetEnabled count as enabled.
			return ((!this.enabledTable.ContainsKey(_index) || this.enabledTable[_index]) );
		}
		
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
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
		
		#region コンポーネント デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void menuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			if (!this.menuIndexTable.ContainsKey(item))
			{
				// A click from an item without a recorded position throws rather than selecting an
				// unknown index.
				throw new InvalidOperationException();
			}
			this.index = this.menuIndexTable[item];
			this.UpdateSelectedIndex();
			if (this.Execute != null)
			{
				this.Execute(this, EventArgs.Empty);
			}
		}

		private void radioButton_Click(object sender, EventArgs e)
		{
			RadioButton button = (RadioButton)sender;
			if (!this.radioIndexTable.ContainsKey(button))
			{
				throw new InvalidOperationException();
			}
			this.index = this.radioIndexTable[button];
			this.UpdateSelectedIndex();
			if (this.Execute != null)
			{
				this.Execute(this, EventArgs.Empty);
			}
		}

		private void _tabControl_Selected(object sender, TabControlEventArgs e)
		{
			TabControl tabControl = (TabControl)sender;
			// Pages not registered through AddControl(TabPage, int) can still be selected, but
			// they leave index unchanged and raise no Execute.
			if (this.pageIndexTable.ContainsKey(tabControl.SelectedTab))
			{
				this.index = this.pageIndexTable[tabControl.SelectedTab];
				this.UpdateSelectedIndex();
				if (this.Execute != null)
				{
					this.Execute(this, EventArgs.Empty);
				}
			}
		}

		private void _tabControl_Selecting(object sender, TabControlCancelEventArgs e)
		{
			if (!this.enabled)
			{
				// Cancelling here is how a disabled component blocks tab switching, since the tab
				// control itself is never disabled.
				e.Cancel = true;
			}
		}

		private void _comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox item = (ComboBox)sender;
			// SelectedIndex is -1 when the combo has no selection, and that value is stored as
			// index as well.
			this.index = item.SelectedIndex;
			this.UpdateSelectedIndex();
			if (this.Execute != null)
			{
				this.Execute(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Pushes index to every registered group. Assigning SelectedIndex or SelectedTab here can
		/// raise those controls' own change events, which re-enter the handlers with the same
		/// index.
		/// </summary>
		private void UpdateSelectedIndex()
		{
			foreach (object registeredControl in this.controls)
			{
				if (registeredControl is RadioButton[])
				{
					((RadioButton[]) registeredControl)[this.Index].Checked = true;
				}
				else if (registeredControl is ComboBox)
				{
					((ComboBox) registeredControl).SelectedIndex = this.index;
				}
				else if (registeredControl is ToolStripMenuItem)
				{
					// Only the entry whose position equals index is checked; an index outside the
					// range leaves every menu entry unchecked.
					ToolStripMenuItem	item = (ToolStripMenuItem) registeredControl;
					for (int i=0; i<item.DropDownItems.Count; i++)
					{
						((ToolStripMenuItem)item.DropDownItems[i]).Checked = (i == this.index);
					}
				}
				else if (registeredControl is ToolStripMenuItem[])
				{
					ToolStripMenuItem[] items = (ToolStripMenuItem[]) registeredControl;
					for (int i=0; i<items.Length; i++)
					{
						items[i].Checked = (i == this.index);
					}
				}
				else if (registeredControl is TabControl)
				{
					TabControl control = (TabControl) registeredControl;
					foreach (TabPage page in control.TabPages)
					{
						// Only a page whose registered index equals index is selected; if no page
						// matches, the tab selection is left as it is.
						if (this.pageIndexTable.ContainsKey(page) && (this.pageIndexTable[page] == this.index))
						{
							control.SelectedTab = page;
						}
					}
				}
			}
		}

		// Properties
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
				// Re-applies the flag to every group; each call also re-runs the per-position
				// pass.
				foreach(object control in this.controls)
				{
					this.ApplyEnabled(control);
				}
			}
		}

		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				// Setting Index in code updates the controls but does not raise Execute directly.
				this.index = value;
				this.UpdateSelectedIndex();
			}
		}
		
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
				foreach (object control in this.controls)
				{
					this.ApplyVisible(control);
				}
			}
		}
		
		// Other Methods
		public void SetEnabled(int _index, bool _enabled)
		{
			// Overwrites any earlier flag for the position. The change takes effect at once,
			// unless the component as a whole is disabled.
			this.enabledTable[_index] = _enabled;
			this.ApplyEnabledByIndex();
		}
		
		// Events
		public event EventHandler Execute;

		// Fields
		private IContainer components; // コンテナ
		
		/// <summary>
		/// Holds one entry per registered group: a RadioButton[], ComboBox, parent
		/// ToolStripMenuItem, ToolStripMenuItem[] or TabControl. The entry's type selects the
		/// branch taken in every Apply and Update method.
		/// </summary>
		private List<object> controls = new List<object>();
		private bool enabled = true;
		/// <summary>
		/// Shared selected position, starting at 0, which UpdateSelectedIndex reads for every
		/// group.
		/// </summary>
		private int index;
		private bool visible = true;
		private Dictionary<RadioButton, int> radioIndexTable = new Dictionary<RadioButton, int>();
		private Dictionary<ToolStripMenuItem, int> menuIndexTable = new Dictionary<ToolStripMenuItem, int>();
		private readonly Dictionary<TabPage, int> pageIndexTable = new Dictionary<TabPage, int>();
		private Dictionary<int, bool> enabledTable = new Dictionary<int, bool>();	// コントロールの使用可能状態を記録する辞書
	}

}
