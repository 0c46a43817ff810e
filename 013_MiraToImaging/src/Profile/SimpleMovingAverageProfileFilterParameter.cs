/*
 * Carries the section and averaging type for the moving-average filter. Both properties read and
 * write straight through to an internal struct that the filter passes by reference to native code,
 * so that struct is the object's only state.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    public class SimpleMovingAverageProfileFilterParameter : IProfileFilterParameter
    {
        /// <summary>
        /// Leaves Section at 0 and Type at its zero value until they are set.
        /// </summary>
        public SimpleMovingAverageProfileFilterParameter()
        {
        }

        public SimpleMovingAverageProfileFilterParameter(uint section, VsiFilterProfileSimpleMovingAverageTypes type)
        {
            this.Section = section;
            this.Type = type;
        }

        public uint Section
        {
            set { this.parameter.Section = value; }
            get { return this.parameter.Section; }
        }

        public VsiFilterProfileSimpleMovingAverageTypes Type
        {
            set { this.parameter.Type = value; }
            get { return this.parameter.Type; }
        }

        /// <summary>
        /// Internal, so the filter in this assembly can pass it by reference without copying the
        /// values out of the properties.
        /// </summary>
        internal VsiFilterProfileSimpleMovingAverageParameter parameter;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct VsiFilterProfileSimpleMovingAverageParameter
        {
            public uint Section;
            public VsiFilterProfileSimpleMovingAverageTypes Type;
        };
    }
}
