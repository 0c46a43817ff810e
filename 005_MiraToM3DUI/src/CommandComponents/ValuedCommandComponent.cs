/*
 * Holds one numeric value with a minimum, a maximum, and enabled and visible flags, and copies
 * them onto the TrackBar, NumericUpDown and ComboBox controls bound to it. Controls are bound
 * through the Components setter or Add, and SetChangeEvent wires their change events. A user edit
 * flows through a handler into Value or val; UpdateControlValue then pushes the value back to
 * every bound control, and Execute is raised. The doStart flag and the Abort switch on each
 * TextChangeWatcher in watcherTable are shared state that mute the echo events that these writes
 * cause. ValuedControlSelectingEditor opens a modal designer dialog that picks the controls for
 * Components.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CommandComponents
{
    public class ValuedCommandComponent : System.ComponentModel.Component, ICommandComponent
    {
        /// <summary>
        /// Created in InitializeComponent and disposed only when Dispose runs with disposing set to
        /// true.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Starts as an empty array so that the foreach loops in the setters run safely before any
        /// control is bound; Add replaces it with a copy that is one element longer.
        /// </summary>
        private System.ComponentModel.Component[] componentList = new Component[0];
        /// <summary>
        /// The range defaults to 0 through 1000, and val defaults to 0.
        /// </summary>
        private double max = 1000, min, val;

        private bool bEnabled = true;
        private bool visible = true;

        /// <summary>
        /// True while this class writes values into its own controls; the change handlers and
        /// text_TextChanged check it so that those writes are not read back as user input. Every
        /// place that sets it clears it again in a finally block.
        /// </summary>
        private bool doStart;

        // 最小値・最大値・数値の値が変わったときに反応させるためのTable
        private System.Collections.Generic.Dictionary<Control, TextChangeWatcher>
             watcherTable = new Dictionary<Control, TextChangeWatcher>();

        /// <summary>
        /// Adding this to the designer container makes the container dispose it together with the
        /// form's other components.
        /// </summary>
        public ValuedCommandComponent(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        public ValuedCommandComponent() { InitializeComponent(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #region ICommandComponent メンバ

        /// <summary>
        /// The Editor attribute makes the property grid open ValuedControlSelectingEditor's modal
        /// dialog when this property is edited.
        /// </summary>
        [Editor(typeof(ValuedControlSelectingEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.ComponentModel.Component[] Components
        {
            get
            {
                return this.componentList;
            }

            // Unlike Add, this only wires change events: the current range, flags and value reach
            // these controls only when those properties are next set.
            set
            {
                this.componentList = value;
                foreach (Component _component in this.componentList) this.SetChangeEvent(_component);
            }
        }

        public double Value
        {
            get
            {
                return this.val;
            }

            // The value is stored without clamping, pushed to every bound control, and then
            // Execute is raised. For example, setting 5 with a TrackBar and a NumericUpDown bound
            // sets both to 5 and raises Execute once.
            set
            {
                this.val = value;
                this.UpdateControlValue();
                if (this.Execute != null)
                {
                    this.Execute(this, EventArgs.Empty);
                }
            }
        }

        public double Minimum
        {
            get
            {
                return this.min;
            }

            // val is pulled up through the Value setter before any control's Minimum changes, so
            // the controls already hold an in-range value. For example, raising min from 0 to 10
            // while val is 5 sets Value to 10 (which updates the controls and raises Execute) and
            // then sets each range control's Minimum to 10.
            set
            {
                this.min = value;

                if (this.Value < this.min)
                {
                    this.Value = this.min;
                }

                foreach (Component _component in this.Components) this.ApplyMinimum(_component);
            }
        }

        public double Maximum
        {
            get
            {
                return this.max;
            }

            // This mirrors Minimum. Lowering max from 1000 to 50 while val is 200 first sets Value
            // to 50, and then sets Maximum on each TrackBar and NumericUpDown.
            set
            {
                this.max = value;

                if (this.Value > this.max)
                {
                    this.Value = this.max;
                }

                foreach (Component _component in this.Components) this.ApplyMaximum(_component);
            }
        }

        public bool Enabled
        {
            get
            {
                return this.bEnabled;
            }

            // Controls are touched only when the flag actually changes, whereas Visible is
            // re-applied on every set.
            set
            {
                if (this.bEnabled != value)
                {
                    this.bEnabled = value;

                    foreach (Component _component in this.Components) this.ApplyEnabled(_component);
                }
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

                foreach (Component _component in this.Components) this.ApplyVisible(_component);
            }
        }

        /// <summary>
        /// Raised by the Value setter and at the end of every text_TextChanged call.
        /// </summary>
        public event EventHandler Execute;

        #endregion

        #region IModelComponent メンバ

        /// <summary>
        /// The array is grown by one and the new control is appended. Adding the same control twice
        /// lists it twice and subscribes its handlers twice. The control then receives the current
        /// range, flags and value.
        /// </summary>
        public void Add(Component _component)
        {
            int _count = this.componentList.Length;
            Component[] _componentList = new Component[_count + 1];
            Array.Copy(this.componentList, _componentList, _count);
            _componentList[_count] = _component;
            this.componentList = _componentList;

            this.SetChangeEvent(_component);

            // 値が変わっている場合があるので、現在設定値でアプライする
            this.ApplyMinimum(_component);
            this.ApplyMaximum(_component);
            this.ApplyEnabled(_component);
            this.ApplyVisible(_component);
            // This pushes val to every bound control, not only to the one just added.
            this.UpdateControlValue();
        }

        #endregion

        /// <summary>
        /// 更新する
        /// </summary>
        public void Refresh()
        {
            // Only members that are Controls are repainted; other Components are skipped.
            foreach (Component _component in Components)
            {
                if (_component is Control)
                {
                    ((Control)_component).Refresh();
                }
            }
        }


        #region 内部処理
        private void TrackBar_ValueChanged(object sender, EventArgs e)
        {
            var _trackBar = (TrackBar)sender;
            // The guard drops ValueChanged events caused by UpdateControlValue. The finally block
            // clears the flag even if the Value setter or an Execute handler throws.
            if (!this.doStart)
            {
                this.doStart = true;
                try
                {
                    this.Value = _trackBar.Value;
                }
                finally
                {
                    this.doStart = false;
                }
            }
        }

        private void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            var _numericUpDown = (NumericUpDown)sender;
            // Changes from a ReadOnly NumericUpDown are ignored. The decimal Value is converted to
            // double before it is stored.
            if (!_numericUpDown.ReadOnly && !this.doStart)
            {
                this.doStart = true;
                try
                {
                    this.Value = (double)_numericUpDown.Value;
                }
                finally
                {
                    this.doStart = false;
                }
            }
        }

        private void combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            var _combo = (ComboBox)sender;
            if (!this.doStart)
            {
                this.doStart = true;
                try
                {
                    this.Value = System.Convert.ToDouble(_combo.Text, System.Threading.Thread.CurrentThread.CurrentCulture);
                }
                finally
                {
                    this.doStart = false;
                }
            }

        }

        /// <summary>
        /// NumericUpDownのテキストが変化した際の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_TextChanged(object sender, ValuedEventArgs<Control> e)
        {
            // This handles typing in a watched text box. An in-range number is written straight to
            // val, which skips the Value setter, and the other controls are synced. An
            // out-of-range or unparsable entry restores the text to the current val. For example,
            // with a range of 0 to 1000 and val 5, typing 1200 turns the text back into 5, and
            // typing abc also restores 5.
            if (!this.doStart)
            {
                Control _control = e.Value;
                try
                {
                    double _val = System.Convert.ToDouble(_control.Text, System.Threading.Thread.CurrentThread.CurrentCulture);

                    // 範囲内であればそのまま計算をさせる
                    if (_val >= this.min && _val <= this.max)
                    {
                        this.val = _val;
                    }
                    else
                    {
                        _control.Text = this.val.ToString();
                    }

                    this.UpdateControlValue();
                }
                catch
                {
                    _control.Text = this.val.ToString();
                }
            }

            // Execute is raised here whatever the parse result was, and even when doStart muted
            // the update above.
            if (this.Execute != null)
            {
                this.Execute(this, EventArgs.Empty);
            }
        }

        private void UpdateControlValue()
        {
            // doStart stays true for the whole loop, so ValueChanged and SelectedIndexChanged
            // events raised by these assignments are ignored by the handlers.
            this.doStart = true;

            try
            {
                foreach (Component _component in this.Components)
                {
                    // A TrackBar holds integers, so the cast truncates toward zero: a val of 3.7
                    // is shown as 3.
                    if (_component is TrackBar)
                    {
                        ((TrackBar)_component).Value = (int)this.val;
                    }
                    else if (_component is NumericUpDown)
                    {
                        // NumericUpDownはイケテける
                        // そこの数値であればロジック的に値変更が超えた範囲であることはありえない
                        // だって範囲を変えたときに値を変えてるから
                        NumericUpDown numericUpDown = (NumericUpDown)_component;

                        // value変更前に、変更イベント処理を抑止する(Controlの値変更中はTextBoxの変更イベントを禁止)
                        foreach (var mchild in numericUpDown.Controls)
                        {
                            if (mchild is TextBox)
                            {
                                TextBox mbox = (TextBox)mchild;
                                if (this.watcherTable.ContainsKey(mbox))
                                {
                                    this.watcherTable[mbox].Abort = true;
                                }
                            }
                        }

                        // Minimum and Maximum are pushed as they are and pull val inside the range
                        // before this runs, so only a value set from code outside the range makes this
                        // assignment throw.
                        numericUpDown.Value = (decimal)this.val;

                        // This repeats the scan above, now clearing Abort so that user typing in
                        // the edit box is watched again.
                        foreach (var mchild in numericUpDown.Controls)
                        {
                            if (mchild is TextBox)
                            {
                                TextBox mbox = (TextBox)mchild;
                                if (this.watcherTable.ContainsKey(mbox))
                                {
                                    this.watcherTable[mbox].Abort = false;
                                }
                            }
                        }
                    }
                    else if (_component is ComboBox)
                    {
                        // エラー回避もかねて、いったん変更イベント発生不許可にしてvalue値処理をする
                        ComboBox combo = (ComboBox)_component;
                        // The combo's own watcher is muted while its Text is replaced, so that
                        // this write does not run text_TextChanged as if it were user input.
                        if (this.watcherTable.ContainsKey(combo))
                        {
                            this.watcherTable[combo].Abort = true;
                        }

                        // A ComboBox shows the value as text with up to two decimals; see
                        // GetRoundString for the cases.
                        combo.Text = ValuedCommandComponent.GetRoundString(val, 2);

                        if (this.watcherTable.ContainsKey(combo))
                        {
                            this.watcherTable[combo].Abort = false;
                        }
                    }
                }
            }
            finally
            {
                this.doStart = false;
            }
        }

        private static System.String GetRoundString(double _value, int _digits)
        {
            // The value is rounded to the nearest integer, with ties to even under Math.Round's
            // default. Results of 1 or more are shown as integers; otherwise the original value is
            // printed with the given number of decimals. Examples: 12.6 gives "13", 0.6 rounds to
            // 1 and gives "1", 0.456 gives "0.46", 0.5 rounds to 0 and gives "0.50", and -3 gives
            // "-3.00".
            int _val = (int)System.Math.Round(_value);
            if (_val >= 1)
            {
                return _val.ToString();
            }
            else
            {
                string format = string.Format("F{0}", _digits);
                return _value.ToString(format);
            }
        }
        #endregion

        private void SetChangeEvent(Component _component)
        {
            // Each supported control type gets its own hooks: a NumericUpDown gets ValueChanged
            // plus a watcher on each child TextBox, which is its edit box, and a ComboBox gets
            // SelectedIndexChanged plus a watcher on itself. Any other component type is ignored.
            // Indexer assignment into watcherTable replaces an earlier watcher for the same
            // control.
            if (_component is TrackBar)
            {
                ((TrackBar)_component).ValueChanged += this.TrackBar_ValueChanged;
            }
            else if (_component is NumericUpDown)
            {
                NumericUpDown _numericUpDown = (NumericUpDown)_component;
                _numericUpDown.ValueChanged += this.NumericUpDown_ValueChanged;

                foreach (Control _child in _numericUpDown.Controls)
                {
                    if (_child is TextBox)
                    {
                        TextBox _textBox = (TextBox)_child;

                        TextChangeWatcher mpTextWatcher = new TextChangeWatcher(_textBox);
                        mpTextWatcher.TextChanged += this.text_TextChanged;

                        this.watcherTable[_textBox] = mpTextWatcher;
                    }
                }
            }
            else if (_component is ComboBox)
            {
                ComboBox _comboBox = (ComboBox)_component;
                _comboBox.SelectedIndexChanged += this.combo_SelectedIndexChanged;

                TextChangeWatcher mpTextWatcher = new TextChangeWatcher(_comboBox);
                mpTextWatcher.TextChanged += this.text_TextChanged;

                this.watcherTable[_comboBox] = mpTextWatcher;
            }
        }

        private void ApplyMinimum(Component _component)
        {
            // Only TrackBar and NumericUpDown have a range. A TrackBar gets the truncated integer,
            // so a min of 2.9 becomes 2. ComboBoxes get no limit.
            if (_component is TrackBar)
            {
                ((TrackBar)_component).Minimum = (int)this.min;
            }
            else if (_component is NumericUpDown)
            {
                ((NumericUpDown)_component).Minimum = (decimal)this.min;
            }
        }

        private void ApplyMaximum(Component _component)
        {
            // This works like ApplyMinimum; a component can match only one of the two type tests,
            // so the second plain if has the same effect as an else-if.
            if (_component is TrackBar)
            {
                ((TrackBar)_component).Maximum = (int)this.max;
            }
            if (_component is NumericUpDown)
            {
                ((NumericUpDown)_component).Maximum = (decimal)this.max;
            }
        }

        private void ApplyEnabled(Component _component)
        {
            // Applies to any Control, including ComboBox, unlike the range setters.
            if (_component is Control)
            {
                ((Control)_component).Enabled = this.bEnabled;
            }
        }

        private void ApplyVisible(Component _component)
        {
            if (_component is Control)
            {
                ((Control)_component).Visible = this.visible;
            }
        }
    }

    /// <summary>
    /// 値を指定可能なコマンド用コンポーネントの
    /// 変数選択用エディタクラス
    /// </summary>
    class ValuedControlSelectingEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// プロパティの値を変更する時に呼ばれる
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns>編集の結果返される値</returns>
        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            try
            {
                // 現在の設定値
                ValuedCommandComponent _currentComponent = null;
                MagnificaitonCommandComponent _currentMagComponent = null;

                // The edited object comes from context.Instance; both ValuedCommandComponent and
                // MagnificaitonCommandComponent expose a Components array that the dialog
                // preselects.
                if (context.Instance is ValuedCommandComponent)
                {
                    _currentComponent = (ValuedCommandComponent)context.Instance;
                }
                else if (context.Instance is MagnificaitonCommandComponent)
                {
                    _currentMagComponent = (MagnificaitonCommandComponent)context.Instance;
                }

                // 操作を許可するコンポーネント
                System.Collections.Generic.List<Component> _valueControls =
                    new System.Collections.Generic.List<Component>();

                // 表示可能なコントロールの選定
                foreach (Component _component in context.Container.Components)
                {
                    // Only TrackBars and NumericUpDowns in the designer container are offered,
                    // even though Add and SetChangeEvent can also bind a ComboBox.
                    if (_component is TrackBar)
                    {
                        _valueControls.Add(_component);
                    }
                    else if (_component is NumericUpDown)
                    {
                        _valueControls.Add(_component);
                    }
                }

                // 値設定コンポーネント選定用フォームの表示
                ControlSelectingForm _form = new ControlSelectingForm();
                // The candidate list must be set before SelectedComponents, which marks the
                // currently bound controls in it.
                _form.Initialize(_valueControls.ToArray());

                // 現在の設定値の反映
                if (_currentComponent != null)
                {
                    _form.SelectedComponents = _currentComponent.Components;
                }
                else
                {
                    // こっちは現状これだけだから。
                    _form.SelectedComponents = _currentMagComponent.Components;
                }

                // 処理完了ボタンが押された場合は選択されたコンポーネントを返す
                if (_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The array returned on OK becomes the new Components value, so its setter
                    // wires the events of the chosen controls. Cancel returns the existing array
                    // unchanged.
                    return _form.SelectedComponents;
                }
                else
                {
                    if (_currentComponent != null)
                    {
                        return _currentComponent.Components;
                    }
                    else
                    {
                        // こっちは現状これだけだから。
                        return _currentMagComponent.Components;
                    }
                }
            }
            catch (Exception e)
            {
                // The full exception text is shown in the designer before the exception is
                // rethrown to the caller.
                System.Windows.Forms.MessageBox.Show(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// エディタのスタイルを返す
        /// </summary>
        /// <param name="context"></param>
        /// <returns>常に「Modal」を返す</returns>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
            ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button that opens the dialog.
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }
    }

    /// <summary>
    /// Value情報を設定可能なEventArgs
    /// </summary>
    /// <typeparam name="T">Value情報の型</typeparam>
    public class ValuedEventArgs<T> : System.EventArgs
    {
        /// <summary>
        /// 設定値
        /// </summary>
        private readonly T val;
        /// <summary>
        /// The value is fixed at construction and exposed read-only; text_TextChanged receives the
        /// watched control this way.
        /// </summary>
        public ValuedEventArgs(T _val)
        {
            this.val = _val;
        }
        public T Value
        {
            get
            {
                return this.val;
            }
        }
    }
}
