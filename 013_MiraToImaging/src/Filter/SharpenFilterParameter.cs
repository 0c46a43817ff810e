/*
 * Parameters for a sharpen operation: kernel size and repetition count in a packed native struct.
 * Defaults are Size3_3 and 1.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class SharpenFilterParameter : IVsFilterParameters
    {
        internal VsiFilterSharpenParameter parameter;

        public SharpenFilterParameter()
        {
            this.parameter.FilterSize = VsiFilterSize.Size3_3;
            this.parameter.Repetition = 1;
        }

        /// <summary>
        /// Two 4-byte integers with no padding, in the order the native side reads them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterSharpenParameter
        {
            [MarshalAs(UnmanagedType.I4)]
            public VsiFilterSize FilterSize;

            [MarshalAs(UnmanagedType.I4)]
            public Int32 Repetition;
        }

        public VsiFilterSize Size
        {
            get { return this.parameter.FilterSize; }
            set { this.parameter.FilterSize = value; }
        }

        public int Repetition
        {
            get { return this.parameter.Repetition; }
            set { this.parameter.Repetition = value; }
        }

        /// <summary>
        /// The size must lie numerically between Size3_3 and Size9_9, and Repetition must be at
        /// least 1. A value of 0 or below fails.
        /// </summary>
        public bool Validate(IVsiImage image)
        {
            if ((int)this.parameter.FilterSize < (int)VsiFilterSize.Size3_3 ||
                (int)this.parameter.FilterSize > (int)VsiFilterSize.Size9_9)
            {
                return false;
            }

            if (this.parameter.Repetition < 1)
            {
                return false;
            }

            return true;
        }
    }
}
