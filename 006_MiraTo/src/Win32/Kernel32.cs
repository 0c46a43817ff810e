using System;
using System.Runtime.InteropServices;

namespace MiraTo.Win32
{
    // http://www.pinvoke.net/default.aspx/kernel32.globallock

    //  =================================================================================
    /// <summary>
    /// Unmanaged 라이브러리 불러오기 클래스
    /// </summary>
    public static class Kernel32
    {
        /// <summary>
        /// Every import in this class binds to this module name, so a rename here moves all of them
        /// at once.
        /// </summary>
        private const string DllName = "Kernel32.dll";

        /// <summary>
        /// Length is a byte count, not an element count. The IntPtr overload lets callers pass a
        /// Marshal or GlobalLock pointer without an unsafe context.
        /// </summary>
        [DllImport(DllName, EntryPoint = "RtlZeroMemory")]
        public static extern void ZeroMemory(IntPtr Destination, uint Length);

        /// <summary>
        /// This pointer overload binds to the same entry point as the IntPtr one. Callers need an
        /// unsafe context to use it.
        /// </summary>
        [DllImport(DllName, EntryPoint = "RtlZeroMemory")]
        public unsafe static extern void ZeroMemory(void* Destination, uint Length);

        /// <summary>
        /// This copies inNumOfBytes bytes from inSrc to outDest, destination first. Both blocks
        /// must be at least that long.
        /// </summary>
        [DllImport(DllName, EntryPoint = "RtlMoveMemory")]
        public static extern void CopyMemory(IntPtr outDest, IntPtr inSrc, uint inNumOfBytes);

        /// <summary>
        /// This is the pointer overload of the same entry point, with the same byte count and the
        /// same argument order.
        /// </summary>
        [DllImport(DllName, EntryPoint = "RtlMoveMemory")]
        public unsafe static extern void CopyMemory(void* outDest, void* inSrc, uint inNumOfBytes);

        /// <summary>
        /// Locks a global memory object and returns a pointer to the first byte of the object's memory block.
        /// </summary>
        /// <param name="hMem">Handle to the global memory object. This handle is returned by either the GlobalAlloc or GlobalReAlloc function.</param>
        /// <returns>If the function succeeds, the return value is a pointer to the first byte of the memory block. If the function fails, the return value is <see cref="IntPtr.Zero"/>.</returns>
        [DllImport(DllName, EntryPoint = "GlobalLock")]
        public static extern IntPtr GlobalLock(IntPtr hMem);
        
        /// <summary>
        /// Decrements the lock count associated with a memory object that was allocated with GMEM_MOVEABLE. This function has no effect on memory objects allocated with GMEM_FIXED.
        /// </summary>
        /// <param name="hMem">Handle to the global memory object. This handle is returned by either the GlobalAlloc or GlobalReAlloc function.</param>
        /// <returns>If the memory object is still locked after decrementing the lock count, the return value is nonzero. If the memory object is unlocked after decrementing the lock count, the function returns zero and GetLastError returns NO_ERROR.</returns>
        [DllImport(DllName, EntryPoint = "GlobalUnlock")]
        public static extern bool GlobalUnlock(IntPtr hMem);

        /// <summary>
        /// Loads the specified module into the address space of the calling process. The specified module may cause other modules to be loaded.
        /// </summary>
        [DllImport(DllName, EntryPoint = "LoadLibrary")]
        public static extern IntPtr LoadLibrary(string lpFileName);
        
        /// <summary>
        /// Frees the loaded dynamic-link library (DLL) module and, if necessary, decrements its reference count. When the reference count reaches zero, the module is unloaded from the address space of the calling process and the handle is no longer valid.
        /// </summary>
        [DllImport(DllName, EntryPoint = "FreeLibrary")]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Retrieves the address of an exported function or variable from the specified dynamic-link library (DLL).
        /// </summary>
        [DllImport(DllName, EntryPoint = "GetProcAddress")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);
    }
}
