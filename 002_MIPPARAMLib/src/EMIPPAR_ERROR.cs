/*
 * Result codes the parameter component can report; S_LIMIT is the only positive, status-style
 * entry, and the rest carry the E_ prefix.
 */
namespace MIPPARAMLib {

	public enum EMIPPAR_ERROR {
		E_READONLY = -536739839,
		S_LIMIT = 1610743810,
		E_FIXEDDATATYPE = -536739837,
		E_ILLEGAL_LIMITATIONTYPE = -536739836,
		E_UNIT_NOT_SPECIFIED = -536739835,
		E_DATATYPE_NOT_NUMERICAL = -536739834,
		E_RANGE_STEPS_OVERFLOW = -536739833,
		E_NOT_IN_ENUMSET = -536739832,
		E_ENUMSET_IS_EMPTY = -536739831
	}
}
