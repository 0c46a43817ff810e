using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core.ArrayData
{
	/// <summary>
	/// Native array held in blocks: each block is a separate unmanaged allocation of BlockSize
	/// elements (the last one may be shorter), so a large array needs no single contiguous region.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct BlockArray
	{
		public byte** Blocks;
		public int Count;
		public int BlockSize;
		public int BlockCount;
		public int ElementSize;

		/// <summary>Allocates count elements in blocks, zero-filled. False when memory runs out (nothing stays allocated).</summary>
		public static bool Allocate(BlockArray* array, int count, int blockSize, int elementSize)
		{
			array->Count = count;
			array->BlockSize = blockSize;
			array->ElementSize = elementSize;
			array->BlockCount = (count + blockSize - 1) / blockSize;
			array->Blocks = null;
			try
			{
				array->Blocks = (byte**)Marshal.AllocHGlobal(Math.Max(1, array->BlockCount) * IntPtr.Size);
				for (int i = 0; i < array->BlockCount; i++)
				{
					array->Blocks[i] = null;
				}
				for (int i = 0; i < array->BlockCount; i++)
				{
					long bytes = (long)BlockLength(array, i) * elementSize;
					array->Blocks[i] = (byte*)Marshal.AllocHGlobal(new IntPtr(bytes));
					Fill(array->Blocks[i], bytes, 0);
				}
				return true;
			}
			catch (OutOfMemoryException)
			{
				Free(array);
				return false;
			}
		}

		public static void Fill(byte* memory, long bytes, byte value)
		{
			for (long i = 0; i < bytes; i++)
			{
				memory[i] = value;
			}
		}

		public static void Free(BlockArray* array)
		{
			if (array->Blocks != null)
			{
				for (int i = 0; i < array->BlockCount; i++)
				{
					if (array->Blocks[i] != null)
					{
						Marshal.FreeHGlobal(new IntPtr(array->Blocks[i]));
					}
				}
				Marshal.FreeHGlobal(new IntPtr(array->Blocks));
				array->Blocks = null;
			}
			array->Count = 0;
			array->BlockCount = 0;
		}

		public static int BlockLength(BlockArray* array, int block)
		{
			int start = block * array->BlockSize;
			return Math.Min(array->BlockSize, array->Count - start);
		}

		public static byte* At(BlockArray* array, int index)
		{
			return array->Blocks[index / array->BlockSize] + (long)(index % array->BlockSize) * array->ElementSize;
		}

		/// <summary>Copies the elements both arrays hold (the shorter count) from src to dest.</summary>
		public static void Copy(BlockArray* src, BlockArray* dest)
		{
			int count = Math.Min(src->Count, dest->Count);
			for (int i = 0; i < count; i++)
			{
				Buffer.MemoryCopy(At(src, i), At(dest, i), src->ElementSize, src->ElementSize);
			}
		}

		/// <summary>Copies every element, in order, to or from contiguous memory.</summary>
		public static void CopyContiguous(BlockArray* array, byte* memory, bool toMemory)
		{
			long offset = 0;
			for (int i = 0; i < array->BlockCount; i++)
			{
				long bytes = (long)BlockLength(array, i) * array->ElementSize;
				if (toMemory)
				{
					Buffer.MemoryCopy(array->Blocks[i], memory + offset, bytes, bytes);
				}
				else
				{
					Buffer.MemoryCopy(memory + offset, array->Blocks[i], bytes, bytes);
				}
				offset += bytes;
			}
		}
	}

	/// <summary>
	/// Byte plane of a ColorArray: one contiguous unmanaged buffer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct NativeByteArray
	{
		public byte* Data;
		public int Count;
	}

	/// <summary>
	/// Helpers for the native byte planes (ColorArray imports them with using static).
	/// </summary>
	public static unsafe class ArrayFunctions
	{
		public static NativeByteArray* CreateNativeByteArray(int count)
		{
			NativeByteArray* array = (NativeByteArray*)Marshal.AllocHGlobal(sizeof(NativeByteArray));
			array->Count = count;
			array->Data = (byte*)Marshal.AllocHGlobal(Math.Max(1, count));
			memset(array, 0);
			return array;
		}

		public static void DeleteNativeByteArray(NativeByteArray* array)
		{
			if (array != null)
			{
				Marshal.FreeHGlobal(new IntPtr(array->Data));
				Marshal.FreeHGlobal(new IntPtr(array));
			}
		}

		/// <summary>Fills the whole plane with value.</summary>
		public static void memset(NativeByteArray* array, byte value)
		{
			BlockArray.Fill(array->Data, array->Count, value);
		}

		/// <summary>Copies src into dest, as many bytes as the shorter plane holds.</summary>
		public static void memcpy(NativeByteArray* src, NativeByteArray* dest)
		{
			int count = Math.Min(src->Count, dest->Count);
			Buffer.MemoryCopy(src->Data, dest->Data, dest->Count, count);
		}
	}

	/// <summary>
	/// Whole-array operations on the double and int arrays. Their data pointer is preceded by a
	/// 16-byte header whose first int is the element count.
	/// </summary>
	internal static unsafe class NativeMethods
	{
		private const int HeaderSize = 16;

		public static void* Allocate(int count, int elementSize)
		{
			byte* memory = (byte*)Marshal.AllocHGlobal(new IntPtr(HeaderSize + (long)Math.Max(0, count) * elementSize));
			*(int*)memory = count;
			BlockArray.Fill(memory + HeaderSize, (long)count * elementSize, 0);
			return memory + HeaderSize;
		}

		public static void Free(void* data)
		{
			if (data != null)
			{
				Marshal.FreeHGlobal(new IntPtr((byte*)data - HeaderSize));
			}
		}

		public static int GetCount(void* data)
		{
			return *(int*)((byte*)data - HeaderSize);
		}

		public static void SetAllDouble(double* data, double value)
		{
			int count = GetCount(data);
			for (int i = 0; i < count; i++)
			{
				data[i] = value;
			}
		}

		public static void CopyDouble(double* src, double* dest)
		{
			int count = Math.Min(GetCount(src), GetCount(dest));
			Buffer.MemoryCopy(src, dest, (long)count * sizeof(double), (long)count * sizeof(double));
		}

		public static void SetAllInteger(int* data, int value)
		{
			int count = GetCount(data);
			for (int i = 0; i < count; i++)
			{
				data[i] = value;
			}
		}

		public static void CopyInteger(int* src, int* dest)
		{
			int count = Math.Min(GetCount(src), GetCount(dest));
			Buffer.MemoryCopy(src, dest, (long)count * sizeof(int), (long)count * sizeof(int));
		}
	}
}

/// <summary>Native byte array held in blocks (ByteArray).</summary>
internal struct BlockByteArray { internal MiraTo.D3Viewer.Core.ArrayData.BlockArray Array; }
/// <summary>Native ushort array held in blocks (UshortArray).</summary>
internal struct BlockUshortArray { internal MiraTo.D3Viewer.Core.ArrayData.BlockArray Array; }
/// <summary>Native int array held in blocks.</summary>
internal struct BlockIntArray { internal MiraTo.D3Viewer.Core.ArrayData.BlockArray Array; }
/// <summary>Native float array held in blocks.</summary>
internal struct BlockFloatArray { internal MiraTo.D3Viewer.Core.ArrayData.BlockArray Array; }
