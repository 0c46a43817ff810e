/*
 * Answers whether a buffer of a given byte size can be allocated. The work is done by a
 * replaceable static instance whose virtual check can be overridden. The default check first asks
 * MemoryFailPoint for the size rounded up to whole megabytes. If that fails and the size lies well
 * below the round-up, it makes real unmanaged allocations of the whole megabytes and of the
 * remainder. It frees them at once and reports whether they succeeded.
 */
using System;

using MiraTo.D3Viewer.Core.Utility;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// メモリの容量チェックを行うクラス
    /// </summary>
    public class MemoryCapacityChecker
    {
        private static MemoryCapacityChecker m_core;
        
        /// <summary>
        /// The static constructor makes the default checker the instance in use before any static
        /// member is reached.
        /// </summary>
        static MemoryCapacityChecker()
        {
            m_core = new MemoryCapacityChecker();
        }

        /// <summary>
        /// 現在有効なインスタンスを取得、または設定する
        /// </summary>
        static public MemoryCapacityChecker Core
        {
            get { return m_core; }
            // Does the same as SetCore; assigning a subclass changes the behaviour of every later
            // HasFreeCapacity call.
            set { m_core = value; }
        }

        /// <summary>
        /// 現在設定されている処理系で指定容量の空きメモリが存在するかどうかを調べる。
        /// </summary>
        /// <param name="byteSize">確保したいバッファの容量</param>
        /// <returns>byteSizeで指定された容量以上のメモリブロックが確保できる場合はtrue、
        /// そうでなければfalseが返る。</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        static public bool HasFreeCapacity(int byteSize)
        {
            // Delegates to whichever instance is current, so an override of CoreHasFreeCapacity
            // takes effect here.
            return m_core.CoreHasFreeCapacity(byteSize);
        }

        /// <summary>
        /// 現在の処理系を設定する。
        /// </summary>
        /// <param name="core"></param>
        public static void SetCore(MemoryCapacityChecker core)
        {
            m_core = core;
        }

        /// <summary>
        ///  byteSize バイトの空きメモリが存在するかどうかを調べる。
        /// </summary>
        /// <param name="byteSize">確保したいバッファの容量（バイト単位）</param>
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual bool CoreHasFreeCapacity(int byteSize)
        {
            // 32ビットWindowsの場合は、2GByteを超えると、Pageするときにシステムエラーで落ちるため
            // 事前に空きメモリ容量をチェックして、メモリエラーを出さないといけないが、高度なことをやっているので
            // コーディングルールには記載してない。
            double mmbyteSize = (double)byteSize / (1024 * 1024);
            // Rounds up to whole megabytes; 2.5 MB (2621440 bytes) becomes 3.
            int imem_size = (int)Math.Ceiling(mmbyteSize);

            // 1MByte単位で確保する
            System.Runtime.MemoryFailPoint memFailPoint = null;
            try
            {
                // MemoryFailPoint throws if the amount cannot be reserved. It is disposed at once,
                // since only the check is wanted, and nothing stays reserved. A byteSize of 0
                // gives 0 here, which MemoryFailPoint also rejects by throwing.
                memFailPoint = new MemoryFailPoint(imem_size);
                memFailPoint.Dispose();
            }
            catch (Exception)
            {
                //まず、1MByte単位に切るりあげて、Memoryチェックしているが、1Mbyteでのチェックで確保ができるのに他のところで、大量確保などして、確保ができなくなると、Memorypageで落ちるので、もう少し計算して正確なところで、空きを計算して、判定する
                //15MByte以下であれば、確保済みのメモリはない
                //15MByte以上であれば、確保済みのメモリがあることを想定して、1MByteづつ調整して、確保する
                int imem_size_low = (int)Math.Floor(mmbyteSize+0.4);
                // floor(mb+0.4) equals the round-up only when the fraction is 0.6 or more (or the
                // size is exact). For example, 2.7 MB gives 3 and 3, so the result is false, while
                // 2.5 MB gives 2 and 3 and goes on to the allocation test. A byteSize of 0 gives 0
                // and 0 and returns false.
                if (imem_size == imem_size_low)
                {
                    //それでも該当メモリの遠読み下げて、確保できなければ十分なメモリ空間が無いとして、falseを返却
                    return false;
                }
                else
                {
                    //他のところで、メモリが逼迫してないか？
                    IntPtr pStr = IntPtr.Zero;
                    IntPtr pStrDot = IntPtr.Zero;
                    try
                    {
                        bool bFailure;
                        bFailure = false;
                        // Whole megabytes rounded down; 2.5 MB gives 2, and sizes under 1 MB give
                        // 0, which skips straight to the remainder allocation.
                        int imem_sizefixsize = (int)Math.Floor(mmbyteSize);
                        if (imem_sizefixsize >= 1)
                        {
                            try
                            {
                                MemoryFailPoint memFailPoint2 = new MemoryFailPoint(imem_sizefixsize);
                                memFailPoint2.Dispose();
                                // A real 2 MB allocation, after a MemoryFailPoint check of the
                                // same size; a failure of either sets bFailure and returns false.
                                pStr = System.Runtime.InteropServices.Marshal.AllocHGlobal(imem_sizefixsize * 1024 * 1024);
                            }
                            catch (Exception)
                            {
                                bFailure = true;
                            }

                            if (bFailure == true)
                            {
                                return false;
                            }
                        }

                        // The bytes left over after the whole megabytes: 2621440 - 2097152 =
                        // 524288.
                        int backdot = (int)(byteSize - imem_sizefixsize * (1024 * 1024));
                        if (backdot > 0)
                        {
                            pStrDot = System.Runtime.InteropServices.Marshal.AllocHGlobal(backdot);
                        }
                    }
                    catch (Exception)
                    {
                        // An exception from the remainder allocation also means the space is not
                        // available.
                        return false;
                    }
                    finally
                    {
                        // Both blocks are freed whether the test succeeds or fails, so the check
                        // keeps no memory.
                        if (pStr != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(pStr);
                        }

                        if (pStrDot != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(pStrDot);
                        }
                    }
                     // Reached only when both allocations succeeded.
                     return true;
                }
            }
            return true;
        }
    }
}
