/*
 * Draws a radius measurement on a profile chart as three parts: a circle at the fitted center, a
 * draggable label showing the radius, and an arrow from the center to the circle edge in the
 * label's direction. Draw places the label automatically only on its first visible pass, and after
 * that keeps whatever location the label has. Each visible Draw also caches the label's bounds and
 * a maximum drag distance, which label_LocationChanging uses to limit how far the label can be
 * dragged from the circle, so Draw must run before the label is dragged. The circle uses one
 * common unit for both axes, while the arrow and label use the chart's axis units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.Radius;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.Profile.Radius
{
  /// <summary>
  /// Profile の断面半径の結果を描くための図形オブジェクト。
  /// </summary>
  internal class ProfileRadiusFigure : IMeasurementValueFigure
  {
    /// <summary>
    /// Screen distance along X that caps how far the label may be dragged from the circle edge;
    /// Draw converts it to chart values on each visible pass.
    /// </summary>
    private const int LabelMaxDistanceOnScreen = 100;

    private ChartLabel label;
    private RadiusResult result;
    private ChartCircle circleFigure;
    private ChartArrowLine measurementLineFigure;

    private CalibrationUnit drawingUnitX;
    private CalibrationUnit drawingUnitY;
    private CalibrationUnit drawingLabelValueUnit;
    /// <summary>
    /// Label bounds in drawingLabelValueUnit, refreshed at the end of each visible Draw and moved
    /// by the drag delta in label_LocationChanging to test a new position.
    /// </summary>
    private RectangleD drawingLabelBounds;
    /// <summary>
    /// Drag limit in drawingLabelValueUnit, derived from LabelMaxDistanceOnScreen in Draw.
    /// </summary>
    private double drawingLabelMaxDistance;
    private bool visible = true;
    private bool isPointed;
    /// <summary>
    /// False until the first visible Draw; while false the label gets a computed default location,
    /// and afterwards its location is left as the user sets it.
    /// </summary>
    private bool labelDrew;

    public ProfileRadiusFigure(RadiusResult _result)
    {
      // label
      this.label = new ChartLabel();
      this.label.TextAlign = ContentAlignment.BottomLeft;
      this.label.DisplayEnabled = true;
      this.label.LocationChanging += new EventHandler<ChartFigureLocationChangingEventArgs>(this.label_LocationChanging);

      // Circle
      this.circleFigure = new ChartCircle();

      // measurementLine
      this.measurementLineFigure = new ChartArrowLine();
      this.measurementLineFigure.StartCapVisible = false;
      this.measurementLineFigure.EndCapVisible = true;
      // The arrow follows the label's visibility, here and again on every Draw.
      this.measurementLineFigure.Visible = this.label.Visible;

      this.result = _result;
      // Initial axis units come from the profile's calibrations; Draw replaces them with the
      // chart's axis units.
      this.drawingUnitX = this.result.SourceProfile.XYCalibration.Unit;
      this.drawingUnitY = this.result.SourceProfile.ZCalibration.Unit;
    }

    public bool Visible
    {
      get { return this.visible; }
      set { this.visible = value; }
    }

    public ChartLabel Label
    {
      get { return this.label; }
    }

    public bool IsPointed
    {
      get { return this.isPointed; }
      set { this.isPointed = value; }
    }

    public float Thickness
    {
      get { return this.circleFigure.Thickness; }
      set
      {
        this.circleFigure.Thickness = value;
        this.measurementLineFigure.Thickness = value;
      }
    }

    /// <summary>
    /// Covers only the circle; the arrow's color is set separately through MeasurementLineColor,
    /// though Thickness sets both.
    /// </summary>
    public Color Color
    {
      get { return this.circleFigure.Color; }
      set { this.circleFigure.Color = value; }
    }

    public Color MeasurementLineColor
    {
      get { return this.measurementLineFigure.Color; }
      set { this.measurementLineFigure.Color = value; }
    }

    public void Draw(ProfileChartGraphics g)
    {
      // 表示方法を確定する
      this.drawingUnitX = g.XAxisUnit;
      this.drawingUnitY = g.YAxisUnit;

      ProfileResult profile = this.result.SourceProfile;
      // One unit for both axes, so center and radius are expressed alike and the circle is drawn
      // with that unit on X and Y.
      CalibrationUnit drawingUnit = RadiusResult.GetUnit(profile.XYCalibration, profile.ZCalibration);

      // 描く
      PointD centerPos = new PointD(this.result.CenterX, this.result.CenterZ);
      PointD drawingCenter =
        CalibrationUtility.Convert(centerPos, profile.XYCalibration.Unit, profile.ZCalibration.Unit, drawingUnit, drawingUnit);
      // The radius is used as stored in the result, with no unit conversion.
      double drawingRadius = this.result.Radius.Value;

      this.circleFigure.Center = drawingCenter;
      this.circleFigure.Radius = drawingRadius;
      this.circleFigure.Unit = drawingUnit;
      this.circleFigure.Draw(g);

      // 半径測定線の描画
      this.measurementLineFigure.Visible = this.label.Visible;

      // ラベルの描画
      if (this.label.Visible == true)
      {
        MeasurementValue disp = this.result.Radius;
        string vs = MeasurementValueStringMaker.GetMeasurementValueString(disp.Value);
        // The value string and the unit are joined with no separator.
        this.label.Text = String.Format("{0}{1}", vs, disp.Unit);

        // Only the first visible pass computes a default location, and the label is not drawn here
        // because it is drawn after the arrow below.
        if (this.labelDrew == false)
        {
          // ラベルサイズを計算
          Size labelSizeOnScreen = this.label.MeasureDrawSize(g);

          // ラベルの描画場所を計算する
          PointD labelDefaultLocation =
          this.CalculateLabelDefaultLocation(g, labelSizeOnScreen, drawingCenter, drawingRadius, drawingUnit, this.drawingUnitX, this.drawingUnitY);
          this.label.Location = labelDefaultLocation;
          this.label.XUnit = this.drawingUnitX;
          this.label.YUnit = this.drawingUnitY;
        }
        else
        {
          // On later passes the label is drawn both before the arrow and again after it.
          this.label.Draw(g);
        }

        // 測定線
        this.measurementLineFigure.Line =
          this.CalculateDrawingMeasurementLine(drawingCenter,
            CalibrationUtility.Convert(centerPos, profile.XYCalibration.Unit, profile.ZCalibration.Unit, this.drawingUnitX, this.drawingUnitY),
            drawingRadius, this.label.Location, drawingUnit, this.drawingUnitX, this.drawingUnitY);
        // The arrow runs from the center in axis units toward the label location, resized to the
        // radius in the common unit so it ends at the circle edge.
        this.measurementLineFigure.XUnit = this.drawingUnitX;
        this.measurementLineFigure.YUnit = this.drawingUnitY;
        this.measurementLineFigure.Draw(g);

        // ラベルの再描画
        this.label.Draw(g);

        // ラベルの移動に対する処理の計算
        this.drawingLabelValueUnit = Calibration.GetSmallerUnit(this.drawingUnitX, this.drawingUnitY);
        // Chart value span of LabelMaxDistanceOnScreen along X; for example, if 100 screen units
        // cover 0.5 X units, the limit is 0.5 X units before conversion to the smaller unit.
        this.drawingLabelMaxDistance = Math.Abs(g.CalcXPosPoint(LabelMaxDistanceOnScreen) - g.CalcXPosPoint(0));
        this.drawingLabelMaxDistance = Calibration.Convert(this.drawingLabelMaxDistance, this.drawingUnitX, this.drawingLabelValueUnit);
        // The label's screen bounds are turned into chart values and stored in the smaller axis
        // unit for the drag handler.
        Rectangle labelBoundsOnScreen = this.label.DrawingBounds;
        SizeD labelSizeValue = g.ConvertToChartValueD(labelBoundsOnScreen.Size);
        PointD labelLocationValue = g.PositionToValue(labelBoundsOnScreen.Location);
        this.drawingLabelBounds = new RectangleD(labelLocationValue, labelSizeValue);
        this.drawingLabelBounds = CalibrationUtility.Convert(this.drawingLabelBounds, this.drawingUnitX, this.drawingUnitY,
          this.drawingLabelValueUnit, this.drawingLabelValueUnit);

        this.labelDrew = true;
      }
    }

    /// <summary>
    /// Tries, in order, a label rectangle starting at the point center X plus radius, one starting
    /// at center Y plus radius, one placed below center Y minus radius, and one placed left of
    /// center X minus radius. The first that lies wholly inside the display wins. If none fits,
    /// each candidate is shifted into the display and the one moved the shortest distance wins.
    /// </summary>
    private PointD CalculateLabelDefaultLocation(
      ProfileChartGraphics g, Size labelSizeOnScreen,
      PointD center, double radius,
      CalibrationUnit measUnit, CalibrationUnit xUnit, CalibrationUnit yUnit)
    {
      SizeF labelSizeValue = g.ConvertToChartValue(labelSizeOnScreen);
      RectangleD displayBounds = g.DisplayBoundsValue;

      PointD lu = new PointD(center.X + radius, center.Y);
      // The radius is added in the common unit before converting, so it applies equally to both
      // axes.
      lu = CalibrationUtility.Convert(lu, measUnit, measUnit, xUnit, yUnit);
      RectangleD luBounds = new RectangleD(lu.X, lu.Y, labelSizeValue.Width, labelSizeValue.Height);
      if (displayBounds.Contains(luBounds) == true)
      {
        return this.CalculateLabelLocation(luBounds);
      }

      PointD ru = new PointD(center.X, center.Y + radius);
      ru = CalibrationUtility.Convert(ru, measUnit, measUnit, xUnit, yUnit);
      RectangleD ruBounds = new RectangleD(ru.X, ru.Y, labelSizeValue.Width, labelSizeValue.Height);
      if (displayBounds.Contains(ruBounds) == true)
      {
        return this.CalculateLabelLocation(ruBounds);
      }

      PointD rd = new PointD(center.X, center.Y - radius);
      rd = CalibrationUtility.Convert(rd, measUnit, measUnit, xUnit, yUnit);
      RectangleD rdBounds = new RectangleD(rd.X, rd.Y - labelSizeValue.Height, labelSizeValue.Width, labelSizeValue.Height);
      if (displayBounds.Contains(rdBounds) == true)
      {
        return this.CalculateLabelLocation(rdBounds);
      }

      PointD ld = new PointD(center.X - radius, center.Y);
      ld = CalibrationUtility.Convert(ld, measUnit, measUnit, xUnit, yUnit);
      RectangleD ldBounds = new RectangleD(ld.X - labelSizeValue.Width, ld.Y, labelSizeValue.Width, labelSizeValue.Height);
      if (displayBounds.Contains(ldBounds) == true)
      {
        return this.CalculateLabelLocation(ldBounds);
      }

      // Keyed by shift distance so iteration starts at the smallest; an equal distance overwrites
      // the earlier entry, so on a tie the later insertion wins (lu over ru over rd over ld).
      SortedDictionary<double, RectangleD> rects = new SortedDictionary<double, RectangleD>();

      RectangleD ldShifted = ShiftBounds(ldBounds, displayBounds);
      double ldDistance = MathUtility.GetDistance(ldShifted.Location, ldBounds.Location);
      rects[ldDistance] = ldShifted;

      RectangleD rdShifted = ShiftBounds(rdBounds, displayBounds);
      double rdDistance = MathUtility.GetDistance(rdShifted.Location, rdBounds.Location);
      rects[rdDistance] = rdShifted;

      RectangleD ruShifted = ShiftBounds(ruBounds, displayBounds);
      double ruDistance = MathUtility.GetDistance(ruShifted.Location, ruBounds.Location);
      rects[ruDistance] = ruShifted;

      RectangleD luShifted = ShiftBounds(luBounds, displayBounds);
      double luDistance = MathUtility.GetDistance(luShifted.Location, luBounds.Location);
      rects[luDistance] = luShifted;

      // Returns on the first entry, which is the candidate with the smallest shift.
      foreach (var candidate in rects)
      {
        return this.CalculateLabelLocation(candidate.Value);
      }

      return PointD.Empty;
    }

    /// <summary>
    /// 指定された矩形の位置を指定された枠内に収めようとするメソッド
    /// </summary>
    private static RectangleD ShiftBounds(RectangleD bounds, RectangleD container)
    {
      // Bottom and Right are corrected before Top and Left, so a rectangle larger than the
      // container ends up aligned to its Top and Left. Example: container X 0 to 10 with bounds X
      // 8 and width 4 gives Right 12, so X becomes 6.
      RectangleD result = bounds;
      if (result.Bottom > container.Bottom)
      {
        result.Y = container.Bottom - result.Height;
      }
      if (result.Top < container.Top)
      {
        result.Y = container.Top;
      }
      if (result.Right > container.Right)
      {
        result.X = container.Right - result.Width;
      }
      if (result.Left < container.Left)
      {
        result.X = container.Left;
      }

      return result;
    }

    /// <summary>
    /// The label location is taken into the common unit, and a line from the center toward it is
    /// resized to the radius. Its end is converted back to axis units and paired with
    /// centerOnChart, which the caller supplies already in axis units.
    /// </summary>
    private LineRoiD CalculateDrawingMeasurementLine(
      PointD center, PointD centerOnChart, double radius,
      PointD drawingLabelLocation, CalibrationUnit measUnit, CalibrationUnit xUnit, CalibrationUnit yUnit)
    {
      drawingLabelLocation = CalibrationUtility.Convert(drawingLabelLocation, xUnit, yUnit, measUnit, measUnit);
      LineRoiD lineOnGraph = new LineRoiD(center, drawingLabelLocation);
      lineOnGraph = RoiUtility.Resize(lineOnGraph, radius, true);

      PointD measurementLineEnd = CalibrationUtility.Convert(lineOnGraph.End, measUnit, measUnit, xUnit, yUnit);
      return new LineRoiD(centerOnChart, measurementLineEnd);
    }

    private PointD CalculateLabelLocation(RectangleD boundsOnChart)
    {
      return boundsOnChart.Location;
    }

    /// <summary>
    /// Limits label drags using the bounds and maximum cached by Draw. When a drag goes beyond the
    /// cached maximum, the requested location is pulled back along the line from the arrow's end
    /// point.
    /// </summary>
    private void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
    {
      ProfileResult profile = this.result.SourceProfile;
      // Conversions here use the profile's calibration units rather than the chart axis units
      // cached by Draw.
      CalibrationUnit xUnit = profile.XYCalibration.Unit;
      CalibrationUnit yUnit = profile.ZCalibration.Unit;
      CalibrationUnit measurementUnit =
        RadiusResult.GetUnit(profile.XYCalibration, profile.ZCalibration);

      PointD newLocation = CalibrationUtility.Convert(e.NewLocation, xUnit, yUnit, measurementUnit, measurementUnit);
      PointD oldLocation = CalibrationUtility.Convert(e.Location, xUnit, yUnit, measurementUnit, measurementUnit);
      PointD centerPos = new PointD(this.result.CenterX, this.result.CenterZ);
      PointD center = CalibrationUtility.Convert(centerPos, xUnit, yUnit, measurementUnit, measurementUnit);

      // 円の内側への移動は許可する
      if (MathUtility.GetDistance(center, newLocation) <= this.result.Radius.Value)
      {
        // A new location inside or on the circle is accepted unchanged.
        return;
      }

      // 中心に近づく移動は許可する
      if (MathUtility.GetDistance(center, newLocation) <= MathUtility.GetDistance(center, oldLocation))
      {
        // A new location no farther from the center than the old one is accepted unchanged.
        return;
      }

      // 測定線と交差しているか判定しよう
      LineRoiD measLine =
        this.CalculateDrawingMeasurementLine(center, centerPos, this.result.Radius.Value, e.NewLocation, measurementUnit, xUnit, yUnit);
      // The arrow comes back in axis units and is converted to the measurement unit, so its End is
      // the circle edge point in that unit.
      measLine = CalibrationUtility.Convert(measLine, xUnit, yUnit, measurementUnit, measurementUnit);

      double moveY = newLocation.Y - oldLocation.Y;
      double moveX = newLocation.X - oldLocation.X;
      RectangleD movedBounds = this.drawingLabelBounds;
      movedBounds = CalibrationUtility.Convert(movedBounds, this.drawingLabelValueUnit, measurementUnit);
      // The cached bounds are moved by the same delta as the location, giving where the label
      // would sit after the drag.
      movedBounds.Offset(moveX, moveY);

      PointD measCenter = measLine.End;
      PointD lt = movedBounds.Location;
      PointD rt = new PointD(movedBounds.Right, movedBounds.Top);
      PointD lb = new PointD(movedBounds.Left, movedBounds.Bottom);
      PointD rb = new PointD(movedBounds.Right, movedBounds.Bottom);

      SortedDictionary<double, PointD> distances = new SortedDictionary<double, PointD>();
      distances[MathUtility.GetDistance(rb, measCenter)] = rb;
      distances[MathUtility.GetDistance(rt, measCenter)] = rt;
      distances[MathUtility.GetDistance(lb, measCenter)] = lb;
      distances[MathUtility.GetDistance(lt, measCenter)] = lt;

      double cornerDistance = 0d;
      // The dictionary is sorted in ascending order, so after the loop cornerDistance holds the
      // largest corner distance.
      foreach (var entry in distances)
      {
        cornerDistance = entry.Key;
      }

      double maxDistance = Calibration.Convert(this.drawingLabelMaxDistance, this.drawingLabelValueUnit, measurementUnit);
      // Example: with a maximum of 5 and a farthest corner at 7, the anchor is placed 5 from the
      // edge point toward the requested location; the anchor is clamped, not the corner.
      if (cornerDistance > maxDistance)
      {
        LineRoiD newLine = new LineRoiD(measLine.End, newLocation);
        newLine = RoiUtility.Resize(newLine, maxDistance, true);
        newLine = CalibrationUtility.Convert(newLine, measurementUnit, measurementUnit, xUnit, yUnit);
        e.NewLocation = newLine.End;
      }
    }
  }
}
