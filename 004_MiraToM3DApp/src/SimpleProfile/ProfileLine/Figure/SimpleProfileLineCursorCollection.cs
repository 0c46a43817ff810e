/*
 * Holds cursors in order and raises Changed after each add or non-empty clear. Between BeginUpdate
 * and EndUpdate, changes are only noted, and EndUpdate then raises a single Changed if any
 * occurred. Update blocks do not nest, so the first EndUpdate ends the batching.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure
{
	internal class SimpleProfileLineCursorCollection<T> : IEnumerable<T>, IEnumerable where T : ISimpleProfileLineCursor
	{
		private List<T> list = new List<T>();

		private bool isChangeEventReserving;

		public event EventHandler Changed;

		public int Count => list.Count;

		/// <summary>
		/// ToArray returns a new array, so changing it does not affect the collection.
		/// </summary>
		public T[] Items => list.ToArray();

		private bool IsUpdating { get; set; }

		public IEnumerator<T> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}

		public void AddRange(T[] cursors)
		{
			list.AddRange(cursors);
			RaiseChangedEvent();
		}

		public void Add(T cursor)
		{
			AddRange(new T[1] { cursor });
		}

		public void Clear(bool disposeItem)
		{
			// Clearing an empty collection raises nothing. When disposeItem is true, each cursor
			// is disposed before the list is emptied.
			if (Count > 0)
			{
				if (disposeItem)
				{
					list.ForEach(delegate(T item)
					{
						item.Dispose();
					});
				}
				list.Clear();
				RaiseChangedEvent();
			}
		}

		public void BeginUpdate()
		{
			if (!IsUpdating)
			{
				IsUpdating = true;
				isChangeEventReserving = false;
			}
		}

		public void EndUpdate()
		{
			IsUpdating = false;
			if (isChangeEventReserving)
			{
				RaiseChangedEvent();
			}
		}

		private void RaiseChangedEvent()
		{
			if (IsUpdating)
			{
				isChangeEventReserving = true;
				return;
			}
			isChangeEventReserving = false;
			this.Changed?.Invoke(this, EventArgs.Empty);
		}
	}
}
