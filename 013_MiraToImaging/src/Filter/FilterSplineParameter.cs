/*
 * Parameter object holding two doubles, Size and Calibration, in a packed native struct.
 * NoiseRemoveFilter passes this struct by ref to the DLL. Both values default to 1.0.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class FilterSplineParameter : IVsFilterParameters
    {
        internal VsiFilterSplineParameter parameter;

        public FilterSplineParameter()
        {
            this.parameter.Size = 1.0;
            this.parameter.Calibration = 1.0;
        }

        /// <summary>
        /// Two 8-byte doubles make 16 bytes, in this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterSplineParameter
        {
            [MarshalAs(UnmanagedType.R8)]
            public Double Size;
            [MarshalAs(UnmanagedType.R8)]
            public Double Calibration;
        }

        /// <summary>
        /// Both values must be strictly greater than zero, so 0.0 or any negative value fails. The
        /// image is not inspected.
        /// </summary>
        public bool Validate(IVsiImage image)
        {
            if (this.parameter.Size <= 0.0)
            {
                return false;
            }

            if (this.parameter.Calibration <= 0.0)
            {
                return false;
            }

            return true;
        }

        public double Size
        {
            get { return this.parameter.Size; }
            set { this.parameter.Size = value; }
        }

        public double Calibration
        {
            get { return this.parameter.Calibration; }
            set { this.parameter.Calibration = value; }
        }
    }
}
