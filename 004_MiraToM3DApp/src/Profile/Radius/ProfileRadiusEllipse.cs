/*
 * Holds a two-point or three-point pick on a profile and the radius fit built from it, or wraps a
 * fit that already exists. The index constructors fit right away through MakeRadiusResult, but
 * only when every needed index is non-negative. Center and Radius then read the stored fit; an
 * incomplete pick stores no fit and reports an empty centre and a radius of 0.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.Radius;

namespace MiraTo.M3DApp.Profile.Radius
{
    internal class ProfileRadiusEllipse
    {
        /// <summary>
        /// Unset indices stay int.MinValue, so they fail the non-negative test in Filled. The
        /// two-point constructor leaves index3 unset, and Filled ignores it in that case.
        /// </summary>
        private readonly int index1 = int.MinValue;
        private readonly int index2 = int.MinValue;
        private readonly int index3 = int.MinValue;

        private readonly ProfileRadiusPoints points;
        private ProfileResult sourceProfile;
        private RadiusResult result;

        /// <summary>
        /// For example, indices 12 and -1 give Filled false, so no fit is made and Check returns
        /// true.
        /// </summary>
        public ProfileRadiusEllipse(int _index1, int _index2, ProfileResult _sourceProfile)
        {
            this.index1 = _index1;
            this.index2 = _index2;
            this.sourceProfile = _sourceProfile;
            this.points = ProfileRadiusPoints.Points2;

            if (this.Filled)
            {
                this.result = this.MakeRadiusResult();
            }
        }
        public ProfileRadiusEllipse(int _index1, int _index2, int _index3, ProfileResult _sourceProfile)
        {
            this.index1 = _index1;
            this.index2 = _index2;
            this.index3 = _index3;
            this.sourceProfile = _sourceProfile;
            this.points = ProfileRadiusPoints.Points3;

            if (this.Filled)
            {
                this.result = this.MakeRadiusResult();
            }
        }

        /// <summary>
        /// Wraps an existing fit with no source profile. All indices are 0, so Filled is true and
        /// Check reads the stored fit's Measured flag.
        /// </summary>
        public ProfileRadiusEllipse(RadiusResult _result)
        {
            this.result = _result;

            this.index1 = 0;
            this.index2 = 0;
            this.index3 = 0;
        }

        private ProfileRadiusEllipse()
        {
        }

        public bool Filled
        {
            get
            {
                if (this.points == ProfileRadiusPoints.Points2)
                {
                    return this.index1 >= 0 && this.index2 >= 0;
                }
                else
                {
                    return this.index1 >= 0 && this.index2 >= 0 && this.index3 >= 0;
                }
            }
        }
        public PointD Center
        {
            get
            {
                if (this.result != null)
                {
                    // The fit's X and Z centre coordinates become the point's two components.
                    return new PointD(this.result.CenterX, this.result.CenterZ);
                }
                else
                {
                    return PointD.Empty;
                }
            }
        }
        public double Radius
        {
            get
            {
                if (this.result != null)
                {
                    return this.result.Radius.Value;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// An incomplete pick counts as valid; only a complete pick is checked by fitting again, or
        /// by using the stored result when there is no source profile, and reading Measured.
        /// </summary>
        public bool Check()
        {
            if (this.sourceProfile == null && this.result != null)
            {
                return this.result.Measured;
            }
            return !this.Filled ? true : this.MakeRadiusResult().Measured;
        }
        /// <summary>
        /// Builds a new fit from the stored indices on each call and does not replace the stored
        /// one. An incomplete pick throws InvalidOperationException.
        /// </summary>
        public RadiusResult MakeRadiusResult()
        {
            if (this.Filled)
            {
                if (this.points == ProfileRadiusPoints.Points2)
                {
                    return new RadiusResult(this.index1, this.index2, this.sourceProfile);
                }
                else
                {
                    return new RadiusResult(this.index1, this.index2, this.index3, this.sourceProfile);
                }
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
    }
}
