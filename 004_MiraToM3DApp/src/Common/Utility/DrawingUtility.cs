using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.Utility
{
    /// <summary>
    /// Drawing helpers shared by the chart label operations.
    /// </summary>
    public static class DrawingUtility
    {
        /// <summary>
        /// Returns the size in pixels that the text takes when drawn with the font on the control,
        /// as the label hit tests compare it with mouse positions on the chart.
        /// </summary>
        public static SizeF MeasureString(string text, Font font, Control control)
        {
            using (Graphics g = control.CreateGraphics())
            {
                return g.MeasureString(text, font);
            }
        }
    }
}
