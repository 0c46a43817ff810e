/*
 * Represents the base plane of a point-height measurement as a measurement result whose value is
 * fixed at zero in the Z unit given at construction. A calibration change only replaces that unit
 * string, and an XY coordinate change does nothing. The location is set once in the constructor
 * and never changes afterwards.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.PointHeight
{
  internal class BaseHeightData : IMeasurementResult
  {
    private Point location;
    private MeasurementValue value;

    public BaseHeightData(Point location, string zUnitString)
    {
      this.location = location;
      this.value = new MeasurementValue(0, zUnitString);
    }

    /// <see cref="IMeasurementResult.Location" />
    public Point Location { get { return this.location; } }

    /// <see cref="IMeasurementResult.Value" />
    public MeasurementValue Value { get { return this.value; } }

    /// <see cref="IMeasurementResult.Items" />
    public MeasurementItem[] Items { get { throw new NotSupportedException(); } }

    /// <see cref="IMeasurementResult.SetCalibration" />
    public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
    {
      value.Unit = newZCalib.UnitString;
    }

    /// <see cref="IMeasurementResult.SetXYCoordinate" />
    public void SetXYCoordinate(ImageCoordinateData newXYCoordinate) { }
  }
}
