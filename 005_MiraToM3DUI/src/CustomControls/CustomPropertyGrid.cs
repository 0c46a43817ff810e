/*
 * Before the grid handles a new selection, turns the category order declared on the selected
 * object's type into a Descending value on each property's LocalizeCategoryAttribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls.PropertyGridComponent;

namespace MiraTo.M3DUI.CustomControls
{
	public class CustomPropertyGrid : PropertyGrid
	{


		protected override void OnSelectedObjectsChanged(EventArgs e)
		{
			object obj = SelectedObject;
			if (obj == null)
			{
				base.OnSelectedObjectsChanged(e);
				return;
			}
			var attrs = obj.GetType().GetCustomAttributes(false);
			var cateDic = new Dictionary<string, CategoryOrderAttribute>();
			foreach (var attr in attrs)
			{	
				if (attr is CategoryOrderAttribute categoryOrder)
				{
					// Category names must be unique on a type; Dictionary.Add throws on a
					// duplicate.
					cateDic.Add(categoryOrder.CategoryName, categoryOrder);
				}
			}
			foreach (var propinfo in TypeDescriptor.GetProperties(obj))
			{
				var localize = (LocalizeCategoryAttribute) ((PropertyDescriptor)propinfo).Attributes[typeof(LocalizeCategoryAttribute)];

				if (localize != null)
				{
					CategoryOrderAttribute co;
					if (cateDic.TryGetValue(localize.ResourceName, out co))
					{
						// Reverses the order: with 3 declared categories, Order 0 becomes 2 and
						// Order 2 becomes 0; properties whose category has no declared order are
						// left unchanged.
						localize.Descending = cateDic.Count - co.Order - 1;
					}
				}
			}


			base.OnSelectedObjectsChanged(e);
		}
	}
}
