/*
 * Allocates, reads and frees the unmanaged element storage of DoubleArray, IntegerArray and
 * ColorArray. The double and int arrays each take one zero-filled NativeMethods buffer whose
 * hidden header holds the count, so Count reads it back from memory. ColorArray keeps three
 * separate byte planes of the same length, one per channel. Indices must lie in 0 to Count − 1,
 * since access goes straight to unmanaged memory.
 */
using System;

namespace MiraTo.D3Viewer.Core.ArrayData
{
	public partial class DoubleArray
	{
		public unsafe DoubleArray(int count)
		{
			m_datas = (double*)NativeMethods.Allocate(count, sizeof(double));
		}

		public unsafe int Count => NativeMethods.GetCount(m_datas);

		public unsafe double GetValue(int index)
		{
			return m_datas[index];
		}

		public unsafe void SetValue(int index, double value)
		{
			m_datas[index] = value;
		}

		private unsafe void ReleaseData()
		{
			// Clearing the pointer after freeing makes a later NativeMethods.Free call see null
			// and do nothing.
			NativeMethods.Free(m_datas);
			m_datas = null;
		}
	}

	public partial class IntegerArray
	{
		public unsafe IntegerArray(int count)
		{
			m_datas = (int*)NativeMethods.Allocate(count, sizeof(int));
		}

		public unsafe int Count => NativeMethods.GetCount(m_datas);

		public unsafe int GetValue(int index)
		{
			return m_datas[index];
		}

		public unsafe void SetValue(int index, int value)
		{
			m_datas[index] = value;
		}

		private unsafe void ReleaseData()
		{
			NativeMethods.Free(m_datas);
			m_datas = null;
		}
	}

	public unsafe partial class ColorArray
	{
		public ColorArray(int count)
		{
			m_r = CreateNativeByteArray(count);
			m_g = CreateNativeByteArray(count);
			m_b = CreateNativeByteArray(count);
		}

		/// <summary>
		/// All three planes are created with the same count, so the red plane's count stands for
		/// the whole array.
		/// </summary>
		public int Count => m_r->Count;

		public byte GetR(int index) => m_r->Data[index];
		public byte GetG(int index) => m_g->Data[index];
		public byte GetB(int index) => m_b->Data[index];
		public void SetR(int index, byte value) => m_r->Data[index] = value;
		public void SetG(int index, byte value) => m_g->Data[index] = value;
		public void SetB(int index, byte value) => m_b->Data[index] = value;

		private void ReleaseArrays()
		{
			DeleteNativeByteArray(m_r);
			DeleteNativeByteArray(m_g);
			DeleteNativeByteArray(m_b);
			m_r = null;
			m_g = null;
			m_b = null;
		}
	}
}
