/*
 * Draws a horizontal color strip one pixel column at a time for the scheme given to
 * SetPseudoColor. Built-in schemes get each column's color from PseudoColor.GetColor, and the User
 * scheme samples the supplied palette instead.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DUI;

public class ColorBar : Panel
{
    private PseudoColors pseudoColor;

    private Color[] pseudoPalette;

    public void SetPseudoColor(PseudoColors pseudoColor, Color[] pseudoPalette)
    {
        // Skips the redraw when the scheme is unchanged, except for User, whose palette can differ
        // between calls.
        if (pseudoColor == this.pseudoColor && pseudoColor != PseudoColors.User)
        {
            return;
        }

        this.pseudoColor = pseudoColor;
        this.pseudoPalette = pseudoPalette;
        Refresh();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (pseudoColor != PseudoColors.User)
        {
            for (int i = 0; i < base.Width - 1; i++)
            {
                double num = (double)i / (double)base.Width;
                using (SolidBrush brush = new SolidBrush(PseudoColor.GetColor(pseudoColor, num)))
                {
                    e.Graphics.FillRectangle(brush, i, 0, 1, base.Height);
                }
            }
            return;
        }
        for (int i = 0; i < base.Width - 1; i++)
        {
            double num = (double)i / (double)base.Width;
            // Scales the column's fraction of the width to a palette index; for example, with
            // width 100 and 5 entries, column 50 gives 0.5 * 4 = 2.
            int paletteIndex = (int)((double)(pseudoPalette.Length - 1) * num);
            using (SolidBrush brush2 = new SolidBrush(pseudoPalette[paletteIndex]))
            {
                e.Graphics.FillRectangle(brush2, i, 0, 1, base.Height);
            }
        }
    }
}
