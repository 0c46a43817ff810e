/*
 * Measurement-result flag for profile results. It is placed at the start of the profile line,
 * taken from the result itself or, for profile-based results, from their source profile. Its text
 * is built from the numbering.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.Profile.D3 {
internal  sealed class ProfileResultD3Flag : MeasurementResultD3Flag<IMeasurementResult>
{
	public override void DefaultLocation()
	{
		ProfileResult r = null;
		if (Result is ProfileResult)
		{
			r = (ProfileResult)Result;
		}
		else if (Result is IProfileBasedResult)
		{
			r = ((IProfileBasedResult)Result).SourceProfile;
		}

		var pt = r.ProfileLine.Location.Start;
		Flag.Position = pt;
	}

	public override void UpdateText()
	{
		var t = ProfileResultTextUtility.CreateTextString(Numbering, this);
		this.Text = t;
	}
}

}
