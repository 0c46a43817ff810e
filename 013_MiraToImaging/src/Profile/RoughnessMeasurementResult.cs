/*
 * Holds one set of twelve roughness values in an internal struct with sequential layout and 1-byte
 * packing, each exposed through a read-only property. The struct field is internal, so only code
 * in this assembly can fill it; public callers only read. The constructor clears the struct
 * through a pinned pointer, so every property returns 0 until it is filled.
 */
using System;
using MiraTo.Win32;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    public class RoughnessMeasurementResult
    {
        public unsafe RoughnessMeasurementResult()
        {
            // fixed pins this object so the struct's address stays valid while ZeroMemory writes
            // through it.
            fixed (VsiRoughnessMeasurementResult* p = &result)
            {
                // Twelve 8-byte doubles with Pack = 1 make 96 bytes, the count cleared here.
                Kernel32.ZeroMemory((void*)p, (uint)sizeof(VsiRoughnessMeasurementResult));
            }
        }

        public double Rp
        {
            get { return this.result.Rp; }
        }

        public double Rv
        {
            get { return this.result.Rv; }
        }

        public double Rz
        {
            get { return this.result.Rz; }
        }

        public double Rc
        {
            get { return this.result.Rc; }
        }

        public double Rt
        {
            get { return this.result.Rt; }
        }

        public double Ra
        {
            get { return this.result.Ra; }
        }

        public double Rq
        {
            get { return this.result.Rq; }
        }

        public double Rsk
        {
            get { return this.result.Rsk; }
        }

        public double Rku
        {
            get { return this.result.Rku; }
        }

        public double RSm
        {
            get { return this.result.RSm; }
        }

        public double Rdq
        {
            get { return this.result.Rdq; }
        }

        public double RPcPerCm
        {
            get { return this.result.RPcPerCm; }
        }

        /// <summary>
        /// Internal so code in this assembly can write the values, which the public properties only
        /// read.
        /// </summary>
        internal VsiRoughnessMeasurementResult result;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct VsiRoughnessMeasurementResult
        {
            public Double Rp;
            public Double Rv;
            public Double Rz;
            public Double Rc;
            public Double Rt;
            public Double Ra;
            public Double Rq;
            public Double Rsk;
            public Double Rku;
            public Double RSm;
            public Double Rdq;
            public Double RPcPerCm;
        };
    }
}
