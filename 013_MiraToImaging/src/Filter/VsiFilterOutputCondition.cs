/*
 * Chooses among Abs, Plus and Minus, numbered 0 to 2.
 */
namespace MiraTo.Imaging.Filter
{
    public enum VsiFilterOutputCondition
    {
        Abs,
        Plus,
        Minus,
    }
}
