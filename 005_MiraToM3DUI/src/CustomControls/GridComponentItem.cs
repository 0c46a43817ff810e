using System.Collections.Generic;


namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// グリッドコンポーネンサブアイテム．
	/// </summary>
	public class GridComponentItem<T>
	{
		/// <summary>
		/// Gets sub item.
		/// </summary>
		/// <returns>The sub item.</returns>
		/// <param name="subItemKey">Sub item key.</param>
		public object GetSubItem(T subItemKey)
		{
			// A missing key and a stored null both return null. A null key throws for a
			// Dictionary.
			if (subItems.ContainsKey(subItemKey))
			{
				return subItems[subItemKey];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Sets sub item.
		/// </summary>
		/// <param name="subItemKey">Sub item key.</param>
		/// <param name="value">Value.</param>
		public void SetSubItem(T subItemKey, object value)
		{
			// Overwrites any existing value for the key; it does not throw on duplicates.
			subItems[subItemKey] = value;
		}
		private Dictionary<T, object> subItems = new Dictionary<T, object>();
	}
	
}
