/*
 * Display-name attribute for properties whose text is read once, in the constructor, from the
 * resource type's static ResourceManager under the given key; DisplayName then returns that stored
 * text.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace MiraTo.M3DUI.CustomControls.PropertyGridComponent
{
	/// <summary>
	/// Summary description for LocalizePropertyDisplayNameAttribute
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class LocalizePropertyDisplayNameAttribute : DisplayNameAttribute
	{
		public LocalizePropertyDisplayNameAttribute(string resourceName, Type resourceType)
		{
			ResourceManager resManager = (ResourceManager)resourceType.GetProperty("ResourceManager").GetValue(resourceType);
			this.DisplayName = resManager.GetString(resourceName);
		}

		public override string DisplayName { get; }
	}
}
