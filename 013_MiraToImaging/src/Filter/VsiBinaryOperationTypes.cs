/*
 * Names ten two-operand operations, numbered 0 (Add) to 9 (Mean).
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiBinaryOperationTypes
    {
        Add,
        Sub,
        Mul,
        Div,
        And,
        Or,
        Xor,
        Max,
        Min,
        Mean,
    }
}
