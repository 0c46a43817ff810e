// Stand-in for the microscope's COM server (TorsaTro), which is not had here: the filter blocks
// mounted in the cassette, their list, and the cassette turret stepped by Forward and Reverse.
using System;
using System.Collections;
using System.Collections.Generic;
using TorsaTro;

namespace TorsaTroDevice
{
	/// <summary>
	/// One filter block mounted in a cassette slot: its slot (Position) and what it is made of.
	/// </summary>
	public class FilterBlockDevice : Accessory, FilterBlock
	{
		public FilterBlockDevice(int position, string name, string excitation, string dichroic, string barrier) : base(name)
		{
			Data.Element = new ElementData { ElementPosition = position, ElementName = name };
			Data.Composition.ExcitationFilter = new ElementData { ElementPosition = position, ElementName = excitation };
			Data.Composition.DichroicMirror = new ElementData { ElementPosition = position, ElementName = dichroic };
			Data.Composition.BarrierFilter = new ElementData { ElementPosition = position, ElementName = barrier };
		}

		public FilterBlockData Data;

		public int Position => Data.Element.ElementPosition;
	}

	/// <summary>
	/// The blocks mounted in the cassette. Enumerating gives the FilterBlockData of each block.
	/// </summary>
	public class FilterBlockList : FilterBlocks
	{
		private readonly List<FilterBlockDevice> blocks = new List<FilterBlockDevice>();

		public void Add(FilterBlockDevice block)
		{
			blocks.Add(block);
		}

		/// <summary>The block in the given slot, or null for an empty slot.</summary>
		public FilterBlockDevice At(int position)
		{
			return blocks.Find(b => b.Position == position);
		}

		public IEnumerator GetEnumerator()
		{
			foreach (FilterBlockDevice block in blocks)
				yield return block.Data;
		}
	}

	/// <summary>
	/// Filter block cassette: Forward and Reverse step Position through slots 1 to SlotCount,
	/// going round at either end. The interlock is a switch the cassette keeps.
	/// </summary>
	public class CassetteDevice : Accessory, FilterBlockCassette
	{
		public CassetteDevice(string name, int slotCount) : base(name)
		{
			SlotCount = slotCount;
			Position = 1;
		}

		public int SlotCount { get; }

		public int Position { get; private set; }

		public bool Interlock { get; private set; }

		public FilterBlockList Blocks { get; } = new FilterBlockList();

		public void Forward()
		{
			MoveTo(Position % SlotCount + 1);
		}

		public void Reverse()
		{
			MoveTo((Position + SlotCount - 2) % SlotCount + 1);
		}

		public void EnableInterlock()
		{
			Interlock = true;
			Report("interlock on");
		}

		public void DisableInterlock()
		{
			Interlock = false;
			Report("interlock off");
		}

		/// <summary>Turns the cassette to a slot from 1 to SlotCount.</summary>
		public void MoveTo(int position)
		{
			if (position < 1 || position > SlotCount)
				throw new ArgumentOutOfRangeException(nameof(position));
			Position = position;
			FilterBlockDevice block = Blocks.At(position);
			Report("position " + position + " (" + (block != null ? block.Name : "empty") + ")");
		}
	}
}
