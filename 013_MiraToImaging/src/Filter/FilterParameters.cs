/*
 * Generic filter parameter holding only a kernel size, stored in a packed native-layout struct and
 * defaulting to Size3_3.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class FilterParameters : IVsFilterParameters
    {
        internal VsiFilterParameter parameter;

        public FilterParameters()
        {
            this.parameter.FilterSize = VsiFilterSize.Size3_3;
        }

        /// <summary>
        /// A single 4-byte field, marshalled as I4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterParameter
        {
            [MarshalAs(UnmanagedType.I4)]
            public VsiFilterSize FilterSize;
        }

        public VsiFilterSize Size
        {
            get { return this.parameter.FilterSize; }
            set { this.parameter.FilterSize = value; }
        }

        /// <summary>
        /// Compares the enum's underlying integers, so any value numerically between Size3_3 and
        /// Size9_9 inclusive passes. The image is not inspected.
        /// </summary>
        public bool Validate(IVsiImage image)
        {
            if ((int)this.parameter.FilterSize < (int)VsiFilterSize.Size3_3 ||
                (int)this.parameter.FilterSize > (int)VsiFilterSize.Size9_9)
            {
                return false;
            }

            return true;
        }
    }
}
