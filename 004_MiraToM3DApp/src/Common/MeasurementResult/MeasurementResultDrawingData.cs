/*
 * Holds a colour per measurement result and raises Changed whenever a result's colour is first set
 * or altered, naming that one result in the event arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public class MeasurementResultDrawingDataChangedEventArgs : EventArgs
    {
        public MeasurementResultDrawingDataChangedEventArgs(IMeasurementResult result)
        {
            this.MeasurementResult = result;
        }

        public IMeasurementResult MeasurementResult { get; }
    }

    public class MeasurementResultDrawingData
    {
        public event EventHandler<MeasurementResultDrawingDataChangedEventArgs> Changed;

        /// <summary>
        /// Empties the map without raising Changed.
        /// </summary>
        public void Clear()
        {
            this.map.Clear();
        }

        #region Color

        /// <summary>
        /// A new result or a different colour raises Changed; setting the colour a result already
        /// has raises nothing.
        /// </summary>
        public void SetColor(IMeasurementResult result, Color color)
        {
            DrawingData ret;
            if (!this.map.TryGetValue(result, out ret))
            {
                ret = new DrawingData() { Color = color };
                this.map[result] = ret;
                this.Changed?.Invoke(this, new MeasurementResultDrawingDataChangedEventArgs(result));
            }
            else if (ret.Color != color)
            {
                ret.Color = color;
                this.Changed?.Invoke(this, new MeasurementResultDrawingDataChangedEventArgs(result));
            }
        }

        /// <summary>
        /// Returns false and Color.Empty for a result with no colour set, and true with the stored
        /// colour otherwise.
        /// </summary>
        public bool GetColor(IMeasurementResult result, out Color color)
        {
            DrawingData ret;
            if (!this.map.TryGetValue(result, out ret))
            {
                color = Color.Empty;
                return false;
            }
            else
            {
                color = ret.Color;
                return true;
            }
        }

        #endregion

        #region DrawingData

        private class DrawingData
        {
            public Color Color { get; set; }
        }

        #endregion // DrawingData

        #region Private Member

        /// <summary>
        /// Keyed by the result object itself; a null key makes the Dictionary throw
        /// ArgumentNullException.
        /// </summary>
        private Dictionary<IMeasurementResult, DrawingData> map = new Dictionary<IMeasurementResult, DrawingData>();

        #endregion // Private Member
    }
}
