/*
 * Parameter object for a fill-hole operation. It keeps a native-layout struct of connectivity plus
 * an embedded box-mode setting, and its properties copy values into and out of that struct.
 * Defaults are eight-connectivity, cut box mode, no border mask and area rate 0.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    public class FilterFillHoleParameter : IVsFilterParameters
    {
        internal VsiFilterFillHoleParameter parameter;

        public FilterFillHoleParameter()
        {
            this.parameter.Connection = VsiConnection.Eight;
            this.parameter.BoxModeSetting.BoxMode = VsiBoxModes.VsiBoxModeCut;
            this.parameter.BoxModeSetting.BorderLine = VsiBoxModeBorderMasks.None;
            this.parameter.BoxModeSetting.AreaRate = 0;
        }

        /// <summary>
        /// Connection is marshalled as a 4-byte int, followed directly by the nested box-mode
        /// struct with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterFillHoleParameter
        {
            [MarshalAs(UnmanagedType.I4)]
            public VsiConnection Connection;
            public BoxModeSetting.VsiBoxModeSetting BoxModeSetting;
        }

        /// <summary>
        /// Only connectivity is checked, through Validator.ValidateConnection, and the box-mode
        /// values pass through unchecked.
        /// </summary>
        public bool Validate(IVsiImage image)
        {
            if (!Validator.ValidateConnection(this.parameter.Connection))
            {
                return false;
            }

            return true;
        }

        public VsiConnection Connection
        {
            get { return this.parameter.Connection; }
            set { this.parameter.Connection = value; }
        }

        /// <summary>
        /// The getter builds a new BoxModeSetting from a copy of the stored struct. Changes to the
        /// returned object reach this parameter only when it is assigned back through the setter.
        /// </summary>
        public BoxModeSetting BoxMode
        {
            get { return new BoxModeSetting(this.parameter.BoxModeSetting); }
            set { this.parameter.BoxModeSetting = value.parameter; }
        }
    }
}
