/*
 * Holds six further roughness values in an internal struct with sequential layout and 1-byte
 * packing, exposed through read-only properties. The constructor clears the struct through a
 * pinned pointer, so each value reads 0 until code in this assembly fills the internal field.
 */
using System;
using MiraTo.Win32;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    public class RoughnessMeasurementResult2
    {
        public unsafe RoughnessMeasurementResult2()
        {
            fixed (VsiRoughnessMeasurementResult2* p = &result)
            {
                // Six 8-byte doubles with no padding make 48 bytes, all cleared here.
                Kernel32.ZeroMemory((void*)p, (uint)sizeof(VsiRoughnessMeasurementResult2));
            }
        }

        public double RLo
        {
            get { return this.result.RLo; }
        }

        public double Rlr
        {
            get { return this.result.Rlr; }
        }

        public double RDeltaA
        {
            get { return this.result.RDeltaA; }
        }

        public double RLambdaA
        {
            get { return this.result.RLambdaA; }
        }

        public double RDeltaQ
        {
            get { return this.result.RDeltaQ; }
        }

        public double RLambdaQ
        {
            get { return this.result.RLambdaQ; }
        }

        /// <summary>
        /// Internal, so only this assembly can fill it; the properties above only read it.
        /// </summary>
        internal VsiRoughnessMeasurementResult2 result;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct VsiRoughnessMeasurementResult2
        {
            public Double RLo;
            public Double Rlr;
            public Double RDeltaA;
            public Double RLambdaA;
            public Double RDeltaQ;
            public Double RLambdaQ;
        };
    }
}
