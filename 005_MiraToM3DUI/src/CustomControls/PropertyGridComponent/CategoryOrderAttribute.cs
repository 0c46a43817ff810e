/*
 * Attribute, repeatable on a class, that pairs a category name with an integer order and only
 * stores the two values given to its constructor.
 */
using System;

namespace MiraTo.M3DUI.CustomControls.PropertyGridComponent
{
	/// <summary>
	/// Summary description for CategoryOrder
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string catetoryName, int order)
		{
			this.CategoryName = catetoryName;
			this.Order = order;
		}

		public string CategoryName { get; }

		public int Order { get; }
	}


}
