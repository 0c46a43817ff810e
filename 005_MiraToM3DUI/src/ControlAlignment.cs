namespace MiraTo.M3DUI
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using Design = System.ComponentModel.DesignerAttribute;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;

  /// <summary>
  /// The control alignment component.
  /// </summary>
  public class ControlAlignment : Component
  {
    private ControlAlign align = ControlAlign.VerticalCenter;
    private Control reference;
    private List<Component> components = new List<Component>();

    /// <summary>
    /// Gets or sets the align.
    /// </summary>
    /// <value>The align.</value>
    public ControlAlign Align
    {
      get { return this.align; }
      set
      {
        // Setting the same value again does not move any control.
        if (value != this.align)
        {
          this.align = value;
          this.AlignControls();
        }
      }
    }

    /// <summary>
    /// Gets or sets the reference.
    /// </summary>
    /// <value>The reference.</value>
    public Control Reference
    {
      get { return this.reference; }
      set
      {
        // The old reference is unhooked first, so one component never follows two references.
        if (this.reference != null)
        {
          this.reference.LocationChanged -= this.Reference_BoundsChanged;
          this.reference.SizeChanged -= this.Reference_BoundsChanged;
        }
        this.reference = value;
        // With a null reference the controls are left where they are until a reference is set.
        if (this.reference != null)
        {
          this.reference.LocationChanged += this.Reference_BoundsChanged;
          this.reference.SizeChanged += this.Reference_BoundsChanged;
          this.AlignControls();
        }
      }
    }

    /// <summary>
    /// Gets or sets the components.
    /// </summary>
    /// <value>The components.</value>
    [Editor(typeof(AlignmentControlSelectingEditor), typeof(UITypeEditor))]
    public Component[] Components
    {
      get
      {
        return this.components.ToArray();
      }
      set
      {
        // Every item is cast to Control, so a component that is not a control throws
        // InvalidCastException here and in AlignControls.
        foreach (Control c in this.components)
        {
          c.LocationChanged -= this.Control_BoundsChanged;
          c.SizeChanged -= this.Control_BoundsChanged;
        }
        this.components.Clear();
        // Passing null throws from AddRange after the old items were already cleared and unhooked.
        this.components.AddRange(value);
        // Each control is hooked so that moving or resizing it by hand snaps it back into
        // alignment.
        foreach (Control c in this.components)
        {
          c.LocationChanged += this.Control_BoundsChanged;
          c.SizeChanged += this.Control_BoundsChanged;
        }
        this.AlignControls();
      }
    }

    /// <summary>
    /// Handles the reference changing bounds.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event arguments.</param>
    private void Reference_BoundsChanged(Object sender, EventArgs e)
    {
      this.AlignControls();
    }

    /// <summary>
    /// Handles the control changing bounds.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event arguments.</param>
    private void Control_BoundsChanged(Object sender, EventArgs e)
    {
      // Only the control that moved is realigned, not the whole set.
      this.AlignControl((Control)sender);
    }

    /// <summary>
    /// Aligns the controls.
    /// </summary>
    private void AlignControls()
    {
      // Without a reference the controls keep their current bounds.
      if (this.Reference == null) return;
      this.components.ForEach(c => this.AlignControl((Control)c));
    }

    /// <summary>
    /// Aligns the control.
    /// </summary>
    /// <param name="c">The control.</param>
    private void AlignControl(Control c)
    {
      if (this.Reference == null) return;
      // Both handlers are detached while moving the control, so the Left or Top assignment below
      // does not raise Control_BoundsChanged and re-enter this method for the same control.
      c.LocationChanged -= this.Control_BoundsChanged;
      c.SizeChanged -= this.Control_BoundsChanged;
      try
      {
        switch (this.Align)
        {
          case ControlAlign.Left:
            this.AlignLeft(c);
            break;
          case ControlAlign.Right:
            this.AlignRight(c);
            break;
          case ControlAlign.HorizontalCenter:
            this.AlignHorizontalCenter(c);
            break;
          case ControlAlign.Top:
            this.AlignTop(c);
            break;
          case ControlAlign.Bottom:
            this.AlignBottom(c);
            break;
          case ControlAlign.VerticalCenter:
            this.AlignVerticalCenter(c);
            break;
          default:
            break;
        }
      }
      finally
      {
        // Reattached in finally so the control keeps following the reference even if an alignment
        // step throws.
        c.LocationChanged += this.Control_BoundsChanged;
        c.SizeChanged += this.Control_BoundsChanged;
      }
    }

    /// <summary>
    /// Aligns the control left.
    /// </summary>
    /// <param name="c">The control.</param>
    private void AlignLeft(Control c)
    {
      var refLeft = this.Reference.Left;
      c.Left = refLeft;
    }

    /// <summary>
    /// Aligns the control right.
    /// </summary>
    /// <param name="c">The control.</param>
    private void AlignRight(Control c)
    {
      var refRight = this.Reference.Right;
      var compWidth = c.Width;
      // The control's own width is kept; only its Left moves so its right edge matches the
      // reference.
      c.Left = refRight - compWidth;
    }

    /// <summary>
    /// Aligns the control to the horizontal center.
    /// </summary>
    /// <param name="c">The control.</param>
    private void AlignHorizontalCenter(Control c)
    {
      // Integer division rounds the half width down, e.g. Left 10 and Width 101 give a centre of
      // 60.
      var refCenter = this.Reference.Left + this.Reference.Width / 2;
      var compWidthHalf = c.Width / 2;
      // With a reference of Left 10 and Width 100 and a control of Width 41, Left becomes 60 - 20
      // = 40.
      c.Left = refCenter - compWidthHalf;
    }

    /// <summary>
    /// Aligns the control top.
    /// </summary>
    /// <param name="c">The control.</param>
    private void AlignTop(Control c)
    {
      var refTop = this.Reference.Top;
      c.Top = refTop;
    }

    /// <summary>
    /// Aligns the control bottom.
    /// </summary>
    /// <param name="c">The control.</param>
    private void AlignBottom(Control c)
    {
      var refBottom = this.Reference.Bottom;
      var compHeight = c.Height;
      // Only Top moves; the control's height is kept.
      c.Top = refBottom - compHeight;
    }

    /// <summary>
    /// Aligns the control to the vertical center.
    /// </summary>
    /// <param name="c">The control.</param>
    private void AlignVerticalCenter(Control c)
    {
      var refCenter = this.Reference.Top + this.Reference.Height / 2;
      var compHeightHalf = c.Height / 2;
      // Reference Top 0 and Height 50 with a control of Height 21 give Top 25 - 10 = 15.
      c.Top = refCenter - compHeightHalf;
    }
  }
}
