/*
 * Hands out MemoryBlock records in two modes, chosen by whether size is nonzero. With size zero,
 * each block gets its own memory from Module1.GlobalAlloc, and Free releases it. Otherwise blocks
 * are placed in gaps of one region starting at address, and Reallocate compacts the region when no
 * gap fits. In both modes the allocations list records every live block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class DibMemoryManager
{
	private static IntPtr address = System.IntPtr.Zero;

	private static ulong size = 0uL;

	/// <summary>
	/// Live blocks; the gap search assumes they are kept in ascending address order.
	/// </summary>
	private static List<MemoryBlock> allocations = new List<MemoryBlock>();

	private static EventHandler reallocatedHandler;

	public static event EventHandler Reallocated
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			reallocatedHandler = (EventHandler)Delegate.Combine(reallocatedHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			reallocatedHandler = (EventHandler)Delegate.Remove(reallocatedHandler, value);
		}
	}

	[SpecialName]
	protected static void raise_Reallocated(object value0, EventArgs value1)
	{
		EventHandler eventHandler = reallocatedHandler;
		if (eventHandler != null)
		{
			eventHandler(value0, value1);
		}
	}

	public static MemoryBlock Allocate(ulong _size)
	{
		if ((byte)((size == 0) ? 0 : 1) != 0)
		{
			MemoryBlock memoryBlock = SearchEmptyBlock(_size);
			if (memoryBlock == null)
			{
				// No gap fits, so blocks are packed together and the search is retried once before
				// giving up.
				Reallocate();
				memoryBlock = SearchEmptyBlock(_size);
				if (memoryBlock == null)
				{
					throw new OutOfMemoryException();
				}
			}
			// Only the requested size is recorded; the rest of the gap stays free for later
			// searches.
			MemoryBlock memoryBlock2 = new MemoryBlock(memoryBlock.Address, _size);
			allocations.Add(memoryBlock2);
			allocations.Sort(MemoryBlock.Compare);
			return memoryBlock2;
		}
		unsafe
		{
			void* ptr = Module1.GlobalAlloc(64u, _size);
			if (ptr != null)
			{
				MemoryBlock memoryBlock3 = new MemoryBlock(new IntPtr(ptr), _size);
				allocations.Add(memoryBlock3);
				allocations.Sort(MemoryBlock.Compare);
				return memoryBlock3;
			}
			throw new OutOfMemoryException();
		}
	}

	public static void Free(MemoryBlock _allocation)
	{
		// In pooled mode, freeing only drops the record, which reopens its range as a gap.
		if ((byte)((size == 0) ? 0 : 1) != 0)
		{
			if (allocations.Contains(_allocation))
			{
				allocations.Remove(_allocation);
			}
			return;
		}
		unsafe
		{
			Module1.GlobalFree((void*)_allocation.Address);
			if (allocations.Contains(_allocation))
			{
				allocations.Remove(_allocation);
			}
		}
	}

	public static void Reallocate()
	{
		if ((byte)((size != 0) ? 1 : 0) != 0)
		{
			// Each block not already at the previous block's end goes to Move with that end as its
			// target.
			IntPtr previousEnd = address;
			for (int i = 0; i < allocations.Count; i++)
			{
				MemoryBlock memoryBlock = allocations[i];
				if (memoryBlock.Address != previousEnd)
				{
					Move(memoryBlock, previousEnd);
				}
				previousEnd = new IntPtr((long)memoryBlock.Size + memoryBlock.Address.ToInt64());
			}
			EventArgs e = EventArgs.Empty;
			reallocatedHandler?.Invoke(null, e);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	private static bool IsInitialized()
	{
		return (byte)((size != 0) ? 1 : 0) != 0;
	}

	private static MemoryBlock SearchEmptyBlock(ulong _size)
	{
		IntPtr previousEnd = address;
		for (int i = 0; i < allocations.Count; i++)
		{
			MemoryBlock memoryBlock = allocations[i];
			// Example: a region at 1000 of size 100 holds blocks (1000,20) and (1030,10). The gaps
			// are 0 and 10, and the tail is 100 minus 40 used, so 60. A request for 15 therefore
			// returns a block at 1040.
			ulong num = (ulong)(memoryBlock.Address.ToInt64() - previousEnd.ToInt64());
			if (num >= _size)
			{
				return new MemoryBlock(previousEnd, num);
			}
			previousEnd = new IntPtr((long)memoryBlock.Size + memoryBlock.Address.ToInt64());
		}
		// This is negative as a long; cast to ulong it wraps, so size plus it equals size minus
		// the used span.
		ulong negatedUsedSize = (ulong)(address.ToInt64() - previousEnd.ToInt64());
		ulong tailSize = size + negatedUsedSize;
		if (tailSize >= _size)
		{
			return new MemoryBlock(previousEnd, tailSize);
		}
		return null;
	}
}
