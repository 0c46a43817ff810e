/*
 * Category attribute whose text comes from a resource. The constructor reads the static
 * ResourceManager property of the given type by reflection and looks up the name once.
 * GetLocalizedString ignores its argument and returns that stored text. When Descending is
 * positive, the text is prefixed with that many tab characters.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Text;

namespace MiraTo.M3DUI.CustomControls.PropertyGridComponent
{
	public class LocalizeCategoryAttribute : CategoryAttribute
	{
		private string categoryName;

		public LocalizeCategoryAttribute(string resourceName, Type resourceType)
		{
			this.ResourceName = resourceName;
			ResourceManager resManager = (ResourceManager)resourceType.GetProperty("ResourceManager").GetValue(resourceType);
			this.categoryName = resManager.GetString(this.ResourceName);
		}

		internal int Descending { get; set; }

		public string ResourceName { get; }

		protected override string GetLocalizedString(string value)
		{
			if (this.Descending > 0)
			{
				StringBuilder sb = new StringBuilder();
				// Example: a Descending value of 2 produces two tabs followed by the category
				// name.
				while (sb.Length < this.Descending)
				{
					sb.Append("\t");
				}
				sb.Append(this.categoryName);
				return sb.ToString();
			}
			else
			{
				return this.categoryName;
			}
		}
	}
}
