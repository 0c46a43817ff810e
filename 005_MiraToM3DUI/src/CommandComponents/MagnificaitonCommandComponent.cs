/*
 * Links sliders and numeric up-down boxes to one shared magnification value, kept in val, so that
 * a change in any linked control updates the others and raises Execute. Sliders work in tenths:
 * slider position 25 stands for 2.5. The slider range only reaches TrackbarMaximum, while the
 * numeric boxes reach Maximum. The doStart flag stops the controls' change events from feeding
 * back into each other while values are being written. Each numeric box's inner text box is
 * watched by a TextChangeWatcher, so typed text is parsed, range-checked and written back after a
 * pause, and OptionalEnabled chooses whether the slider or the numeric box takes input.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using Logging;
using System.Collections.Generic;

namespace MiraTo.M3DUI.CommandComponents
{
	/// <summary>
	/// 倍率指定
	/// </summary>
	public class MagnificaitonCommandComponent : System.ComponentModel.Component, ICommandComponent
	{
		// Methods
		public MagnificaitonCommandComponent(IContainer container)
		{
			container.Add(this);
			this.InitializeComponent();
		}

		public MagnificaitonCommandComponent()
		{
			this.InitializeComponent();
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

		public void Add(System.ComponentModel.Component _component)
		{
			// Grows the array by one element with each call, then hooks events and pushes the
			// limits, enabled state and visible state to the new control.
			int length = this.componentList.Length;
			System.ComponentModel.Component[] destinationArray = new System.ComponentModel.Component[length + 1];
			System.Array.Copy(this.componentList, destinationArray, length);
			destinationArray[length] = _component;
			this.componentList = destinationArray;
			this.SetControlEvent(_component);
			this.ApplyMinimum(_component);
			// Only the numeric maximum is applied here; a slider's maximum is set only through
			// TrackbarMaximum.
			this.ApplyNumericMaximum(_component);
			this.ApplyEnabled(_component);
			this.ApplyVisible(_component);
			// The new component is passed as the one to skip, so only controls added earlier get
			// val written here. The cast throws for a component that is not a Control.
			this.UpdateControlValue((Control) _component);
		}

		private void ApplyEnabled(System.ComponentModel.Component _component)
		{
			if(_component is System.Windows.Forms.Control)
			{
				// Of the slider and the numeric box only the one of the current mode is enabled.
				((Control)_component).Enabled = this.enabled && ((_component is TrackBar) != this.optionalEnabled);
			}
		}

		private void ApplyMinimum(System.ComponentModel.Component _component)
		{
			if(_component is System.Windows.Forms.TrackBar)
			{
				((System.Windows.Forms.TrackBar)_component).Minimum = this.min * 10;
				return;
			}
			if(_component is System.Windows.Forms.NumericUpDown)
			{
				((System.Windows.Forms.NumericUpDown)_component).Minimum = this.min;
			}
		}

		private void ApplyNumericMaximum(System.ComponentModel.Component _component)
		{
			if(_component is System.Windows.Forms.NumericUpDown)
			{
				((System.Windows.Forms.NumericUpDown)_component).Maximum = this.max;
			}
		}

		private void ApplyTrackBarMaximum(System.ComponentModel.Component _component)
		{
			if (_component is System.Windows.Forms.TrackBar)
			{
				((System.Windows.Forms.TrackBar)_component).Maximum = this.trackbarMax * 10;
			}
		}

		private void ApplyVisible(System.ComponentModel.Component _component)
		{
			if(_component is System.Windows.Forms.Control)
			{
				((Control)_component).Visible = this.visible;
			}
		}

		/// <summary>
		/// Rounds half up at the given number of decimal places. HalfAdjust(1.25, 1) computes 12.5
		/// + 0.5 = 13, floors it to 13 and returns 1.3. For negatives, halves go toward zero, so
		/// -1.25 gives -1.2.
		/// </summary>
		private static double HalfAdjust(double num, int decimalPlaces)
		{
			double scale = Math.Pow(10.0, (double) decimalPlaces);
			num *= scale;
			num = Math.Floor(num + 0.5);
			return (num / scale);
		}

		private void MagnificaitonCommandComponent_ValueChanged(object sender, EventArgs e)
		{
			// doStart stays set while values are pushed, so the numeric box's ValueChanged raised
			// below returns at once instead of writing back to the slider.
			if (!this.doStart)
			{
				this.doStart = true;
				try
				{
					TrackBar bar = (TrackBar)sender;
					// Slider position 37 becomes val 3.7.
					this.val = ((double)bar.Value) / 10.0;
					foreach (System.ComponentModel.Component component in this.Components)
					{
						NumericUpDown down = component as NumericUpDown;
						if (down != null)
						{
							down.Value = (decimal)this.val;
						}
					}
				}
				catch(Exception ex)
				{
					TraceLog.WriteExceptionInfo(ex);
				}
				finally
				{
					this.doStart = false;
				}
				// Execute is raised after doStart is cleared, and it is raised even after a logged
				// exception.
				if (this.Execute != null)
				{
					this.Execute(this, EventArgs.Empty);
				}
			}
		}

		private void NumericUpDownMagnificaitonCommandComponent_ValueChanged(object sender, EventArgs e)
		{
			NumericUpDown down = (NumericUpDown)sender;
			// Read-only boxes are ignored, and so are changes made while doStart is set, so values
			// written by the slider handler or by UpdateControlValue do not echo back.
			if (!down.ReadOnly && !this.doStart)
			{
				this.doStart = true;
				try
				{
					this.val = (double) down.Value;
					foreach(System.ComponentModel.Component component in this.Components)
					{
						TrackBar bar = component as TrackBar;
						// Example with trackbarMax 5: val 3.25 sets the slider to 32. Val 5.7
						// passes because its integer part is 5, and the slider is clamped to 50.
						// Val 6 leaves the slider where it is.
						if((null != bar) && (((int) this.val) <= this.trackbarMax))
						{
							if(this.val >= this.trackbarMax)
							{
								bar.Value = this.trackbarMax * 10;
							}
							else
							{
								bar.Value = (int) (this.val * 10.0);
							}
						}
					}
				}
				catch(Exception ex)
				{
					TraceLog.WriteExceptionInfo(ex);
				}
				finally
				{
					this.doStart = false;
				}
				if (this.Execute != null)
				{
					this.Execute(this, System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Hooks value changes on sliders and numeric boxes. For a numeric box, it also wraps each
		/// inner TextBox in a watcher that reports typed text only while the box is focused, and it
		/// reformats that text on focus.
		/// </summary>
		private void SetControlEvent(System.ComponentModel.Component component)
		{
			if (component is System.Windows.Forms.TrackBar)
			{
				((TrackBar)component).ValueChanged  += new System.EventHandler(this.MagnificaitonCommandComponent_ValueChanged);
			}
			if (component is System.Windows.Forms.NumericUpDown)
			{
				NumericUpDown down = (NumericUpDown)component;
				down.ValueChanged += new System.EventHandler(this.NumericUpDownMagnificaitonCommandComponent_ValueChanged);
				foreach (Control control in down.Controls)
				{
					TextBox text = control as TextBox;
					if (text != null)
					{
						TextChangeWatcher watcher = new TextChangeWatcher(text);
						watcher.FocusedOnly = true;
						watcher.TextChanged += this.text_TextChanged;
						// The table lets the text handlers find a box's watcher and set Abort
						// around their own writes.
						this.watcherTable[text] = watcher;
						text.Enter += new System.EventHandler(this.text_Enter);
					}
				}
			}
		}

		public bool OptionalEnabled
		{
			get
			{
				return this.optionalEnabled;
			}
			set
			{
				SetOptionalEnabled( value, true);
			}
		}

		/// <summary>
		/// Switches which control takes input. With bChangedValue set, switching to numeric mode
		/// reads val from the numeric box and moves the slider if val is at most trackbarMax.
		/// Switching to slider mode reads val from the slider and writes it to the numeric box.
		/// </summary>
		public void SetOptionalEnabled(bool bEnabled, bool bChangedValue)
		{
			this.optionalEnabled = bEnabled;
			foreach (System.ComponentModel.Component component in this.Components)
			{
				TrackBar bar = component as TrackBar;
				if (bar != null)
				{
					TrackBar bar2 = bar;
					if (bChangedValue)
					{
						if (!this.optionalEnabled)
						{
							this.val = ((double) bar2.Value) / 10.0;
						}
						else if (this.val <= this.trackbarMax)
						{
							// Assigning the slider here can raise its ValueChanged, which
							// recomputes val from the slider and raises Execute before this method
							// does.
							bar.Value = (int) (this.val * 10.0);
						}
					}
					bar2.Enabled = !this.optionalEnabled;
				}
				NumericUpDown down = component as NumericUpDown;
				if (down != null)
				{
					NumericUpDown down2 = down;
					if (bChangedValue)
					{
						if (this.optionalEnabled)
						{
							this.val = (double) down2.Value;
						}
						else
						{
							down.Value = (decimal) this.val;
						}
					}
					down2.Enabled = this.optionalEnabled;
				}
			}
			// Execute is raised on every call, even when neither the value nor the mode changed.
			if (this.Execute != null)
			{
				this.Execute(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Picks the shortest text, with at most textMaxDecimalPlaces decimals, that parses back to
		/// exactly value, and shows it only if it is longer than the DecimalPlaces form. Example
		/// with DecimalPlaces 1 and textMaxDecimalPlaces 3: 2.5 shows as 2.5, while 2.125 skips 2,
		/// 2.1 and 2.13 and shows as 2.125 rather than 2.1.
		/// </summary>
		private void SetNumericUpDownText(TextBox control, double value)
		{
			NumericUpDown parent = (NumericUpDown) control.Parent;
			string str = "";
			for (int i = 0; i <= this.textMaxDecimalPlaces; i++)
			{
				str = HalfAdjust(value, i).ToString("F" + i.ToString());
				// Formatting and parsing both use the current culture, so this exact comparison is
				// consistent.
				if (double.Parse(str) == value)
				{
					break;
				}
			}
			string text = "";
			text = HalfAdjust(value, parent.DecimalPlaces).ToString("F" + parent.DecimalPlaces.ToString());
			if (str.Length <= text.Length)
			{
				control.Text = text;
			}
			else
			{
				string maxPlacesText = HalfAdjust(value, this.textMaxDecimalPlaces).ToString("F" + this.textMaxDecimalPlaces);
				if (str.Length <= maxPlacesText.Length)
				{
					control.Text = str;
				}
				else
				{
					control.Text = maxPlacesText;
				}
			}
		}

		private void text_Enter(object sender, EventArgs e)
		{
			TextBox control = (TextBox) sender;
			// Abort keeps the watcher from reporting this reformat as typing. Clearing it
			// afterwards also resyncs the watcher's stored text.
			this.watcherTable[control].Abort = true;
			try
			{
				this.SetNumericUpDownText(control, val);
			}
			finally
			{
				this.watcherTable[control].Abort = false;
			}
		}

		/// <summary>
		/// Runs once typing has paused. The text is parsed in the current culture and rounded half
		/// up to textMaxDecimalPlaces.
		/// </summary>
		private void text_TextChanged(object sender, ValuedEventArgs<System.Windows.Forms.Control> e)
		{
			if (!this.doStart)
			{
				TextBox value = (TextBox)e.Value;
				try
				{
					string text = value.Text;
					int selectionStart = value.SelectionStart;
					double enteredValue = Convert.ToDouble(text, System.Threading.Thread.CurrentThread.CurrentCulture);
					enteredValue = HalfAdjust(enteredValue, this.textMaxDecimalPlaces);
					// For an in-range value, the value goes through the numeric box, whose
					// ValueChanged updates val and the slider. The text is then rewritten from
					// val, and the caret position is restored.
					if ((enteredValue >= this.min) && (enteredValue <= this.max))
					{
						((NumericUpDown) value.Parent).Value = (decimal) enteredValue;
						this.watcherTable[value].Abort = true;
						try
						{
							this.SetNumericUpDownText(value, this.val);
							value.SelectionStart = selectionStart;
						}
						finally
						{
							this.watcherTable[value].Abort = false;
						}
						return;
					}
				}
				catch
				{
				}
				// Out-of-range text, unparsable text and any exception from setting the box's
				// value all end here, and the text is reset to the current val.
				this.watcherTable[value].Abort = true;
				try
				{
					this.SetNumericUpDownText(value, this.val);
				}
				finally
				{
					this.watcherTable[value].Abort = false;
				}
			}
		}

		/// <summary>
		/// Writes val to every linked control except _except while doStart is set, so none of the
		/// change handlers sync values or raise Execute.
		/// </summary>
		private void UpdateControlValue(System.Windows.Forms.Control _except)
		{
			this.doStart = true;
			try
			{
				foreach (System.ComponentModel.Component component in this.Components)
				{
					if (component != _except)
					{
						TrackBar bar = component as TrackBar;
						if (bar != null)
						{
							// Above trackbarMax the slider parks at its Maximum; for example, val
							// 7 with trackbarMax 5 shows the slider at its end.
							if (this.val <= this.trackbarMax)
							{
								bar.Value = ((int)(this.val * 10.0));
							}
							else
							{
								bar.Value = bar.Maximum;
							}
						}
						else
						{
							NumericUpDown down = component as NumericUpDown;
							if (down != null)
							{
								foreach (Control control in down.Controls)
								{
									TextBox key = control as TextBox;
									if ((key != null) && this.watcherTable.ContainsKey(key))
									{
										// Watchers are paused so that the text change caused by
										// setting Value is not reported as user input.
										this.watcherTable[key].Abort = true;
									}
								}
								down.Value = (decimal) this.val;
								foreach (Control control2 in down.Controls)
								{
									TextBox box2 = control2 as TextBox;
									if ((box2 != null) && this.watcherTable.ContainsKey(box2))
									{
										this.watcherTable[box2].Abort = false;
									}
								}
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				TraceLog.WriteExceptionInfo(ex);
			}
			finally
			{
				this.doStart = false;
			}
		}
		
		// Fields
		private IContainer components; // コンテナ
		
		/// <summary>
		/// Starts empty; each Add replaces it with a copy that is one element larger.
		/// </summary>
		private System.ComponentModel.Component[] componentList = new System.ComponentModel.Component[0];
		/// <summary>
		/// Reentrancy guard for the mutual updates between sliders and numeric boxes.
		/// </summary>
		private bool doStart;
		private bool enabled = true;
		private int max = 0x3e8;
		private int min;
		private bool optionalEnabled;
		/// <summary>
		/// The default of 0 means typed text is rounded to whole numbers unless this is raised.
		/// </summary>
		private int textMaxDecimalPlaces;
		/// <summary>
		/// Upper end of the slider range in whole units; the slider maximum is ten times this.
		/// </summary>
		private int trackbarMax = 5;
		private double val;
		private bool visible = true;
		private readonly Dictionary<TextBox, TextChangeWatcher> watcherTable = new Dictionary<TextBox, TextChangeWatcher>();

		// Properties
		[Editor(typeof(ValuedControlSelectingEditor), typeof(UITypeEditor))]
		public System.ComponentModel.Component[] Components
		{
			get
			{
				return this.componentList;
			}
			set
			{
				// Replacing the array hooks events on every element, but it does not apply limits,
				// enabled state or visible state.
				this.componentList = value;
				foreach (System.ComponentModel.Component component in this.componentList)
				{
					this.SetControlEvent(component);
				}
			}
		}

		/// <summary>
		/// Keeps its own flag, so OptionalEnabled still decides which control takes input.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
				foreach (System.ComponentModel.Component component in this.Components)
				{
					this.ApplyEnabled(component);
				}
			}
		}

		// Events
		public event EventHandler Execute;

		public int Maximum
		{
			get
			{
				return this.max;
			}
			set
			{
				this.max = value;
				foreach (System.ComponentModel.Component component in this.Components)
				{
					this.ApplyNumericMaximum(component);
				}
			}
		}

		public int Minimum
		{
			get
			{
				return this.min;
			}
			set
			{
				this.min = value;
				// Raising the minimum above the current value pulls val up through Value, which
				// pushes it to the controls and raises Execute before the new minimum reaches the
				// controls.
				if (this.Value < this.min)
				{
					this.Value = this.min;
				}
				foreach (System.ComponentModel.Component component in this.Components)
				{
					this.ApplyMinimum(component);
				}
			}
		}

		public int TextMaxDecimalPlaces
		{
			get
			{
				return this.textMaxDecimalPlaces;
			}
			set
			{
				// Only stored here; it is used the next time text is formatted or parsed.
				this.textMaxDecimalPlaces = value;
			}
		}

		public int TrackbarMaximum
		{
			get
			{
				return this.trackbarMax;
			}
			set
			{
				// Sliders get a maximum of trackbarMax * 10; existing slider values are not
				// re-synced here.
				this.trackbarMax = value;
				foreach (System.ComponentModel.Component component in this.Components)
				{
					this.ApplyTrackBarMaximum(component);
				}
			}
		}

		public double Value
		{
			get
			{
				return this.val;
			}
			set
			{
				// Clamps into [min, max]: with min 0 and max 10, setting 12 stores 10.
				if (this.max < value)
				{
					this.val = this.max;
				}
				else if (this.min > value)
				{
					this.val = this.min;
				}
				else
				{
					this.val = value;
				}
				// Passing null skips no control, so every linked control is updated.
				this.UpdateControlValue(null);
				if (this.Execute != null)
				{
					this.Execute(this, EventArgs.Empty);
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
				foreach (System.ComponentModel.Component component in this.Components)
				{
					this.ApplyVisible(component);
				}
			}
		}
	}
}
