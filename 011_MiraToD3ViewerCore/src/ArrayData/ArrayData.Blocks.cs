/*
 * Creates and frees the block-held native storage of ByteArray and UshortArray. A small HGlobal
 * header struct is allocated first and Module1.AllocateInBlocks fills it. CleanUp releases the
 * blocks through BlockArray.Free before freeing the header.
 */
using System;

namespace MiraTo.D3Viewer.Core.ArrayData
{
	public partial class ByteArray
	{
		public unsafe ByteArray(int count)
		{
			BlockByteArray* datas = (BlockByteArray*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(BlockByteArray));
			if (!Module1.AllocateInBlocks(datas, count))
			{
				// The header is freed before throwing, because a failed constructor leaves no
				// object whose CleanUp could release it.
				System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(datas));
				throw new OutOfMemoryException();
			}
			m_datas = datas;
		}

		private unsafe void CleanUp()
		{
			// The null check and the reset afterwards make a second CleanUp call do nothing.
			if (m_datas != null)
			{
				BlockArray.Free(&m_datas->Array);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(m_datas));
				m_datas = null;
			}
		}
	}

	public partial class UshortArray
	{
		public unsafe UshortArray(int count)
		{
			BlockUshortArray* datas = (BlockUshortArray*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(BlockUshortArray));
			if (!Module1.AllocateInBlocks(datas, count))
			{
				System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(datas));
				throw new OutOfMemoryException();
			}
			m_datas = datas;
		}

		private unsafe void CleanUp()
		{
			if (m_datas != null)
			{
				BlockArray.Free(&m_datas->Array);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(m_datas));
				m_datas = null;
			}
		}
	}
}
