/*
 * Panel that paints a group-box frame over its whole client area with GroupBoxRenderer, drawn in
 * the disabled style whenever the panel's Enabled is false.
 */
namespace MiraTo.M3DUI.CustomControls
{
  public class GroupingPanel : System.Windows.Forms.Panel
  {
    /// <summary>
    /// paint event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
      base.OnPaint(e);
      System.Drawing.Rectangle r = this.ClientRectangle;
      System.Windows.Forms.VisualStyles.GroupBoxState state =
        this.Enabled ? System.Windows.Forms.VisualStyles.GroupBoxState.Normal : System.Windows.Forms.VisualStyles.GroupBoxState.Disabled;
      System.Windows.Forms.GroupBoxRenderer.DrawGroupBox(e.Graphics, r, state);
    }
  }
}
