/*
 * Constraint kind for a parameter's values: free, range, or enumerated set.
 */
namespace MIPPARAMLib
{
    public enum EMIPPAR_LIMITATION
    {
        EMIPPAR_FREE,
        EMIPPAR_RANGE,
        EMIPPAR_ENUM
    }
}
