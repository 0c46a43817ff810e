/*
 * Shows a modal dialog for choosing a VSI slope. The user either types an angle in degrees or
 * pastes one of two copied slopes stored in the settings. A typed angle must lie strictly between
 * 0 and 90; it is turned into a slope with tan and given the sign opposite to the reference line's
 * slope. Do returns the chosen slope, or NaN when the dialog is closed without a valid choice. The
 * last accepted slope is kept in a static field shared by all instances and prefills the dialog
 * next time.
 */
using System;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Common.DataPersister;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec.VSI
{
    /// <summary>
    /// VBI₯ìÉCŌuVԓŏoB
    /// </summary>
    internal class VsiSlopeSettingController
    {
        /// <summary>
        /// Ōׂ݊x.
        /// </summary>
        private static double slope = 1;

        /// <summary>
        /// ݌Œォ
        /// </summary>
        private ExtendValnoTecVsiSettings ownSettings;

        /// <summary>
        /// VBI₯ìÉCŌւ̐VB
        /// </summary>
        /// <param name="ownSettings">݌Œ</param>
        public VsiSlopeSettingController(ExtendValnoTecVsiSettings ownSettings)
        {
            this.ownSettings = ownSettings;
        }

        /// <summary>
        /// sB
        /// </summary>
        /// <param name="oneOfLinerFunctionSlope">oCx.</param>
        /// <returns>oCx.</returns>
        public double Do(double oneOfLinerFunctionSlope)
        {
            using (VsiSlopeSettingForm form = new VsiSlopeSettingForm())
            {
                // tHɃf[^ݒ肷
                var copyslope1 = ownSettings.CopySlope1;
                var copyslope2 = ownSettings.CopySlope2;

                var copySlope = double.NaN;

                // Pasting is offered only when both copied slopes are set. A rising reference line
                // takes the smaller copy and any other takes the larger one.
                if (!double.IsNaN(copyslope1) && !double.IsNaN(copyslope2))
                {
                    if (oneOfLinerFunctionSlope > 0)
                    {
                        copySlope = Math.Min(copyslope1, copyslope2);
                    }
                    else
                    {
                        copySlope = Math.Max(copyslope1, copyslope2);
                    }
                }

                var copyAngle = double.IsNaN(copySlope) ? double.NaN : ConvertToAngle(copySlope);

                form.PasteCommand.Enabled = !double.IsNaN(copySlope);
                // The dialog shows the absolute angle of the last accepted slope; for example,
                // slope 1 gives atan(1) = 45 degrees.
                form.Angle = DataParser.ParseString(Math.Abs(ConvertToAngle(slope)));

                var inputValue = double.NaN;
                string pasteString = null;

                form.OKCommand.Execute += (sender, e) =>
                {
                    // If the pasted text was not edited, the copied slope is returned exactly,
                    // sign included, without the angle checks below.
                    if (!string.IsNullOrEmpty(pasteString) && pasteString == form.Angle)
                    {
                        inputValue = copySlope;
                        form.Close();
                        return;
                    }

                    double angle;
                    // Unparsable text or an angle outside (0, 90) shows an error and keeps the
                    // dialog open.
                    if (double.TryParse(form.Angle, out angle) == false || angle <= 0 || angle >= 90)
                    {
                        M3DMessageBox.Show(string.Format(ValnoTecResource.InvalidVsiSlope, 0, 90), MessageResource.Error);
                        return;
                    }

                    // Ă邱IɊpxƌĂ΂ȂȂB
                    double value = ConvertToSlope(angle);
                    // A rising reference line gives a falling result. For example, 30 degrees
                    // gives tan = 0.577, which becomes -0.577 when the reference slope is 2.
                    if (oneOfLinerFunctionSlope > 0)
                    {
                        value *= -1;
                    }

                    inputValue = value;
                    form.Close();
                    return;
                };

                form.CancelCommand.Execute += (sender, e) =>
                {
                    form.Close();
                    return;
                };

                form.PasteCommand.Execute += (sender, e) =>
                {
                    pasteString = DataParser.ParseString(Math.Abs(copyAngle));
                    form.Angle = pasteString;
                    return;
                };

                // Cancel or closing the window leaves inputValue as NaN.
                form.ShowDialog();

                // The shared default changes only when a value was accepted.
                if (!double.IsNaN(inputValue))
                {
                    slope = inputValue;
                }

                return inputValue;
            }
        }

        /// <summary>
        /// Ōuxp֕ϊB
        /// </summary>
        /// <param name="slope">Ōݒlx.</param>
        /// <returns>Ōuxp.</returns>
        private static double ConvertToAngle(double slope)
        {
            // Slope to degrees through the arctangent, so the result lies between -90 and 90.
            return MathUtility.RadianToDegree(Math.Atan(slope));
        }

        /// <summary>
        /// Ōux֕ϊB
        /// </summary>
        /// <param name="degree">Ōuxp.</param>
        /// <returns>Ōݒlx.</returns>
        private static double ConvertToSlope(double degree)
        {
            // Degrees to slope through the tangent; 45 degrees gives 1.
            return Math.Tan(MathUtility.DegreeToRadian(degree));
        }
    }
}
