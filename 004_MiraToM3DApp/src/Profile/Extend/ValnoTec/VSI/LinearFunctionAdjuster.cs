/*
 * Moves a line up or down by changing only its intercept, so that it fits the profile's averaged
 * height curve; the passed LinearFunction is changed in place. AdjustToProfile makes the line pass
 * through the profile height at a given x, found by interpolating between two neighbouring
 * samples. AttachToProfile finds a lowest sample in the region bounded by another line's
 * intersection with the profile. It then bisects the intercept between the lowest and highest
 * heights there until the line just meets the profile.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec.VSI
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;
    /// <summary>
    /// LinerFunctionVB
    /// </summary>
    internal static class LinearFunctionAdjuster
    {
        /// <summary>
        ///  ¼VB
        /// </summary>
        /// <param name="targetLinerFunction">LinerFunctionF[^B</param>
        /// <param name="xPos">x .</param>
        /// <param name="profile">vt@Cf[^B</param>
        /// <returns>NGԿȂvfԂꍇAfalseIB</returns>
        public static bool AdjustToProfile(LinearFunction targetLinerFunction, double xPos, ProfileResult profile)
        {
            // Out-of-range positions return false and leave the line unchanged; 0 and
            // profile.Length themselves are accepted.
            if (xPos < 0 || xPos > profile.Length) { return false; }

            // 矿ĂʒuɍŏߒiX̒lj
            int findXIndex = profile.XToIndex(xPos);
            double findXDefault = profile.IndexToX(findXIndex);
            // The neighbour is chosen on the side where xPos lies relative to the sample, so the
            // two samples bracket xPos. At the last sample the preceding sample is used instead.
            int neighborXIndex = xPos < findXDefault ? findXIndex - 1 : findXIndex + 1;
            // At the last sample there is no following sample, so the preceding one is used and
            // the line through them is extended to xPos.
            if (neighborXIndex >= profile.SectionDatas[0].Count) { neighborXIndex = findXIndex - 1; }

            // 矿ȏs
            var eqeji = new LinearFunction(
                new PointD(profile.IndexToX(findXIndex), profile.AveHeightList[findXIndex]),
                new PointD(profile.IndexToX(neighborXIndex), profile.AveHeightList[neighborXIndex]));

            // profileLength is the profile height interpolated at xPos from the two samples, and
            // targetLength is the target line's height at the same x.
            var profileLength = eqeji.Calc(xPos);                   //݌_̍xi݌ł„vƂ͌Ȃj
            var targetLength = targetLinerFunction.Calc(xPos);      //ڕWΏۂ⏬ݐē_̍x
            var cling = Math.Abs(profileLength - targetLength);    //dȂ肩̂߂ }ȍ

            // Shifting the intercept by the absolute difference, downward if the line is above and
            // upward otherwise, makes the line pass through the profile height. For example, a
            // target height of 5.0 over a profile height of 3.2 gives cling 1.8, and the intercept
            // drops by 1.8.
            if (targetLength > profileLength)                       //ڕWȏ
                targetLinerFunction.Intercept -= (cling);
            else
                targetLinerFunction.Intercept += (cling);

            return true;
        }


        /// <summary>
        ///  ¼VB
        /// </summary>
        /// <param name="targetLinerFunction">LinerFunctionF[^B</param>
        /// <param name="oneOfLinerFunction">w肷郯C oCF[^B</param>
        /// <param name="profile">vt@Cf[^B</param>
        public static void AttachToProfile(LinearFunction targetLinerFunction, LinearFunction oneOfLinerFunction, ProfileResult profile)
        {
            // The intersection search runs between x = 0 and the x of the last sample. A failed
            // search leaves the intersection as NaN, so the whole range is used below.
            double intersection = double.NaN;
            double intersectionStart = 0;
            double intersectionEnd = profile.IndexToX((profile.SectionDatas[0].Count - 1));

            // intersectionL
            if (Math.Sign(oneOfLinerFunction.Slope) > 0)
            {
                // For a rising reference line the bounds are passed end first; for a falling or
                // flat one they are passed start first.
                if (!ProfileMeasurer.GetFirstIntersection(profile, oneOfLinerFunction, intersectionEnd, intersectionStart, out intersection))
                {
                    intersection = double.NaN;
                }
            }
            else
            {
                if (!ProfileMeasurer.GetFirstIntersection(profile, oneOfLinerFunction, intersectionStart, intersectionEnd, out intersection))
                {
                    intersection = double.NaN;
                }
            }

            // ³̋ij昿ĂZ
            double addX, baseX;
            double addMaxY, baseMinY, baseMaxY;
            // For a rising target the samples are scanned forward from index 0 up to addX.
            // Otherwise they are scanned backward from the last sample down to addX. The scan
            // records the lowest height with its x in baseX, and the highest height.
            if (Math.Sign(targetLinerFunction.Slope) > 0)
            {
                addX = double.IsNaN(intersection) ? intersectionEnd : intersection;
                baseX = intersectionStart;

                // The sentinels make the first scanned sample set both extremes.
                baseMinY = double.MaxValue;
                baseMaxY = double.MinValue;

                int index = 0;
                do
                {
                    double x = profile.IndexToX(index);
                    if (x > addX)
                    {
                        break;  // Щ_𒴂
                    }

                    double height = profile.AveHeightList[index];
                    // The strict comparison keeps the first minimum met in scan order when several
                    // samples share the lowest height.
                    if (height < baseMinY)
                    {
                        baseX = x;
                        baseMinY = height;
                    }
                    baseMaxY = Math.Max(height, baseMaxY);
                    index++;

                } while (index < profile.SectionDatas[0].Count);
            }
            else
            {
                addX = double.IsNaN(intersection) ? intersectionStart : intersection;
                baseX = intersectionEnd;
                baseMinY = double.MaxValue;
                baseMaxY = double.MinValue;

                int index = profile.SectionDatas[0].Count - 1;
                do
                {
                    double x = profile.IndexToX(index);
                    if (x < addX)
                    {
                        break;  // Щ_𒴂
                    }

                    double height = profile.AveHeightList[index];
                    if (height < baseMinY)
                    {
                        baseX = x;
                        baseMinY = height;
                    }
                    baseMaxY = Math.Max(height, baseMaxY);
                    index--;

                } while (index >= 0);
            }

            // A clone is used as the probe, so the target keeps its intercept until a final value
            // is chosen.
            var copy = (LinearFunction)targetLinerFunction.Clone();

            // ȓxىȏꍇuBݒēceȂ̂ŁAm͕K؂鏬ԂƂȂBʃCց}
            var max = baseMaxY - targetLinerFunction.Slope * baseX;
            // These are the intercepts that put a line with the target's slope through (baseX,
            // highest height) and (baseX, lowest height). For example, slope 0.5, baseX 10 and
            // heights 4 and 1 give max = -1 and min = -4.
            var min = baseMinY - targetLinerFunction.Slope * baseX;

            copy.Intercept = max;

            // If the line through the highest point already meets the profile between addX and
            // baseX, that intercept is used directly.
            if (ProfileMeasurer.GetFirstIntersection(profile, copy, addX, baseX, out intersection))
            {
                targetLinerFunction.Intercept = copy.Intercept;     //Œ肷IceȂ̂ŁÃ𖞂ꍇğ͕KO
                return;
            }
            else
            {
                // n߂đdȂ_ݸ139.383,18.251 рAdȂdȂ_ݸ139.402,18.251040-050x
                var previousIntersection = double.NaN;
                // Bisection on the intercept: a hit raises min to the midpoint and a miss lowers
                // max, so min always holds an intercept that met the profile, or the starting
                // lowest one.
                while (true)
                {
                    // With min -4 and max -1, the first probe is at -2.5.
                    var base_ = (max - min) / 2 + min;
                    copy.Intercept = base_;

                    if (ProfileMeasurer.GetFirstIntersection(profile, copy, addX, baseX, out intersection))
                    {
                        if (!double.IsNaN(previousIntersection))
                        {
                            int xIndex = profile.XToIndex(previousIntersection);
                            int xIndex2 = profile.XToIndex(intersection);

                            // Two hits in a row that fall on the same sample index end the search.
                            // The target takes min, the previous hitting intercept, because
                            // further steps would not move the contact to another sample.
                            if (xIndex == xIndex2)
                            {
                                targetLinerFunction.Intercept = min;                //Œ肷IceȂ̂ŁÃ𖞂ꍇğ͕KO
                                return;
                            }
                        }

                        min = base_;
                        previousIntersection = intersection;
                        continue;
                    }
                    else
                    {
                        // When the midpoint equals max, the interval can no longer shrink in
                        // floating point, so the search stops at min.
                        if (max == base_)
                        {
                            targetLinerFunction.Intercept = min;            //Œ肷IceȂ̂ŁÃ𖞂ꍇğ͕KO
                            return;
                        }

                        max = base_;
                        continue;
                    }
                }
            }
        }
    }
}
