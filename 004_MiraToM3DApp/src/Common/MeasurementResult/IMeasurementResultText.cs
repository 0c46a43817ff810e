/*
 * Disposable text for one or more measurement results: results can be added or removed, selection
 * changes are signaled through SelectedChanged, and the text can be refreshed or returned to its
 * default location.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;


namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public interface IMeasurementResultText : IDisposable
    {
        event EventHandler SelectedChanged;

        IMeasurementResult Result { get; }
        IMeasurementResult[] Results { get; }
        void AddResult(IMeasurementResult result);
        void RemoveResult(IMeasurementResult result);

        bool Selected { get; set; }

        void DefaultLocation();
        /// <summary>
        /// Sets colors and font only together, while the getters below read them back one at a
        /// time.
        /// </summary>
        void SetDisplayProperties(Color backColor, Font font, Color foreColor);
        void UpdateText();

        Color BackColor { get; }
        Font Font { get; }
        Color ForeColor { get; }

        bool Enable { get; set; }

        string Text { get; }
    }
}
