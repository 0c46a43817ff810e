/*
 * Value type codes numbered like COM VARTYPE, hence the gaps after VtString; VtBool is 11,
 * VtResult 25.
 */
namespace MIPPARAMLib
{
    public enum EMIPPAR_VARENUM
    {
        VtEmpty,
        VtNull,
        VtInteger,
        VtLong,
        VtSingle,
        VtDouble,
        VtCurrency,
        VtDate,
        VtString,
        VtError = 10,
        VtBool = 11,
        VtDecimal = 14,
        VtChar = 16,
        VtByte = 17,
        VtWord = 18,
        VtDWord = 19,
        VtResult = 25
    }
}
