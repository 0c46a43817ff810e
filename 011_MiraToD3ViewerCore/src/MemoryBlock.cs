using System;

/// <summary>
/// DibMemoryManager が管理するメモリ ブロック (先頭アドレスとバイト数) です。
/// Reallocate で領域が詰められると Address が変わります。
/// </summary>
internal class MemoryBlock
{
	private IntPtr m_address;
	private ulong m_size;

	public MemoryBlock(IntPtr address, ulong size)
	{
		m_address = address;
		m_size = size;
	}

	public IntPtr Address
	{
		get { return m_address; }
		internal set { m_address = value; }
	}

	public ulong Size
	{
		get { return m_size; }
	}

	/// <summary>アドレスの昇順に並べるための比較です。</summary>
	public static int Compare(MemoryBlock x, MemoryBlock y)
	{
		return x.m_address.ToInt64().CompareTo(y.m_address.ToInt64());
	}
}

internal partial class DibMemoryManager
{
	/// <summary>
	/// ブロックの内容を dest へ移し (領域は重なってよい)、ブロックのアドレスを付け替えます。
	/// </summary>
	private static unsafe void Move(MemoryBlock block, IntPtr dest)
	{
		Buffer.MemoryCopy(block.Address.ToPointer(), dest.ToPointer(), block.Size, block.Size);
		block.Address = dest;
	}
}
