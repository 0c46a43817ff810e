/*
 * Keeps one selected index into a shared item list and mirrors it into any number of attached
 * ComboBoxes and radio-button groups. Each ComboBox holds the items directly. Each radio-button
 * group is wrapped in a SelectedCommandComponent<object> that covers as many buttons as there are
 * items, and that wrapper is rebuilt whenever the items change. A user choice in either kind of
 * control stores the index, pushes it to every control through UpdateSelectedIndex and raises
 * Execute, while setting Index pushes it without raising Execute. Handlers are detached around
 * programmatic selections so that updates do not loop back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CommandComponents {
    public class ListSelectedCommandComponent : System.ComponentModel.Component, ICommandComponent {

        /// <summary>
        /// Pairs a button array with the command built over it. Command stays null while there are
        /// no items or no buttons.
        /// </summary>
        private class RadioButtons {
            public SelectedCommandComponent<object> Command { get; set; }
            public RadioButton[] Controls { get; set; }
        }

        /// <summary>
        /// Holds ComboBox instances and RadioButtons wrappers, which is why its element type is
        /// object.
        /// </summary>
        private List<object> controls = new List<object>();

        /// <summary>
        /// -1 means no selection.
        /// </summary>
        private int index = -1;
        private bool enabled = true;
        private bool visible = true;
        private List<object> items = new List<object>();

        public ListSelectedCommandComponent() {
            this.InitializeComponent();
        }

        public ListSelectedCommandComponent(IContainer container) {
            container.Add(this);
            this.InitializeComponent();
        }

        public event EventHandler Execute;

        public int Index {
            get { return this.index; }
            // Stored without a range check and without raising Execute. An out-of-range index
            // clears the selection in the controls but stays stored.
            set {
                this.index = value;
                this.UpdateSelectedIndex();
            }
        }

        public bool Enabled {
            get { return this.enabled; }
            set {
                this.enabled = value;
                foreach(var control in this.controls)
                    this.ApplyEnabled(control);
            }
        }

        public bool Visible {
            get { return this.visible; }
            set {
                this.visible = value;
                foreach(var control in this.controls)
                    this.ApplyVisible(control);
            }
        }

        public int ItemCount {
            get { return this.items.Count; }
        }

        public int ControlCount {
            get { return this.controls.Count; }
        }

        /// <summary>
        /// The handler is attached before the items are filled. UpdateSelectedIndex detaches it
        /// around its own write, so adding a control does not raise Execute through it.
        /// </summary>
        public void AddControl(ComboBox _comboBox) {
            _comboBox.SelectedIndexChanged += this.comboBox_SelectedIndexChanged;
            this.controls.Add(_comboBox);
            this.ApplyItems(_comboBox);
            this.UpdateSelectedIndex();
            this.ApplyEnabled(_comboBox);
            this.ApplyVisible(_comboBox);
        }

        public void AddControl(RadioButton[] _radioButtons) {
            var obj = new RadioButtons() { Controls = _radioButtons };
            this.controls.Add(obj);
            // Builds the group's command from the current items before the index is applied to it.
            this.ApplyItems(obj);
            this.UpdateSelectedIndex();
            this.ApplyEnabled(obj);
            this.ApplyVisible(obj);
        }

        public void AddItem(object item) {
            this.items.Add(item);
            foreach(var control in this.controls) {
                // A ComboBox gets the new item appended. A radio group is rebuilt, because the
                // number of covered buttons may grow.
                if(control is ComboBox)
                    (control as ComboBox).Items.Add(item);
                else if(control is RadioButtons)
                    this.ApplyItems(control);
            }
        }

        public void ClearItem() {
            // Clearing an empty list returns early. Otherwise the stored index is left unchanged.
            if(this.items.Count <= 0)
                return;
            this.items.Clear();
            foreach(var control in this.controls)
                this.ApplyItems(control);
        }

        public object GetItem(int index) {
            // An out-of-range index returns null instead of throwing.
            if(index < 0 || index >= this.items.Count)
                return null;
            return this.items[index];
        }

        /// <summary>
        /// Unlike setting Index, this always raises Execute, even if the index did not change.
        /// </summary>
        public void PerformChangeIndex(int index) {
            this.Index = index;
            if(this.Execute != null)
                this.Execute(this, EventArgs.Empty);
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e) {
            var comboBox = (ComboBox)sender;
            // SelectedIndex is -1 when the box's selection is cleared.
            this.index = comboBox.SelectedIndex;
            this.UpdateSelectedIndex();
            if(this.Execute != null)
                this.Execute(this, EventArgs.Empty);
        }

        private void Command_Execute(object sender, EventArgs e) {
            var command = (SelectedCommandComponent<object>)sender;
            object dispValue = command.SelectedValue;
            // IndexOf returns the first match, so duplicate items resolve to the earliest
            // position. A value that is not found gives -1.
            this.index = this.items.IndexOf(dispValue);
            this.UpdateSelectedIndex();
            if(this.Execute != null)
                this.Execute(this, EventArgs.Empty);
        }

        private void UpdateSelectedIndex() {
            foreach(var control in this.controls) {
                if(control is ComboBox) {
                    ComboBox comboBox = (ComboBox)control;
                    // An index past this box's items selects nothing, giving -1.
                    int target = this.index < comboBox.Items.Count ? this.index : -1;
                    if(comboBox.SelectedIndex != target) {
                        comboBox.SelectedIndexChanged -= this.comboBox_SelectedIndexChanged;
                        comboBox.SelectedIndex = target;
                        comboBox.SelectedIndexChanged += this.comboBox_SelectedIndexChanged;
                    }
                } else if(control is RadioButtons) {
                    RadioButtons radioButtons = (RadioButtons)control;
                    if(radioButtons.Command == null)
                        continue;
                    // The command covers only the first min(items, buttons) entries, so an index
                    // past the last covered button clears the group.
                    if(0 <= this.index && this.index < radioButtons.Command.Values.Length)
                        radioButtons.Command.SelectedValue = this.items[this.index];
                    else {
                        radioButtons.Command.SelectedValue = null;
                        // The checked buttons are unchecked with Execute detached, so clearing
                        // them does not call back into Command_Execute.
                        var checkedButton = radioButtons.Controls.Where(r => r.Checked);
                        if(checkedButton.Count() <= 0)
                            continue;
                        radioButtons.Command.Execute -= Command_Execute;
                        foreach(var button in checkedButton)
                            button.Checked = false;
                        radioButtons.Command.Execute += Command_Execute;
                    }
                }
            }
        }

        private void ApplyEnabled(object _control) {
            if(_control is Control) {
                var ctrl = (Control)_control;
                ctrl.Enabled = this.enabled;
            } else if(_control is RadioButtons) {
                RadioButtons radioButtons = (RadioButtons)_control;
                if(radioButtons.Command != null)
                    radioButtons.Command.Enabled = this.enabled;
                else {
                    // A group with no command has all its buttons disabled, whatever the enabled
                    // flag says.
                    foreach(var ctrl in radioButtons.Controls)
                        ctrl.Enabled = false;
                }
            }
        }

        private void ApplyVisible(object _control) {
            if(_control is System.Windows.Forms.Control) {
                var ctrl = (Control)_control;
                ctrl.Visible = this.visible;
            } else if(_control is RadioButtons) {
                RadioButtons radioButtons = (RadioButtons)_control;
                // A group with no command keeps its current visibility.
                if(radioButtons.Command != null)
                    radioButtons.Command.Visible = this.visible;
            }
        }

        private void ApplyItems(object _control) {
            if(_control is ComboBox) {
                var ctrl = (ComboBox)_control;
                ctrl.Items.Clear();
                ctrl.Items.AddRange(this.items.ToArray());
            } else if(_control is RadioButtons) {
                RadioButtons radioButtons = (RadioButtons)_control;
                // The old command is detached and disposed before a new one replaces it.
                if(radioButtons.Command != null) {
                    radioButtons.Command.Execute -= this.Command_Execute;
                    radioButtons.Command.Dispose();
                    radioButtons.Command = null;
                }
                // Example: with 5 items and 3 buttons, the command covers 3 buttons with items 0
                // to 2. With 2 items and 3 buttons, the third button is disabled.
                var commandItemCount = Math.Min(this.items.Count, radioButtons.Controls.Length);
                if(commandItemCount > 0) {
                    var items = this.items.Take(commandItemCount).ToArray();
                    var buttons = radioButtons.Controls.Take(commandItemCount).ToArray();
                    radioButtons.Command = new SelectedCommandComponent<object>();
                    radioButtons.Command.AddControl(buttons, items);
                    foreach(var button in radioButtons.Controls.Skip(commandItemCount).ToArray())
                        button.Enabled = false;
                    radioButtons.Command.Execute += this.Command_Execute;
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        #region ステータスコンポーネントのデザイナ生成コード 

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を  
        /// コード エディタで変更しないでください。 
        /// </summary> 
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
