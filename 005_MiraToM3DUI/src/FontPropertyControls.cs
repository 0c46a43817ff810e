/*
 * Holds a font selector and a size spinner together, so the pair can be passed around and read as
 * one unit.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI;

public class FontPropertyControls
{
    private FontComboBox fontComboBox;

    private NumericUpDown nudSize;

    public FontPropertyControls(FontComboBox fontComboBox, NumericUpDown nudSize)
    {
        this.fontComboBox = fontComboBox;
        this.nudSize = nudSize;
    }

    public FontComboBox FontComboBox => fontComboBox;

    public NumericUpDown SizeNumericUpDown => nudSize;
}
