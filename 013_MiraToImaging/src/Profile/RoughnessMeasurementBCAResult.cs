/*
 * Holds one set of roughness values in an internal struct with sequential layout and 1-byte
 * packing, and exposes each field through a read-only property. The struct field is internal, so
 * only code in the same assembly can write values into it. The constructor clears the struct
 * through a pinned pointer, so every property reads 0 until the struct is filled.
 */
using System;
using MiraTo.Win32;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    public class RoughnessMeasurementBCAResult
    {
        public unsafe RoughnessMeasurementBCAResult()
        {
            // fixed pins this object while the raw pointer is in use, because the struct lives
            // inside a heap-allocated class instance.
            fixed (VsiRoughnessMeasurementBCAResult* p = &result)
            {
                // The size is 68 bytes: a 4-byte CutLevel followed directly by eight 8-byte
                // doubles, since Pack = 1 leaves no padding between them.
                Kernel32.ZeroMemory((void*)p, (uint)sizeof(VsiRoughnessMeasurementBCAResult));
            }
        }

        public int CutLevel
        {
            get { return this.result.CutLevel; }
        }

        public double Rmrc
        {
            get { return this.result.Rmrc; }
        }

        public double Rk
        {
            get { return this.result.Rk; }
        }

        public double Rpk
        {
            get { return this.result.Rpk; }
        }

        public double Mr1
        {
            get { return this.result.Mr1; }
        }

        public double Rvk
        {
            get { return this.result.Rvk; }
        }

        public double Mr2
        {
            get { return this.result.Mr2; }
        }

        public double RA1
        {
            get { return this.result.RA1; }
        }

        public double RA2
        {
            get { return this.result.RA2; }
        }
        
        internal VsiRoughnessMeasurementBCAResult result;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct VsiRoughnessMeasurementBCAResult
        {
            public Int32 CutLevel;
            public Double Rmrc;
            public Double Rk;
            public Double Rpk;
            public Double Mr1;
            public Double Rvk;
            public Double Mr2;
            public Double RA1;
            public Double RA2;
        };
    }
}
