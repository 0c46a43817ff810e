/*
 * A 2D result label pairs result text with a label model; Initialize binds it to a result and a
 * numbering, and the model holds the drawable, the offset, colors, font and text.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement;


namespace MiraTo.M3DApp.Common.MeasurementResult
{
    internal interface IMeasurementResultD2Label : IMeasurementResultText, IDisposable
    {
        IMeasurementResultD2LabelModel D2LabelModel { get; }
        void Initialize(IMeasurementResult result, IMeasurementResultNumbering numbering);
    }

    internal interface IMeasurementResultD2LabelModel : IDisposable
    {
        ID2Model D2Model { get; }
        bool Enabled { get; set; }

        Point Offset { get; set; }
        /// <summary>
        /// Bounds is read-only while Offset can be set, so moving a label goes through Offset.
        /// </summary>
        RectangleF Bounds { get; }

        Color BackColor { get; set; }
        Font Font { get; set; }
        Color ForeColor { get; set; }

        string Text { get; set; }
    }
}
