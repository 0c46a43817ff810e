/*
 * Keeps an integer value clamped to Minimum..Maximum and mirrors it into attached NumericUpDown
 * controls as a display value. The display value comes from a replaceable function, which by
 * default is linear with slope 1 and intercept 0. Changes arrive three ways: property setters push
 * the value out to the controls, each control's ValueChanged maps its display value back through
 * the inverse function, and a TextChangeWatcher on the control's inner TextBox reacts to typing
 * before the value is committed. Each programmatic write to a control sets that watcher's Abort
 * flag and usually detaches ValueChanged around the write, so the component does not react to its
 * own updates. Execute is raised when the stored value changes; Validated is raised after the
 * deferred write-back that follows ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MiraTo.M3DUI;

namespace MiraTo.M3DUI.CommandComponents {
    public class FunctionalValuedCommandComponent : Component, IDecimalValuedCommandComponent {

        /// <summary>
        /// Linear mapping where display = org * slope + intercept, and the inverse rounds half away
        /// from zero. Example with slope 0.5 and intercept 10: org 3 gives 11.5, and 11.5 maps back
        /// to (11.5 - 10) / 0.5 = 3. SetCoefficient only builds it with a positive slope.
        /// </summary>
        private class _LinearFunction : IFunctionalValuedCommandComponentFunction {

            private double slope;
            private double intercept;

            public _LinearFunction(double slope, double intercept) {
                this.slope = slope;
                this.intercept = intercept;
            }

            public double Slope {
                set { this.slope = value; }
            }

            public double Intercept {
                set { this.intercept = value; }
            }

            public double CalcDisplayValue(int orgValue) {
                return orgValue * this.slope + this.intercept;
            }

            public int CalcOrgValue(double dispValue) {
                // Midpoints round away from zero. Example with slope 2 and intercept 0: display 5
                // gives 2.5, which becomes 3, and display -5 gives -3.
                return (int)Math.Round((dispValue - this.intercept) / this.slope, MidpointRounding.AwayFromZero);
            }
        }

        public FunctionalValuedCommandComponent(IContainer container) {
            container.Add(this);
            this.InitializeComponent();
        }

        public FunctionalValuedCommandComponent() {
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

        /// <summary>
        /// Stored value in original units. The Value setter, the range setters and both control
        /// handlers keep it between minVal and maxVal.
        /// </summary>
        private int val;
        /// <summary>Value</summary>
        public int Value {
            get { return this.val; }
            set {
                int tmp = this.val;
                // Min is applied before Max, so if minVal exceeds maxVal the result is minVal.
                // Example with range 0..1000: setting 1200 stores 1000 and setting -5 stores 0.
                this.val = Math.Max(Math.Min(value, this.maxVal), this.minVal);
                // The conversion happens once before the loop. NumericUpDown.Value throws
                // ArgumentOutOfRangeException if this lies outside the control's own
                // Minimum/Maximum.
                decimal dispValue = (decimal)this.CalcDispValue(this.val);
                foreach(var comp in this.componentList) {
                    if(comp is NumericUpDown) {
                        NumericUpDown nud = (NumericUpDown)comp;
                        // Every attached NumericUpDown needs an entry here, or the indexer throws
                        // KeyNotFoundException. SetTextWatcher adds the entry only when the
                        // control has a TextBox child.
                        var watcher = this.watcherTable[nud];
                        // Abort makes the watcher ignore the text change caused by this write.
                        // Detaching ValueChanged keeps NumericUpDown_ValueChanged from running and
                        // scheduling its own write-back.
                        watcher.Abort = true;
                        nud.ValueChanged -= this.NumericUpDown_ValueChanged;
                        nud.Value = dispValue;
                        nud.ValueChanged += this.NumericUpDown_ValueChanged;
                        watcher.Abort = false;
                    }
                }
                //もともとの値に変更が加わっていたら、Executeイベントを発生させる。
                if(tmp != this.val)
                    if(this.Execute != null)
                        this.Execute(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Display value of the current Value under the current function, computed on each read.
        /// </summary>
        public double CalcValue {
            get {
                return this.CalcDispValue(this.Value);
            }
        }

        private int minVal;
        /// <summary>Minimum</summary>
        public int Minimum {
            get { return this.minVal; }
            set {
                // Writing an equal minimum skips every control update and the re-clamp.
                if(this.minVal == value) return;
                this.minVal = value;
                decimal dispValue = (decimal)this.CalcDispValue(this.minVal);
                foreach(var comp in this.componentList) {
                    if(comp is NumericUpDown) {
                        NumericUpDown nud = (NumericUpDown)comp;
                        var watcher = this.watcherTable[nud];
                        watcher.Abort = true;
                        nud.ValueChanged -= this.NumericUpDown_ValueChanged;
                        nud.Minimum = dispValue;
                        nud.ValueChanged += this.NumericUpDown_ValueChanged;
                        watcher.Abort = false;
                    }
                }
                // The Value setter re-clamps, updates the controls and raises Execute because the
                // value moved. Example: raising Minimum from 0 to 50 while the value is 20 stores
                // 50.
                if(this.val < this.minVal) this.Value = this.minVal;
            }
        }

        /// <summary>
        /// Default range is 0..1000, because minVal starts at 0.
        /// </summary>
        private int maxVal = 1000;
        /// <summary>Maximum</summary>
        public int Maximum {
            get { return this.maxVal; }
            set {
                if(this.maxVal == value) return;
                this.maxVal = value;
                decimal dispValue = (decimal)this.CalcDispValue(this.maxVal);
                foreach(var comp in this.componentList) {
                    if(comp is NumericUpDown) {
                        NumericUpDown nud = (NumericUpDown)comp;
                        var watcher = this.watcherTable[nud];
                        watcher.Abort = true;
                        nud.ValueChanged -= this.NumericUpDown_ValueChanged;
                        nud.Maximum = dispValue;
                        nud.ValueChanged += this.NumericUpDown_ValueChanged;
                        watcher.Abort = false;
                    }
                }
                // The mirror of Minimum: lowering Maximum below the current value moves the value
                // down and raises Execute.
                if(this.val > this.maxVal) this.Value = this.maxVal;
            }
        }

        /// <summary>
        /// Step in original units. It becomes a display step only through CalcDispIncrement.
        /// </summary>
        private int increment = 10;

        private bool enabled = true;
        /// <summary>Enabled</summary>
        public bool Enabled {
            get { return this.enabled; }
            set {
                if(this.enabled == value) return;
                this.enabled = value;
                // Applies to every Control in the list, not only to NumericUpDown.
                foreach(var comp in this.componentList) {
                    if(comp is Control)
                        ((Control)comp).Enabled = this.enabled;
                }
            }
        }

        private bool visible = true;
        /// <summary>Visible</summary>
        public bool Visible {
            get { return this.visible; }
            set {
                if(this.visible == value) return;
                this.visible = value;
                foreach(var comp in this.componentList) {
                    if(comp is Control)
                        ((Control)comp).Visible = this.visible;
                }
            }
        }

        /// <summary>Increment</summary>
        public int Increment {
            get { return this.increment; }
            set {
                // No equality check, so every write recomputes the display step and pushes it to
                // all controls.
                this.increment = value;
                double dispValue = this.CalcDispIncrement(this.increment);
                foreach(var comp in this.componentList) {
                    if(comp is NumericUpDown) {
                        ((NumericUpDown)comp).Increment = (decimal)dispValue;
                    }
                }
            }
        }

        private int decimalPlaces;
        /// <summary>DecimalPlaces</summary>
        public int DecimalPlaces {
            get { return this.decimalPlaces; }
            set {
                // The controls' Increment is not recomputed here. The floor that CalcDispIncrement
                // derives from decimalPlaces takes effect the next time Increment, SetFunction,
                // Components or Add computes a step.
                this.decimalPlaces = value;
                foreach(var comp in this.componentList) {
                    if(comp is NumericUpDown) {
                        NumericUpDown nud = (NumericUpDown)comp;
                        // Changing DecimalPlaces reformats the control's text, so the watcher is
                        // silenced around it. ValueChanged stays attached.
                        this.watcherTable[nud].Abort = true;
                        nud.DecimalPlaces = this.decimalPlaces;
                        this.watcherTable[nud].Abort = false;
                    }
                }
            }
        }

        /// <summary>Components</summary>
        [Editor(typeof(DecimalValuedControlSelectingEditor), typeof(UITypeEditor))]
        public Component[] Components {
            // Returns the internal array itself, not a copy.
            get { return this.componentList; }
            set {
                // An array with more than one element throws NotSupportedException, so the list
                // holds zero or one component.
                if(value.Length > 1)
                    throw new NotSupportedException("Untested. ");

                // Handlers come off the old controls before the watcher table is cleared and the
                // list is replaced.
                foreach(var comp in this.componentList) {
                    if(comp is NumericUpDown) {
                        NumericUpDown nud = (NumericUpDown)comp;
                        nud.ValueChanged -= this.NumericUpDown_ValueChanged;
                        nud.Leave -= NumericUpDown_Leave;
                    }
                }
                this.watcherTable.Clear();
                this.componentList = value;

                // Bounds, value and step are converted to display units once, before they are
                // applied.
                decimal maxVal = (decimal)this.CalcDispValue(this.maxVal);
                decimal minVal = (decimal)this.CalcDispValue(this.minVal);
                decimal val = (decimal)this.CalcDispValue(this.val);
                decimal increment = (decimal)this.CalcDispIncrement(this.increment);

                foreach(var comp in this.componentList) {
                    if(comp is Control) {
                        Control control = (Control)comp;
                        control.Visible = this.visible;
                        control.Enabled = this.enabled;
                    }
                    if(comp is NumericUpDown) {
                        NumericUpDown nud = (NumericUpDown)comp;
                        // These writes happen before ValueChanged is attached, so no handler runs.
                        // Value is set after both bounds so that it lies inside the new range.
                        nud.Maximum = maxVal;
                        nud.Minimum = minVal;
                        nud.Value = val;
                        nud.DecimalPlaces = this.decimalPlaces;
                        nud.Increment = increment;
                        // The control keeps its own accelerations unless at least one was added
                        // through AddAcceleration.
                        if(this.accelerations.Count > 0) {
                            nud.Accelerations.Clear();
                            nud.Accelerations.AddRange(this.accelerations.ToArray());
                        }
                        nud.ValueChanged += this.NumericUpDown_ValueChanged;
                        nud.Leave += NumericUpDown_Leave;
                        // The watcher is created last, after all initial writes, so it sees none
                        // of them.
                        SetTextWatcher(nud);
                    }
                }
            }
        }

        private List<NumericUpDownAcceleration> accelerations = new List<NumericUpDownAcceleration>();
        /// <summary>
        /// The increment is in original units and takes effect after the given number of seconds of
        /// holding a spin button. The first call clears each control's existing accelerations so
        /// they match this list. Example with the identity function, 0 decimal places and increment
        /// 50: the display step is 50.
        /// </summary>
        public void AddAcceleration(int second, int increment) {
            if(this.accelerations.Count <= 0)
                foreach(var comp in this.componentList) {
                    if(comp is NumericUpDown) {
                        NumericUpDown nud = (NumericUpDown)comp;
                        nud.Accelerations.Clear();
                    }
                }

            // Converted with the function and decimalPlaces in effect at call time, and stored in
            // display units.
            decimal disIncrement = (decimal)this.CalcDispIncrement(increment);
            var nudAcceleration = new NumericUpDownAcceleration(second, disIncrement);

            this.accelerations.Add(nudAcceleration);

            foreach(var comp in this.componentList) {
                if(comp is NumericUpDown) {
                    NumericUpDown nud = (NumericUpDown)comp;
                    nud.Accelerations.Add(nudAcceleration);
                }
            }
        }

        public void SetCoefficient(double _slope, double _intercept) {
            // A zero or negative slope throws NotSupportedException.
            if(Math.Sign(_slope) <= 0)
                throw new NotSupportedException();
            this.SetFunction(new _LinearFunction(_slope, _intercept));
        }

        /// <summary>
        /// Identity mapping by default, so the display value equals the stored value until a
        /// function is set.
        /// </summary>
        private IFunctionalValuedCommandComponentFunction function = new _LinearFunction(1, 0);

        /// <summary>
        /// Replaces the mapping and re-applies bounds, value and step in the new display units. val
        /// itself is unchanged in original units, so Execute is not raised.
        /// </summary>
        public void SetFunction(IFunctionalValuedCommandComponentFunction func) {
            this.function = func;
            decimal maxVal = (decimal)this.CalcDispValue(this.maxVal);
            decimal minVal = (decimal)this.CalcDispValue(this.minVal);
            decimal val = (decimal)this.CalcDispValue(this.val);
            decimal increment = (decimal)this.CalcDispIncrement(this.increment);

            foreach(var comp in this.componentList) {
                if(comp is NumericUpDown) {
                    NumericUpDown nud = (NumericUpDown)comp;
                    this.watcherTable[nud].Abort = true;
                    nud.ValueChanged -= this.NumericUpDown_ValueChanged;
                    // Widening to the decimal extremes first keeps the control from adjusting the
                    // other bound, or clamping Value, against the old range midway through the
                    // update.
                    nud.Maximum = decimal.MaxValue;
                    nud.Minimum = decimal.MinValue;
                    // Taking Max and Min of both converted bounds gives a valid control range even
                    // for a decreasing function.
                    nud.Maximum = Math.Max(maxVal, minVal);
                    nud.Minimum = Math.Min(maxVal, minVal);
                    nud.Value = val;
                    nud.Increment = increment;
                    nud.ValueChanged += this.NumericUpDown_ValueChanged;
                    this.watcherTable[nud].Abort = false;
                }
            }
        }

        /// <summary>Rangeを設定する。</summary>
        public void SetRange(int val1, int val2) {
            // Display bounds are converted from the arguments and ordered on their own, so they
            // follow the function's direction, not the order of the originals.
            double dispVal1 = this.CalcDispValue(val1);
            double dispVal2 = this.CalcDispValue(val2);
            this.maxVal = Math.Max(val1, val2);
            this.minVal = Math.Min(val1, val2);
            decimal maxVal = (decimal)Math.Max(dispVal1, dispVal2);
            decimal minVal = (decimal)Math.Min(dispVal1, dispVal2);

            foreach(var comp in this.componentList) {
                if(comp is NumericUpDown) {
                    NumericUpDown nud = (NumericUpDown)comp;
                    var watcher = this.watcherTable[nud];
                    watcher.Abort = true;
                    nud.ValueChanged -= this.NumericUpDown_ValueChanged;
                    // The widening step works as in SetFunction, so the new display range is
                    // applied without the control adjusting values against the old one.
                    nud.Maximum = decimal.MaxValue;
                    nud.Minimum = decimal.MinValue;
                    nud.Maximum = maxVal;
                    nud.Minimum = minVal;
                    nud.ValueChanged += this.NumericUpDown_ValueChanged;
                    watcher.Abort = false;
                }
            }
            // Re-clamping goes through the Value setter, which updates the controls and raises
            // Execute when the value moves.
            if(this.val > this.maxVal)
                this.Value = this.maxVal;
            else if(this.val < this.minVal)
                this.Value = this.minVal;
        }

        public void Add(Component _component) {
            // Throws NotSupportedException once a component is attached, so at most one component
            // is ever held.
            if(this.componentList.Length >= 1)
                throw new NotSupportedException("Untested. ");
            // The new array is built here but assigned only at the end, after the control is
            // configured.
            var newList = new Component[this.componentList.Length + 1];
            Array.Copy(this.componentList, newList, this.componentList.Length);
            newList[newList.Length - 1] = _component;

            decimal maxVal = (decimal)this.CalcDispValue(this.maxVal);
            decimal minVal = (decimal)this.CalcDispValue(this.minVal);
            decimal val = (decimal)this.CalcDispValue(this.val);
            decimal increment = (decimal)this.CalcDispIncrement(this.increment);

            if(_component is Control) {
                Control control = (Control)_component;
                control.Visible = this.visible;
                control.Enabled = this.enabled;
            }
            // Uses the same setup as the Components setter: bounds, value, format and step are
            // written before ValueChanged is attached, and the watcher is created last.
            if(_component is NumericUpDown) {
                NumericUpDown nud = (NumericUpDown)_component;
                nud.Maximum = maxVal;
                nud.Minimum = minVal;
                nud.Value = val;
                nud.DecimalPlaces = this.decimalPlaces;
                nud.Increment = increment;
                if(this.accelerations.Count > 0) {
                    nud.Accelerations.Clear();
                    nud.Accelerations.AddRange(this.accelerations.ToArray());
                }
                nud.ValueChanged += this.NumericUpDown_ValueChanged;
                nud.Leave += NumericUpDown_Leave;
                SetTextWatcher(nud);
            }
            this.componentList = newList;
        }

        /// <summary>
        /// Wraps the first TextBox child, which is the control's editing box, and registers the
        /// watcher under the NumericUpDown, replacing any earlier entry for it.
        /// </summary>
        private void SetTextWatcher(NumericUpDown nud) {
            List<TextBox> textBoxList = new List<TextBox>();
            foreach(var c in nud.Controls) {
                if(c is TextBox) {
                    TextBox text = (TextBox)c;
                    var watcher = new TextChangeWatcher(text);
                    watcher.TextChanged += this.text_TextChanged;
                    textBoxList.Add(text);
                    this.watcherTable[nud] = watcher;
                    break;
                }
            }
        }

        /// <summary>
        /// One watcher per attached NumericUpDown. It is used to silence typing reactions during
        /// writes and to find which control raised a text change.
        /// </summary>
        private Dictionary<NumericUpDown, TextChangeWatcher> watcherTable = new Dictionary<NumericUpDown, TextChangeWatcher>();

        public event EventHandler Execute;

        public event EventHandler Validated;

        /// <summary>
        /// Parses the text with the current culture. Unparsable text, such as an empty box or a
        /// lone minus sign, is ignored by the catch. Example with the identity function and range
        /// 0..1000: typing 1500 stores 1000. If the result equals the stored value, nothing is
        /// pushed and Execute is not raised.
        /// </summary>
        private void text_TextChanged(object sender, ValuedEventArgs<Control> e) {
            Control ctrl = e.Value;
            decimal dispValue;
            try {
                dispValue = Convert.ToDecimal(ctrl.Text, Thread.CurrentThread.CurrentCulture);
            }
            catch { return; }
            // CalcOrgValue already clamps, so the next two lines repeat the clamp.
            int org = this.CalcOrgValue((double)dispValue);
            org = Math.Max(org, this.minVal);
            org = Math.Min(org, this.maxVal);
            if(this.val == org)
                return;
            this.val = org;

            NumericUpDown changedComp = null;
            // Finds the control being typed into, which is skipped in the loop below so its text
            // is not overwritten mid-edit.
            foreach(var comp in this.watcherTable.Keys)
                if(this.watcherTable[comp] == sender) {
                    changedComp = comp;
                    break;
                }

            decimal dispNew = (decimal)this.CalcDispValue(this.val);

            foreach(var comp in this.componentList) {
                if(changedComp != comp && comp is NumericUpDown) {
                    NumericUpDown nud = (NumericUpDown)comp;
                    var watcher = this.watcherTable[nud];
                    watcher.Abort = true;
                    nud.ValueChanged -= this.NumericUpDown_ValueChanged;
                    nud.Value = dispNew;
                    nud.ValueChanged += this.NumericUpDown_ValueChanged;
                    watcher.Abort = false;
                }
            }
            //もともとの値に変更が加わっていたら、Executeイベントを発生させる。

            if(this.Execute != null)
                this.Execute(this, EventArgs.Empty);
        }

        /// <summary>
        /// Maps the control's value back to original units, rounds and clamps it, and stores it.
        /// Example with slope 0.5 and 1 decimal place: 3.3 maps to 6.6, which rounds to 7, whose
        /// display value is 3.5. The other controls are updated at once, and Execute fires only if
        /// the stored value changed.
        /// </summary>
        private void NumericUpDown_ValueChanged(object sender, EventArgs e) {
            NumericUpDown nudSender = (NumericUpDown)sender;
            int org = this.CalcOrgValue((double)nudSender.Value);
            org = Math.Max(Math.Min(org, this.maxVal), this.minVal);
            int tmp = this.val;
            this.val = org;
            decimal dispValue = (decimal)this.CalcDispValue(this.val);
            // BeginInvoke defers the write-back until the current ValueChanged processing has
            // finished. The write-back snaps the sender to the display value of the rounded
            // result, so it shows only reachable values. BeginInvoke needs the control's handle to
            // exist.
            nudSender.BeginInvoke(new MethodInvoker(() => {
                var watcher = this.watcherTable[nudSender];
                watcher.Abort = true;
                nudSender.ValueChanged -= this.NumericUpDown_ValueChanged;
                nudSender.Value = dispValue;
                nudSender.ValueChanged += this.NumericUpDown_ValueChanged;
                watcher.Abort = false;
                if(this.Validated != null)
                    this.Validated(this, EventArgs.Empty);
            }));
            foreach(var comp in this.componentList) {
                if(comp != nudSender && comp is NumericUpDown) {
                    NumericUpDown nud = (NumericUpDown)comp;
                    var watcher = this.watcherTable[nud];
                    watcher.Abort = true;
                    nud.ValueChanged -= this.NumericUpDown_ValueChanged;
                    nud.Value = dispValue;
                    nud.ValueChanged += this.NumericUpDown_ValueChanged;
                    watcher.Abort = false;
                }
            }
            //もともとの値に変更が加わっていたら、Executeイベントを発生させる。
            if(tmp != this.val)
                if(this.Execute != null)
                    this.Execute(this, EventArgs.Empty);
        }

        /// <summary>
        /// On leaving a control whose text was emptied, writes the display value of the stored
        /// value back into the text.
        /// </summary>
        private void NumericUpDown_Leave(object sender, EventArgs e) {
            NumericUpDown nudSender = (NumericUpDown)sender;
            if(nudSender.Text == String.Empty) {
                TextChangeWatcher watcher = null;
                if(this.watcherTable.ContainsKey(nudSender)) {
                    watcher = this.watcherTable[nudSender];
                    // If another write already holds Abort, the local reference is dropped, so
                    // this method neither sets nor clears a flag it does not own.
                    if(watcher.Abort)
                        watcher = null;
                }
                try {
                    if(watcher != null) watcher.Abort = true;
                    // Formats with double.ToString in the current culture, not with DecimalPlaces.
                    nudSender.Text = this.CalcDispValue(this.val).ToString();
                }
                finally {
                    if(watcher != null) watcher.Abort = false;
                }
            }
        }

        private double CalcDispValue(int orgValue) {
            return this.function.CalcDisplayValue(orgValue);
        }

        /// <summary>
        /// Takes the absolute difference between the display values of the step and of zero, so the
        /// intercept cancels and the slope's sign does not matter. The result is floored at
        /// 10^-decimalPlaces. Example with slope 0.01, intercept 5 and step 10: |5.1 - 5| = 0.1, so
        /// the step is 1 with 0 decimal places and 0.1 with 2.
        /// </summary>
        private double CalcDispIncrement(int orgIncrement) {
            double dispIncrement = this.CalcDispValue(orgIncrement);
            double dispZero = this.CalcDispValue(0);
            double diff = Math.Abs(dispIncrement - dispZero);
            double intOrSmall = Math.Pow(10, this.decimalPlaces * (-1)); //DecimalPlacesが0のとき、1、DecimalPlacesが2のとき、0.01（2桁目が表示される場合）
            return Math.Max(diff, intOrSmall);
        }

        private int CalcOrgValue(double dispValue) {
            // Clamps the inverse result to the stored range. Callers clamp again afterwards.
            return Math.Max(Math.Min(this.function.CalcOrgValue(dispValue), this.maxVal), this.minVal);
        }

        /// <summary>
        /// Starts empty, so the loops do nothing until a component is attached.
        /// </summary>
        private Component[] componentList = new Component[0];
    }
}
