/*
 * A text group that makes 2D simple-profile labels and hands each one the drawer given to its
 * constructor. The labels use that drawer to measure the line's start mark when placing
 * themselves.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D2
{
    internal class SimpleProfileResultD2TextGroup : SimpleProfileResultTextGroup<SimpleProfileResultD2Label>
    {
        public SimpleProfileResultD2TextGroup(D2SimpleProfileLineDrawer profileLineDrawer)
        {
            ProfileLineDrawer = profileLineDrawer;
        }

        D2SimpleProfileLineDrawer ProfileLineDrawer { get; }

        #region test create method


        public override SimpleProfileResultD2Label CreateText(IMeasurementResult result)
        {
            var label               = base.CreateText(result);

            // Every label created by this group shares this one drawer instance.
            label.ProfileLineDrawer = ProfileLineDrawer;

            return label;
        }



        #endregion test create method
    }

}
