/*
 * Two-state choice between automatic and manual operation, Automatic being 0.
 */
namespace MIPPARAMLib
{
    public enum AutoManual
    {
        Automatic,
        Manual
    }
}
