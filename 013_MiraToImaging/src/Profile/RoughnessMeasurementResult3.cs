/*
 * Holds three roughness values in an internal struct with sequential layout and 1-byte packing,
 * exposed through read-only properties. The constructor zeroes the struct through a pinned
 * pointer.
 */
using System;
using MiraTo.Win32;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    public class RoughnessMeasurementResult3
    {
        public unsafe RoughnessMeasurementResult3()
        {
            fixed (VsiRoughnessMeasurementResult3* p = &result)
            {
                // Three 8-byte doubles make 24 bytes, the count cleared here.
                Kernel32.ZeroMemory((void*)p, (uint)sizeof(VsiRoughnessMeasurementResult3));
            }
        }

        public double Rz
        {
            get { return this.result.Rz; }
        }

        public double S
        {
            get { return this.result.S; }
        }

        public double RMS
        {
            get { return this.result.RMS; }
        }

        internal VsiRoughnessMeasurementResult3 result;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct VsiRoughnessMeasurementResult3
        {
            public Double Rz;
            public Double S;
            public Double RMS;
        };
    }
}
