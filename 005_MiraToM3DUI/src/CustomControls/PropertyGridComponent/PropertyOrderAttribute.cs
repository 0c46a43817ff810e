/*
 * Lets properties carry an integer order and lets a type converter list them by it.
 * PropertyOrderConverter copies the descriptors that TypeDescriptor returns into a list. It sorts
 * that list with a comparer that puts ordered properties first, by ascending order, and unordered
 * ones last. It then reorders the original collection by the resulting names.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.CustomControls.PropertyGridComponent
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;

	/// <summary>
	/// Summary description for PropertyOrderAttribute
	/// </summary>
	public class PropertyOrderAttribute : Attribute
	{
		public PropertyOrderAttribute(int order)
		{
			this.PropertyOrder = order;
		}

		public virtual int PropertyOrder { get; }
	}

	public class PropertyOrderConverter : TypeConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attributes);
			List<PropertyDescriptor> propertyDescriptors = new List<PropertyDescriptor>();
			foreach (PropertyDescriptor descriptor in propertyDescriptorCollection)
			{
				propertyDescriptors.Add(descriptor);
			}
			propertyDescriptors.Sort(new PropertyDescriptorComparer());
			string[] names = propertyDescriptors.Select(d => d.Name).ToArray();
			// PropertyDescriptorCollection.Sort with a name array returns a new collection that
			// follows the given name order.
			return propertyDescriptorCollection.Sort(names);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		private class PropertyDescriptorComparer : IComparer<PropertyDescriptor>
		{
			public int Compare(PropertyDescriptor x, PropertyDescriptor y)
			{
				PropertyOrderAttribute xpoa = (PropertyOrderAttribute)x.Attributes[typeof(PropertyOrderAttribute)];
				PropertyOrderAttribute ypoa = (PropertyOrderAttribute)y.Attributes[typeof(PropertyOrderAttribute)];
				// Example: x with order 3 and y without the attribute returns -1, so x is placed
				// before y; two unordered properties compare equal.
				if (xpoa == null && ypoa == null)
				{
					return 0;
				}
				else if (xpoa == null)
				{
					return 1;
				}
				else if (ypoa == null)
				{
					return -1;
				}
				else
				{
					return xpoa.PropertyOrder.CompareTo(ypoa.PropertyOrder);
				}
			}
		}
	}
}
