/*
 * Parameter object for an outline operation. It holds connectivity and a mask-on value in a packed
 * native struct, defaulting to eight-connectivity and 255.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class OutlineFilterParameter : IVsFilterParameters
    {
        internal VsiFilterOutlineParameter parameter;

        public OutlineFilterParameter()
        {
            this.parameter.Connection = VsiConnection.Eight;
            this.parameter.MaskOnValue = 255;
        }

        /// <summary>
        /// Two 4-byte integers make 8 bytes, in this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterOutlineParameter
        {
            [MarshalAs(UnmanagedType.I4)]
            public VsiConnection Connection;

            [MarshalAs(UnmanagedType.I4)]
            public Int32 MaskOnValue;
        }

        /// <summary>
        /// Accepts every combination, since neither connectivity nor MaskOnValue is range-checked.
        /// </summary>
        public bool Validate(IVsiImage image)
        {
            return true;
        }

        public VsiConnection Connection
        {
            get { return this.parameter.Connection; }
            set { this.parameter.Connection = value; }
        }

        public int MaskOnValue
        {
            get { return this.parameter.MaskOnValue; }
            set { this.parameter.MaskOnValue = value; }
        }
    }
}
