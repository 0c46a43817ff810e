/*
 * For a 3D result flag, Initialize needs the viewer data, renderer, numbering and result, unlike
 * the 2D label, which takes only the result and the numbering.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common.ExcelReport;


namespace MiraTo.M3DApp.Common.MeasurementResult
{
    internal interface IMeasurementResultD3Flag : IMeasurementResultText, IDisposable
    {
        D3Flag Flag { get; }
        void Initialize(D3ViewerData data, IRenderer renderer, IMeasurementResultNumbering numbering, IMeasurementResult result);
    }
}
