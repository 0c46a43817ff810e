namespace MiraTo.M3DUI
{
  using System.Windows.Forms;
  using MiraTo.M3DUI.Win32API;

  /// <summary>
  /// The palette control.
  /// </summary>
  public class ControlPalettePanel : Panel
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ControlPalettePanel" /> class.
    /// </summary>
    public ControlPalettePanel()
    {
    }

    /// <summary>
    /// Processes Windows messages.
    /// </summary>
    /// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message" /> to process.</param>
    protected override void WndProc(ref Message m)
    {
      // Runs on every non-client size calculation while the window style has the horizontal scroll
      // bar bit set.
      if (m.Msg == User32.WM.NCCALCSIZE &&
        (User32.GetWindowLong(m.HWnd, User32.GWL.STYLE) &
          (int)User32.WS.HSCROLL) != 0)
      {
        // The bar is hidden before the base class handles the message, so the sizing that follows
        // sees the style without it.
        User32.ShowScrollBar(
          m.HWnd, User32.SB.HORZ, 0);
      }
      base.WndProc(ref m);
    }
  }
}
