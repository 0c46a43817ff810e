/*
 * Groups a calibration value's input control with optional labels for its unit and its original
 * value. Callers reach the input through ValueInputControl and set the two label texts without
 * checking the labels for null first.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI;

public class CalibrationValueControlSet<T> where T : IDecimalValuedCommandComponent
{
    private T valueInputControl;

    private Control unitDisplayControl;

    private Control originalValueDisplayControl;

    public CalibrationValueControlSet(T _valueInputControl, Control _unitDisplayControl, Control _originalValueDisplayControl)
    {
        valueInputControl = _valueInputControl;
        unitDisplayControl = _unitDisplayControl;
        originalValueDisplayControl = _originalValueDisplayControl;
    }

    public T ValueInputControl => valueInputControl;

    public string UnitString
    {
        set
        {
            // If there is no unit control, this setter does nothing, and the text is not kept
            // anywhere else.
            if (unitDisplayControl != null)
            {
                unitDisplayControl.Text = value;
            }
        }
    }

    public string OriginalValueString
    {
        set
        {
            if (originalValueDisplayControl != null)
            {
                originalValueDisplayControl.Text = value;
            }
        }
    }
}
