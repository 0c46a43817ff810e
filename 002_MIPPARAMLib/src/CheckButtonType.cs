/*
 * Distinguishes radio-button style (0) from push-like style (1) for a check button.
 */
namespace MIPPARAMLib
{
    public enum CheckButtonType
    {
        RadioButton,
        PushLike
    }
}
