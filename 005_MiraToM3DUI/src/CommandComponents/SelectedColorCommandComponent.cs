/*
 * Keeps one Color in step across attached ColorComboBoxCtrl controls. The first control added
 * supplies the initial color, and each later one is set to the current color. isValueChanging
 * blocks re-entry, so while a change is being spread, the SelectedValue setter,
 * PerformChangeSelectedValue and the ValueChanged handler all ignore further writes. Execute is
 * raised by a user change and by PerformChangeSelectedValue, but not by the SelectedValue setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using MiraTo.M3DUI;

namespace MiraTo.M3DUI.CommandComponents {
    public class SelectedColorCommandComponent : Component, ICommandComponent {

        public SelectedColorCommandComponent(IContainer container) {
            container.Add(this);
            this.InitializeComponent();
        }

        public SelectedColorCommandComponent() {
            this.InitializeComponent();
        }


        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.Container components = null;

        #region ステータスコンポーネントのデザイナ生成コード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を  
        /// コード エディタで変更しないでください。 
        /// </summary> 
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public event EventHandler Execute;

        private Color selectedValue;
        /// <summary>
        /// Set while the color is being copied into the controls, so the ValueChanged events those
        /// writes cause are ignored.
        /// </summary>
        private bool isValueChanging;
        [Editor(typeof(ColorControlSelectingEditor), typeof(UITypeEditor))]
        public Component[] Components {
            // Returns a new array on every read.
            get {
                var list = this.controls.ToArray();
                return list;
            }
            set {
                // Appends instead of replacing. An element that is not a ColorComboBoxCtrl throws
                // InvalidCastException.
                foreach(var c in value)
                    this.Add((ColorComboBoxCtrl)c);
            }
        }
        public Color SelectedValue {
            get {
                return selectedValue;
            }
            set {
                // Writes during propagation, and writes of an equal color, return at once. This
                // setter never raises Execute.
                if(this.isValueChanging)
                    return;
                if(value == this.selectedValue)
                    return;
                this.isValueChanging = true;
                try {
                    this.selectedValue = value;
                    foreach(var control in this.controls)
                        control.Color = this.selectedValue;
                }
                finally {
                    isValueChanging = false;
                }
            }
        }

        private List<ColorComboBoxCtrl> controls = new List<ColorComboBoxCtrl>();

        private bool visible = true;
        private bool enabled = true;
        public bool Enabled {
            get { return enabled; }
            set {
                enabled = value;
                this.controls.ForEach(c => c.Enabled = value);
            }
        }
        public bool Visible {
            get { return visible; }
            set {
                visible = value;
                this.controls.ForEach(c => c.Visible = value);
            }
        }

        /// <summary>
        /// Colors offered by the first control, or null when no control is attached.
        /// </summary>
        public Color[] Values { get { return this.controls.FirstOrDefault()?.ColorArray; } }

        public void Add(ColorComboBoxCtrl _colorComboBox) {
            this.controls.Add(_colorComboBox);
            // The first control keeps its own color and sets the stored value. Later controls take
            // the stored value.
            if(this.controls.Count == 1)
                this.selectedValue = _colorComboBox.Color;
            else
                _colorComboBox.Color = this.selectedValue;
            _colorComboBox.ValueChanged += colorComboBox_ValueChanged;
        }

        public void Add(SelectedColorCommandComponent _commandComponent) {
            // Copies the other component's controls into this one. They stay attached to the other
            // component too, so both react to their changes.
            _commandComponent.controls.ForEach(c => this.Add(c));
        }

        public void PerformChangeSelectedValue(Color value) {
            if(this.isValueChanging)
                return;
            if(value == this.selectedValue)
                return;
            this.isValueChanging = true;
            try {
                this.selectedValue = value;
                foreach(var control in this.controls)
                    control.Color = this.selectedValue;
            }
            finally {
                isValueChanging = false;
            }
            // Raised only after the guard is cleared, so a handler may set SelectedValue again.
            this.Execute?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stores the sender's color and copies it to the other controls. Execute fires after the
        /// guard is released.
        /// </summary>
        private void colorComboBox_ValueChanged(object sender, EventArgs e) {
            if(this.isValueChanging)
                return;
            this.isValueChanging = true;
            try {
                this.selectedValue = ((ColorComboBoxCtrl)sender).Color;
                foreach(var control in this.controls)
                    if(control != sender) control.Color = this.selectedValue;
            }
            finally {
                isValueChanging = false;
            }
            this.Execute?.Invoke(this, EventArgs.Empty);
        }

    }
}
