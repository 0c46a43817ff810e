/*
 * Parameters for a rank operation: kernel size and rank in a packed native struct. Defaults are
 * Size3_3 and rank 1.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class SortFilterParameter : IVsFilterParameters
    {
        internal VsiFilterSortParameter parameter;

        public SortFilterParameter()
        {
            this.parameter.FilterSize = VsiFilterSize.Size3_3;
            this.parameter.Rank = 1;
        }

        /// <summary>
        /// Two 4-byte integers, size first and rank second.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterSortParameter
        {
            [MarshalAs(UnmanagedType.I4)]
            public VsiFilterSize FilterSize;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 Rank;
        }

        /// <summary>
        /// The size must lie numerically between Size3_3 and Size9_9. Rank is only required to be
        /// positive, so 0 and negative values fail.
        /// </summary>
        public bool Validate(IVsiImage image)
        {
            if ((int)this.parameter.FilterSize < (int)VsiFilterSize.Size3_3 ||
                (int)this.parameter.FilterSize > (int)VsiFilterSize.Size9_9)
            {
                return false;
            }

            if (this.parameter.Rank <= 0)
            {
                return false;
            }

            return true;
        }

        public VsiFilterSize Size
        {
            get { return this.parameter.FilterSize; }
            set { this.parameter.FilterSize = value; }
        }

        public int Rank
        {
            get { return this.parameter.Rank; }
            set { this.parameter.Rank = value; }
        }
    }
}
