/*
 * Shows a label for a profile measurement result on the 2D view. DefaultLocation places the label
 * at the centre of the profile line behind the result. UpdateText rebuilds the text from the
 * numbering through ProfileResultTextUtility.
 */
using System.Drawing;

using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile
{
    internal sealed class ProfileResultD2Label : MeasurementResultD2Label<MeasurementResultD2LabelModel, IMeasurementResult>
    {
        public override void DefaultLocation()
        {
            // Result may be a ProfileResult itself or a profile-based result, whose SourceProfile
            // is used instead. Any other type leaves this null, so reading ProfileLine below would
            // throw NullReferenceException.
            ProfileResult profileResult = null;
            if (Result is ProfileResult)
            {
                profileResult = (ProfileResult)Result;
            }
            else if (Result is IProfileBasedResult)
            {
                profileResult = ((IProfileBasedResult)Result).SourceProfile;
            }
            Point newLoc = profileResult.ProfileLine.Location.Center;
            this.D2LabelModel.D2Model.Location = newLoc;
        }
        
        public override void UpdateText()
        {
            // The text is produced from the label's Numbering and the label itself, then assigned
            // to the base Text.
            string text = ProfileResultTextUtility.CreateTextString(Numbering, this);
            base.Text = text;
        }
    }

}
