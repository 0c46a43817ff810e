/*
 * Decides which measurement results belong to the profile text group and formats their label as
 * the bracketed result number.
 */
using System;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extend;

namespace MiraTo.M3DApp.Profile
{
    internal class ProfileResultTextGroup<T> : MeasurementResultTextGroup<T> where T : IMeasurementResultText, new()
    {
        override public bool SelectedResultUnclip
        {
            get { return true; }
        }

        /// <summary>
        /// Matches the exact ProfileResult type, or any type that implements IProfileBasedResult
        /// but not IExtendProfileResult; interfaces are looked up by full name.
        /// </summary>
        public override bool IsMember(Type resultType)
        {
            if (resultType.Equals(typeof(ProfileResult)))
            {
                return true;
            }
            else if (resultType.GetInterface(typeof(IProfileBasedResult).FullName) != null &&
                     resultType.GetInterface(typeof(IExtendProfileResult).FullName) == null)
            {
                return true;
            }

            return false;
        }

        public override bool IsMember(IMeasurementResult result)
        {
            // Uses is, so a subclass of ProfileResult matches here although the Type overload uses
            // exact equality.
            if (result is ProfileResult)
            {
                return true;
            }
            else if (result is IProfileBasedResult && !(result is IExtendProfileResult))
            {
                return true;
            }

            return false;
        }
    }

    internal static class ProfileResultTextUtility
    {
        public static string CreateTextString(Common.IMeasurementResultNumbering numbering, IMeasurementResultText text)
        {
            // For example, a result numbered 3 gives "[3]".
            return string.Format("[{0}]", numbering.GetNumber(text.Result));
        }
    }
}
