/*
 * Helpers that test whether a form is reachable on any monitor, and that place or size a form so
 * it stays within a screen's working area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common
{
    internal static class WindowPositioning
    {
        public static bool OutOfScreen(Form form)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                Rectangle workingArea = screen.WorkingArea;
                // A form counts as on-screen if its top edge lies within a working area, outside
                // its last 10 pixels, and at least 10 pixels overlap horizontally, e.g. Left 1915
                // on an area ending at 1920 fails.
                if (
                    form.Top >= workingArea.Top &&
                    form.Top <= (workingArea.Bottom - 10) &&
                    (form.Left <= (workingArea.Right - 10) &&
                     form.Right >= (workingArea.Left + 10)))
                {
                    return false;
                }
            }
            return true;
        }

        public static void SetLocation(Form form, Point location)
        {
            Rectangle workingArea = Screen.GetWorkingArea(location);
            int x = location.X;
            int y = location.Y;
            // Only right and bottom overflow is corrected, e.g. x 1500 with width 800 against a
            // right edge of 1920 becomes 1120.
            form.Left = (x + form.Width <= workingArea.Right) ? x : (workingArea.Right - form.Width);
            form.Top = (y + form.Height <= workingArea.Bottom) ? y : (workingArea.Bottom - form.Height);
        }

        public static void SetLocationOnCenterScreen(Form form)
        {
            Rectangle workingArea = Screen.GetWorkingArea(form);
            int x = (workingArea.Width - form.Width) / 2 + workingArea.Left;
            int y = (workingArea.Height - form.Height) / 2 + workingArea.Top;
            // Max keeps the top-left corner inside the area when the form is larger than the area.
            form.Left = System.Math.Max(x, workingArea.Left);
            form.Top = System.Math.Max(y, workingArea.Top);
        }

        public static void SetBounds(Form form, Rectangle bounds)
        {
            Rectangle workingArea = Screen.GetWorkingArea(bounds.Location);
            // Size is capped before SetLocation runs, so its edge clamping uses the final width
            // and height.
            form.Width = System.Math.Min(workingArea.Width, bounds.Width);
            form.Height = System.Math.Min(workingArea.Height, bounds.Height);
            SetLocation(form, bounds.Location);
        }
    }
}
