/*
 * Holds a single connectivity setting in a packed native struct, defaulting to eight. Validate
 * accepts any value.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class SkeletonFilterParameter : IVsFilterParameters
    {
        internal VsiFilterSkeletonParameter parameter;

        public SkeletonFilterParameter()
        {
            this.parameter.Connection = VsiConnection.Eight;
        }

        /// <summary>
        /// A single 4-byte field, marshalled as I4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterSkeletonParameter
        {
            [MarshalAs(UnmanagedType.I4)]
            public VsiConnection Connection;
        }

        public bool Validate(IVsiImage image)
        {
            return true;
        }

        public VsiConnection Connection
        {
            get { return this.parameter.Connection; }
            set { this.parameter.Connection = value; }
        }
    }
}
