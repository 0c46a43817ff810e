/*
 * A profile-based result model for a line ROI that adds nothing beyond passing the line to its
 * base constructor.
 */
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Radius
{
  internal class D2ProfileRadiusResultModel : M3DApp.Profile.D2.D2ProfileBasedResultModel
  {
    public D2ProfileRadiusResultModel(LineRoi line)
      : base(line)
    {
    }
  }
}
