/*
 * Describes a drawer that can be switched on or off and reports the result Type it draws.
 */
using System;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public interface IMeasurementResultDrawer
    {
        Type MeasurementResultType { get; }
        bool Enabled { get; set; }
    }
}
