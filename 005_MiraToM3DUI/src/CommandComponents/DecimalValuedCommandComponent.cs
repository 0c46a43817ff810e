/*
 * Keeps one decimal value in step with a set of NumericUpDown and TextBox controls, so several
 * controls can show and edit the same number. Settings such as range, enabled, visible, step and
 * decimal places are stored here and pushed to every listed component, both when a setting changes
 * and when a component is added. Each text box, whether standalone or inside a NumericUpDown, gets
 * a TextChangeWatcher whose TextChanged event feeds parsed, clamped input back into the value.
 * Every accepted change rewrites the other controls through UpdateControlValue and then raises
 * Execute.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CustomControls = MiraTo.M3DUI.CustomControls;

using System.Collections.Generic;
using System.Drawing.Design;

namespace MiraTo.M3DUI.CommandComponents
{
	public class DecimalValuedCommandComponent : System.ComponentModel.Component, IDecimalValuedCommandComponent, ICommandComponent
	{
		/// <summary> 必要なデザイナ変数です。</summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Registers with the given designer container before building the inner container.
		/// </summary>
		public DecimalValuedCommandComponent(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public DecimalValuedCommandComponent()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		public event EventHandler Execute;
		public event EventHandler<CustomControls.UpDownButtonEventArgs> UpDownButtonDownEvent;
		public event EventHandler<CustomControls.UpDownButtonEventArgs> UpDownButtonUpEvent;

		/// <summary>
		/// Setting this also pushes the flag to every watcher already created; watchers made later
		/// by SetEvent copy it when they are created.
		/// </summary>
		public bool TextChangeWatcherEnable
		{
			get { return textWatcherEnable; }
			set
			{
				textWatcherEnable = value;
				foreach(var watcher in watcherTable.Values) {
					watcher.Enable = textWatcherEnable;
				}
			}
		}

		#region プロパティ

		/// <summary>
		/// Starts empty rather than null so the loops over Components work before anything is
		/// assigned.
		/// </summary>
		private Component[] componentList = new Component[0];
		[Editor(typeof(DecimalValuedControlSelectingEditor), typeof(UITypeEditor))]
		public Component[] Components
		{
			get { return componentList; }

			// Assigning a new array hooks events on each entry and copies any stored accelerations
			// to NumericUpDowns, but does not apply range, enabled, visible, increment or decimal
			// places the way Add does.
			set
			{
				componentList = value;
				foreach(Component cp in componentList) {
					SetEvent(cp);
				}
				if (accelerations != null && accelerations.Count > 0 ) {
					foreach (var  cp in componentList) {
						if (cp is NumericUpDown) {
							NumericUpDown nud = (NumericUpDown)cp;
							nud.Accelerations.Clear();
							nud.Accelerations.AddRange(accelerations.ToArray());
						}
					}
				}
			}
		}

		private decimal val;

		public decimal Value
		{
			get { return val; }

			// Execute is raised on every assignment, even when the value is unchanged; the value
			// is not clamped to Minimum or Maximum here.
			set
			{
				val = value;
				UpdateControlValue(null);
				if (Execute != null) Execute(this, EventArgs.Empty);
			}
		}

		private decimal min = 0;

		public decimal Minimum
		{
			get { return min; }

			// Only the stored value is clamped; the controls are not refreshed and Execute is not
			// raised. For example, with a value of 3 and a new minimum of 5, the value becomes 5
			// silently.
			set
			{
				min = value;
				foreach(var component in Components) {
					ApplyMinimum(component);
				}
				if (val < min) val = min;
			}
		}

		private decimal max = 100;

		public decimal Maximum
		{
			get { return max; }

			set
			{
				max = value;
				foreach(var component in Components) {
					ApplyMaximum(component);
				}
				if (val > max) val = max;
			}
		}

		private bool enabled = true;

		public bool Enabled
		{
			get { return enabled; }

			set
			{
				enabled = value;
				foreach(var component in Components) {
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
				foreach(var component in Components) {
					ApplyVisible(component);
				}
			}
		}

		private decimal increment = 1;

		public decimal Increment
		{
			get { return increment; }

			set
			{
				increment = value;
				foreach(Component cp in Components) {
					if (cp is NumericUpDown) {
						((NumericUpDown)cp).Increment = increment;
					}
				}
			}
		}

		private int decimalPlaces = 0;

		public int DecimalPlaces
		{
			get { return decimalPlaces; }

			// NumericTextBox only gets an on/off flag: any nonzero count allows a decimal point.
			set
			{
				decimalPlaces = value;

				try {
					foreach(Component cp in Components) {
						if (cp is NumericUpDown) {
							((NumericUpDown)cp).DecimalPlaces = decimalPlaces;
						} else if (cp is CustomControls.NumericTextBox) {
							((CustomControls.NumericTextBox)cp).AllowDecimal = (decimalPlaces != 0);
						}
					}
				} finally {
					// Runs even if a control throws; the watchers are asked to fire only when
					// nobody subscribes to Execute.
					if (Execute == null) {
						foreach(var w in watcherTable.Values)
							w.DoEvent();
					}
				}
			}
		}


		/// <summary>
		/// Keyed by the TextBox being watched; the indexer in SetEvent replaces any earlier watcher
		/// for the same box.
		/// </summary>
		private Dictionary<TextBox, TextChangeWatcher> watcherTable = new Dictionary<TextBox, TextChangeWatcher>();

		public decimal DisplayValue
		{
			// Reads the first box the dictionary enumerates. It returns -1 when there are no boxes
			// or the text does not parse, so a real value of -1 cannot be told apart from a
			// failure.
			get
			{
				string s = "";
				foreach(var box in watcherTable.Keys) {
					s = box.Text;
					break;
				}
				decimal d;
				if (decimal.TryParse(s, out d)) return d;
				return -1;
			}
		}



		private List<NumericUpDownAcceleration> accelerations;
		private bool textWatcherEnable = true;

		#endregion

		#region Public Method


		/// <summary>
		/// Grows the array by one copy, then applies every stored setting to the new component so
		/// it matches the others at once.
		/// </summary>
		public void Add(Component _component)
		{
			int cnum = componentList.Length;
			Component[] newList = new Component[cnum + 1];
			Array.Copy(componentList, newList, cnum);
            newList[cnum] = _component;
            componentList = newList;

			SetEvent(_component);
			ApplyMinimum(_component);
			ApplyMaximum(_component);
			ApplyEnabled(_component);
			ApplyVisible(_component);
			if (_component is NumericUpDown) {
				((NumericUpDown)_component).Increment = increment;
				((NumericUpDown)_component).DecimalPlaces = decimalPlaces;
			} else if (_component is CustomControls.NumericTextBox) {
				((CustomControls.NumericTextBox)_component).AllowDecimal = (decimalPlaces != 0);
			}
			if (_component is Control) UpdateControlValue(null);

			if (accelerations != null && accelerations.Count > 0 && _component is NumericUpDown) {
				var nud = (NumericUpDown)_component;
				nud.Accelerations.Clear();
				nud.Accelerations.AddRange(accelerations.ToArray());
			}
		}

		/// <summary>
		/// Copies the other component's controls into this one; the other component keeps its own
		/// list and its own settings.
		/// </summary>
		public void AddCommandComponent(DecimalValuedCommandComponent _component)
		{
			foreach(var c in _component.componentList) {
				Add(c);
			}
		}

		/// <summary>
		/// Each call appends one step. Every NumericUpDown then gets the whole accumulated list, so
		/// calling with (2, 5) and then (4, 20) leaves both steps on every control.
		/// </summary>
		public void SetAcceleration(int second, decimal increment)
		{
			if (accelerations == null)
				accelerations = new List<NumericUpDownAcceleration> { };
			else if (accelerations.Count <= 0)
				accelerations.Clear();
			var acceleration = new NumericUpDownAcceleration(second, increment);
			accelerations.Add(acceleration);
			foreach(var cp in componentList) {
				var nud = cp as NumericUpDown;
				if (nud != null) {
					nud.Accelerations.Clear();
					nud.Accelerations.AddRange(accelerations.ToArray());
				}
			}

		}

		public void Focus()
		{
			if (componentList.Length == 0)
				return;
			var c = componentList[0] as Control;
			if (c != null)
				c.Focus();
		}

		/// <summary>
		/// Only the first component is used. For a NumericUpDown the selection goes to its inner
		/// TextBox child.
		/// </summary>
		public void SelectAllText()
		{
			if (componentList.Length == 0)
				return;
			var cp = componentList[0];


			TextBox text = null;
			if (cp is NumericUpDown) {
				foreach(Control ctrl in ((NumericUpDown)cp).Controls) {
					if (ctrl is TextBox) {
						text = (TextBox)ctrl;
						break;
					}
				}
			} else {
				text = cp as TextBox;
			}

			if (text != null) text.SelectAll();
		}

		#endregion

		/// <summary>
		/// A read-only NumericUpDown never updates the value. An unchanged value returns early,
		/// which stops the loop when UpdateControlValue writes back into this same control.
		/// </summary>
		private void NumericUpDownValuedCommandComponent_ValueChanged(object sender, EventArgs e)
		{
			NumericUpDown nud = (NumericUpDown)sender;
			if (!nud.ReadOnly) {
				if (val == nud.Value) return;
				val = nud.Value;
				UpdateControlValue(null);

				if (Execute != null) Execute(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Parses with the current thread's culture and clamps into Minimum..Maximum. With range
		/// 0..100, typing "150" gives 100. If the value was already 100, only the text is
		/// rewritten, as "100" when DecimalPlaces is 0, and Execute is not raised.
		/// </summary>
		private void text_TextChanged(object sender, ValuedEventArgs<Control> e)
		{
			var text = e.Value;
			try {
				decimal newValue = Convert.ToDecimal(
					   text.Text,
					   System.Threading.Thread.CurrentThread.CurrentCulture);
				newValue = Math.Max(newValue, Minimum);
				newValue = Math.Min(newValue, Maximum);

				if (val == newValue) {
					string s = "";
					if (decimalPlaces >= 0) {
						s = val.ToString("F" + decimalPlaces.ToString());
					} else {
						s = val.ToString();
					}

					if (text.Text != s) {
						text.Text = s;
					}
					return;
				}
				val = newValue;
				UpdateControlValue(null);
			} catch {
				string s = "";
				if (decimalPlaces >= 0) {
					s = val.ToString("F" + decimalPlaces.ToString());
				} else {
					s = val.ToString();
				}

				text.Text = s;
			}

			if (Execute != null) Execute(this, EventArgs.Empty);
		}

		private void nud_UpDownButtonUp(object sender, CustomControls.UpDownButtonEventArgs e)
		{
			if (UpDownButtonUpEvent != null)
				UpDownButtonUpEvent(this, e);
		}

		private void nud_UpDownButtonDown(object sender, CustomControls.UpDownButtonEventArgs e)
		{
			if (UpDownButtonDownEvent != null)
				UpDownButtonDownEvent(this, e);
		}

		private void text_LostFocus(object sender, EventArgs e)
		{
			TextChangeWatcher watcher;
			if (watcherTable.TryGetValue((TextBox)sender, out watcher)) {
				watcher.DoEvent();
			}
		}

		/// <summary>
        /// コントロールに現在値を表示させる
        /// </summary>
        private void UpdateControlValue(Control _except)
		{
			// Passing null excludes nothing, so every component, including the one that started
			// the change, is rewritten.
			foreach(Component cp in Components) {
				if (cp != _except) {
					if (cp is NumericUpDown) {
						var nud = (NumericUpDown)cp;
						// A NumericUpDown whose own range does not contain the value is skipped,
						// because assigning an out-of-range Value throws.
						if (nud.Minimum <= val && val <= nud.Maximum) {
							TextBox tb = null;
							foreach(Control ctrl in nud.Controls) {
								if (ctrl is TextBox) {
									tb = (TextBox)ctrl;
									break;
								}
							}
							TextChangeWatcher watcher = null;
							if (watcherTable.ContainsKey(tb)) {
								watcher = watcherTable[tb];
								// Abort stays raised on this box's watcher only for the duration
								// of the write.
								watcher.Abort = true;
							}
							nud.Value = val;
							if (watcher != null) {
								watcher.Abort = false;
							}
						}
					} else if (cp is TextBox) {
						TextBox tb = (TextBox)cp;
						string str = "";
						if (decimalPlaces >= 0) {
							str = val.ToString("F" + decimalPlaces.ToString());
						} else {
							str = val.ToString();
						}

						// Writing only when the text differs avoids raising a text change when
						// nothing would change.
						if (tb.Text != str) {
							TextChangeWatcher watcher = null;
							if (watcherTable.ContainsKey(tb)) {
								watcher = watcherTable[tb];
								watcher.Abort = true;
							}
							tb.Text = str;
							if (watcher != null) {
								watcher.Abort = false;
							}
						}
					}
				}
			}
		}

		private void SetEvent(Component _component)
		{
			// Button events are forwarded with this component as the sender.
			if (_component is CustomControls.CustomNumericUpDownEx) {
				CustomControls.CustomNumericUpDownEx nud = (CustomControls.CustomNumericUpDownEx)_component;
				nud.UpDownButtonDown += nud_UpDownButtonDown;
				nud.UpDownButtonUp += nud_UpDownButtonUp;
			}
			if (_component is NumericUpDown) {
				NumericUpDown nud = (NumericUpDown)_component;
				nud.ValueChanged += NumericUpDownValuedCommandComponent_ValueChanged;
				foreach(var c in nud.Controls) {
					if (c is TextBox) {
						var text = (TextBox)c;
						TextChangeWatcher watcher = new TextChangeWatcher(text);
						watcher.Enable = textWatcherEnable;
						watcher.TextChanged += text_TextChanged;
						watcherTable[text] = watcher;
					}
				}
			} else if (_component is TextBox) {
				TextBox text = (TextBox)_component;
				TextChangeWatcher watcher = new TextChangeWatcher(text);
				watcher.Enable = textWatcherEnable;
				watcher.TextChanged += text_TextChanged;
				watcherTable[text] = watcher;
				// Only standalone TextBoxes get the lost-focus hook, which asks the watcher to
				// fire when focus leaves.
				text.LostFocus += text_LostFocus;
			}
		}

		private void ApplyMinimum(Component _component)
		{
			if (_component is NumericUpDown) {
				((NumericUpDown)_component).Minimum = min;
			} else if (_component is CustomControls.NumericTextBox) {
				((CustomControls.NumericTextBox)_component).AllowNegativeSign = (Math.Sign(min) < 0);
			}
		}

		private void ApplyMaximum(Component _component)
		{
			if (_component is NumericUpDown) {
				((NumericUpDown)_component).Maximum = max;
			}
		}

		private void ApplyEnabled(Component _component)
		{
			if (_component is Control) {
				((Control)_component).Enabled = enabled;
			}
		}

		private void ApplyVisible(Component _component)
		{
			if (_component is Control) {
				((Control)_component).Visible = visible;
			}
		}

	}
}
