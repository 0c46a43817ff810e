/*
 * Wraps either a chart cursor or a chart colour line behind one profile-cursor type. A private
 * adapter for each kind of chart control subscribes to that control's change events and raises its
 * own Changed. The base class listens to the adapter and re-raises Changed with itself as sender,
 * so listeners can tell the vertical and horizontal subclasses apart by sender type. Value and
 * visibility are read live from the chart control, visibility also needs a profile result to be
 * set, and GetStatus freezes both into a snapshot that can be compared.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.ProfileLineCursors
{
    /// <summary>
    /// Snapshot of a cursor's visibility and value, taken by GetStatus. Equals compares both fields
    /// and the value by exact double equality, so any movement at all counts as a difference.
    /// </summary>
    public struct ProfileLineCursorStatus
    {
        public bool Visible;
        public double Value;

        public bool Equals(ProfileLineCursorStatus obj)
        {
            return (this.Visible == obj.Visible && this.Value == obj.Value);
        }
    }

    public abstract class ProfileLineCursor : IProfileLineCursor, IDisposable
    {
        /// <summary>
        /// Adapter over the chart control. Dispose sets it to null, after which Control, Visible
        /// and Value cannot be read.
        /// </summary>
        private IChartCursor cursor;
        /// <summary>
        /// Colour given through the Color setter; while it is empty, the chart control's own colour
        /// is reported instead.
        /// </summary>
        private Color? color;

        internal ProfileLineCursor(IChartCursor _chartCursor)
        {
            this.cursor = _chartCursor;
            this.cursor.Changed += Cursor_Changed;
        }
        protected ProfileLineCursor(M3DChartColorLine _chartColorLine)
            : this(new ColorLine(_chartColorLine))
        {
        }
        protected ProfileLineCursor(M3DChartCursor _chartCursor)
            : this(new Cursor(_chartCursor))
        {
        }

        /// <summary>
        /// Unsubscribes before disposing the adapter so no late event reaches this object. The null
        /// check makes a second call do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.cursor != null)
            {
                this.cursor.Changed -= Cursor_Changed;
                this.cursor.Dispose();
                this.cursor = null;
            }
        }

        public virtual event EventHandler Changed;

        public virtual ProfileResult CurrentProfileResult { get; set; }

        public virtual object Control
        {
            get
            {
                return this.cursor.Control;
            }
        }
        /// <summary>
        /// A cursor counts as visible only when the chart shows it and a profile result is
        /// assigned, so with no result it is always hidden.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                return (this.cursor.Visible && this.CurrentProfileResult != null);
            }
        }
        public virtual double Value
        {
            get
            {
                return this.cursor.Value;
            }
        }
        public virtual Color Color
        {
            get
            {
                if (this.color.HasValue)
                {
                    return this.color.Value;
                }
                else
                {
                    return this.cursor.Color;
                }
            }
            // The colour is stored only here: the chart control is not recoloured and no Changed
            // event is raised.
            set
            {
                this.color = value;
            }
        }

        public virtual ProfileLineCursorStatus GetStatus()
        {
            return new ProfileLineCursorStatus { Value = this.Value, Visible = this.Visible };
        }

        private void Cursor_Changed(object sender, EventArgs e)
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adapter for a colour line. Visible reads the line's Active flag, and both value changes
        /// and colour changes are forwarded as Changed.
        /// </summary>
        private class ColorLine : IChartCursor, IDisposable
        {
            private M3DChartColorLine cursor;

            public ColorLine(M3DChartColorLine obj)
            {
                this.cursor = obj;
                this.cursor.LineValueChanged += Cursor_LineValueChanged;
                this.cursor.ColorChanged += Cursor_ColorChanged;
            }

            /// <summary>
            /// Only detaches the handlers; the colour line itself is not disposed here.
            /// </summary>
            public void Dispose()
            {
                this.cursor.LineValueChanged -= Cursor_LineValueChanged;
                this.cursor.ColorChanged -= Cursor_ColorChanged;
            }

            private void Cursor_LineValueChanged(object sender, double beforeValue, double afterValue)
            {
                this.Changed?.Invoke(this, EventArgs.Empty);
            }
            private void Cursor_ColorChanged(object sender, EventArgs e)
            {
                this.Changed?.Invoke(this, EventArgs.Empty);
            }

            public event EventHandler Changed;

            public object Control
            {
                get
                {
                    return this.cursor;
                }
            }
            public bool Visible
            {
                get
                {
                    return this.cursor.Active;
                }
            }
            public double Value
            {
                get
                {
                    return this.cursor.Value;
                }
            }
            public Color Color
            {
                get
                {
                    return cursor.Color;
                }
            }
        }
        /// <summary>
        /// Adapter for a chart cursor. A change of its Active flag or of its value is forwarded as
        /// Changed.
        /// </summary>
        private class Cursor : IChartCursor, IDisposable
        {
            private M3DChartCursor cursor;

            public Cursor(M3DChartCursor obj)
            {
                this.cursor = obj;
                this.cursor.ActiveChanged += Cursor_Changed;
                this.cursor.ValueChanged += Cursor_Changed;
            }

            public void Dispose()
            {
                this.cursor.ActiveChanged -= Cursor_Changed;
                this.cursor.ValueChanged -= Cursor_Changed;
            }

            private void Cursor_Changed(object sender, EventArgs e)
            {
                this.Changed?.Invoke(this, EventArgs.Empty);
            }

            public event EventHandler Changed;

            public object Control
            {
                get
                {
                    return this.cursor;
                }
            }
            public bool Visible
            {
                get
                {
                    return cursor.Active;
                }
            }
            public double Value
            {
                get
                {
                    return cursor.Value;
                }
            }
            public Color Color
            {
                get
                {
                    return cursor.Color;
                }
            }
        }
    }
}
