/*
 * Bundles progress and cancel callbacks as raw function pointers, plus an IntPtr matching the args
 * parameter that both delegate types take.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    public delegate void VsiProgressProc(int persent, IntPtr args);
    public delegate bool VsiProgressIsCancel(IntPtr args);

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct VsiProgress
    {
        public IntPtr Proc;
        public IntPtr IsCancel;
        public IntPtr Args;
    }
}
