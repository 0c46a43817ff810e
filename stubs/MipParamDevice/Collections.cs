// Stand-in for the MipParam COM controls, which are not had here: the parameter collection
// (MipParameterCollection) and the plain value collection (VariantCollection).
using System.Collections;
using System.Collections.Generic;
using MIPPARAMLib;

namespace MipParamDevice
{
	/// <summary>
	/// Parameters in the order added; Sort orders them by title, ascending when bAscending is
	/// nonzero.
	/// </summary>
	public class ParameterList : MipParameterCollection
	{
		private readonly List<IMipParameter> items = new List<IMipParameter>();

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public void Add(IMipParameter varItem)
		{
			items.Add(varItem);
		}

		public void Sort(int bAscending)
		{
			items.Sort((a, b) =>
			{
				a.Title(out string titleA);
				b.Title(out string titleB);
				int order = string.CompareOrdinal(titleA, titleB);
				return bAscending != 0 ? order : -order;
			});
		}
	}

	/// <summary>Plain values in the order added.</summary>
	public class ValueList : VariantCollection
	{
		private readonly List<object> items = new List<object>();

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public void Add(object varItem)
		{
			items.Add(varItem);
		}
	}
}
