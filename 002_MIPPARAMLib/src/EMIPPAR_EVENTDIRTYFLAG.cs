/*
 * Change kinds numbered 1 to 3, matching IMipParamEventSink's dispatch ids.
 */
namespace MIPPARAMLib
{
    public enum EMIPPAR_EVENTDIRTYFLAG
    {
        EMIPPAR_VALUECHANGED = 1,
        EMIPPAR_INFOCHANGED = 2,
        EMIPPAR_DISCONNECT = 3
    }
}
