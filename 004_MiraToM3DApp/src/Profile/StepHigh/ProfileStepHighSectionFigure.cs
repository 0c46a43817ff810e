/*
 * Draws a horizontal H-shaped marker for a step-height section between two profile sample indices.
 * Its X ends sit at the positions of those indices, and its Y is the profile's average height over
 * them. SetX and Update recompute the shape from the profile in the profile's calibration units.
 * Draw skips drawing when hidden, and otherwise recomputes the shape first whenever the chart's
 * axis units differ from the shape's. Until one of these runs, X1, X2 and Y return the shape's
 * initial values.
 */
using MiraTo.M3DApp.Profile.ChartDrawing;
using P = MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model;
using System.Drawing;

namespace MiraTo.M3DApp.Profile.StepHigh
{
  internal class ProfileStepHighSectionFigure
  {
    private ProfileResult sourceProfile;
    private int xIndex1, xIndex2;
    private ChartHShape hShape = new ChartHShape();

    public ProfileStepHighSectionFigure(ProfileResult _sourceProfile, int _xIndex1, int _xIndex2)
    {
      this.sourceProfile = _sourceProfile;
      this.xIndex1 = _xIndex1;
      this.xIndex2 = _xIndex2;
    }

    public bool Visible
    {
      get
      {
        return this.hShape.Visible;
      }
      set
      {
        this.hShape.Visible = value;
      }
    }

    public float Thickness
    {
      get
      {
        return this.hShape.Thickness;
      }
      set
      {
        this.hShape.Thickness = value;
      }
    }

    public Color Color
    {
      get
      {
        return this.hShape.Color;
      }
      set
      {
        this.hShape.Color = value;
      }
    }

    public double X1
    {
      get
      {
        return this.hShape.X1;
      }
    }

    public double X2
    {
      get
      {
        return this.hShape.X2;
      }
    }

    public double Y
    {
      get
      {
        return this.hShape.Y;
      }
    }

    public void Draw(ProfileChartGraphics g)
    {
      if (this.Visible == false)
      {
        return;
      }

      // Update always sets the profile's units, so a chart using other units triggers a recompute
      // on every Draw.
      if ((g.XAxisUnit != this.hShape.XUnit) ||
          (g.YAxisUnit != this.hShape.YUnit))
      {
        this.Update();
      }

      this.hShape.Draw(g);
    }

    public void SetX(int index1, int index2)
    {
      this.xIndex1 = index1;
      this.xIndex2 = index2;
      this.Update();
    }

    public void Update()
    {
      this.hShape.XUnit = this.sourceProfile.XYCalibration.Unit;
      this.hShape.YUnit = this.sourceProfile.ZCalibration.Unit;
      this.hShape.X1 = this.sourceProfile.IndexToX(this.xIndex1);
      this.hShape.X2 = this.sourceProfile.IndexToX(this.xIndex2);
      // The height comes from ProfileMeasurer.GetAverageHeight given only the two end indices.
      this.hShape.Y = ProfileMeasurer.GetAverageHeight(
        new int[] { this.xIndex1, this.xIndex2 },
        this.sourceProfile);
    }
  }
}
