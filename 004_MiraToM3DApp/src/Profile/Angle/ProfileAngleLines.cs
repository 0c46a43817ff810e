/*
 * Builds the two lines of an angle measurement from 2, 3 or 4 profile points, any of which may be
 * PointD.Empty while picking is incomplete. With two points, Line1 joins them and Line2 runs
 * horizontally from the lower point, so the angle is taken against the horizontal. With three
 * points, both lines start at the middle point. With four, points 1 and 2 form one line and points
 * 3 and 4 form the other. Filled, Check and MakeAngleResult then judge the lines and turn a
 * complete pair into an AngleResult.
 */
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Profile.Angle
{
#pragma warning disable CA1001
  internal class ProfileAngleLines
  {
    private readonly ProfileResult sourceProfile;
    private readonly LineRoiD line1 = LineRoiD.Empty;
    private readonly LineRoiD line2 = LineRoiD.Empty;

    public ProfileAngleLines(
      PointD _point1, PointD _point2, ProfileResult _sourceProfile)
    {
      if (!_point1.IsEmpty && !_point2.IsEmpty)
      {
        PointD point0;
        PointD point1;
        // The point with the higher Y becomes point0. For example, (1,5) and (4,2) give line1 from
        // (4,2) to (1,5) and line2 from (4,2) to (1,2).
        if (_point1.Y < _point2.Y)
        {
          point0 = _point2;
          point1 = _point1;
        }
        else
        {
          point0 = _point1;
          point1 = _point2;
        }

        this.line1 = new LineRoiD(point1, point0);
        this.line2 = new LineRoiD(point1, new PointD(point0.X, point1.Y));
      }
      this.sourceProfile = _sourceProfile;
    }

    public ProfileAngleLines(
      PointD _point1, PointD _point2, PointD _point3, ProfileResult _sourceProfile)
    {
      if (!_point1.IsEmpty && !_point2.IsEmpty)
      {
        this.line1 = new LineRoiD(_point2, _point1);
      }
      if (!_point2.IsEmpty && !_point3.IsEmpty)
      {
        this.line2 = new LineRoiD(_point2, _point3);
      }
      this.sourceProfile = _sourceProfile;
    }

    public ProfileAngleLines(
      PointD _point1, PointD _point2, PointD _point3, PointD _point4, ProfileResult _sourceProfile)
    {
      if (!_point1.IsEmpty && !_point2.IsEmpty)
      {
        this.line1 = new LineRoiD(_point2, _point1);
      }
      if (!_point3.IsEmpty && !_point4.IsEmpty)
      {
        this.line2 = new LineRoiD(_point3, _point4);
      }
      this.sourceProfile = _sourceProfile;
    }
    /// <summary>
    /// Used only by Empty, which returns a new instance on each call, with both lines empty and no
    /// source profile.
    /// </summary>
    private ProfileAngleLines() { }

    public static ProfileAngleLines Empty { get { return new ProfileAngleLines(); } }

    public LineRoiD Line1 { get { return this.line1; } }

    public LineRoiD Line2 { get { return this.line2; } }

    public bool Filled
    {
      get
      {
        return (!this.Line1.IsEmpty && !this.Line2.IsEmpty);
      }
    }

    /// <summary>
    /// Incomplete lines pass. Complete lines are normalized against the source profile and fail
    /// when they are parallel or when computing their intersection throws.
    /// </summary>
    public bool Check()
    {
      if (this.Filled)
      {
        var ll1 = AngleResult.MakeNormalizedLine(this.line1, this.sourceProfile);
        var ll2 = AngleResult.MakeNormalizedLine(this.line2, this.sourceProfile);

        // The angle is truncated to whole degrees. For example, 0.9° becomes 0 and is rejected,
        // while 179.9° becomes 179 and passes.
        var ll1mll2 = (int)MathUtility.RadianToDegree(LineRoiD.GetAngle(ll1, ll2));
        if (ll1mll2 == 0 || ll1mll2 == 180)
        {
          // 平行で交差しない場合はOKとしない
          return false;
        }

        try
        {
          LineRoiD.GetIntersection(ll1, ll2);
        }
        catch
        {
          return false;
        }
        return true;
      }
      return true;
    }

    /// <summary>
    /// Uses the same normalization as Check, so the result matches what Check approved. It throws
    /// when the lines are not Filled.
    /// </summary>
    public AngleResult MakeAngleResult()
    {
      if (this.Filled)
      {
        var normalizedLine1 = AngleResult.MakeNormalizedLine(this.line1, this.sourceProfile);
        var normalizedLine2 = AngleResult.MakeNormalizedLine(this.line2, this.sourceProfile);
        return new AngleResult(normalizedLine1, normalizedLine2, this.sourceProfile);
      }
      else
      {
        throw new System.InvalidOperationException();
      }
    }
  }
}
