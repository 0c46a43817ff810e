/*
 * Holds two step-height results that differ in where the measured height comes from: either the
 * average height over a section bounded by two lines, or a single point. Each class passes these
 * to SimpleProfileStepHighResult: the profile line, the base sections, the measured figure, a
 * vertical segment and two figure arrays. Each then overrides only the height value, the X
 * position nearest to a query and the copy made for another profile line. The shorter constructors
 * supply a new SimpleProfileVerticalSegment, so callers need not create one.
 */
using System;
using System.Drawing;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.StepHigh
{
    #region クラス

    #region SimpleProfileAreaStepHighResult

    public class SimpleProfileAreaStepHighResult : SimpleProfileStepHighResult
    {
        #region プロパティ

        public SimpleProfileSectionAverageHeight MeasurementSection
        {
            get
            {
                // MeasurementHigh holds the section passed to the constructor; the cast through
                // object throws InvalidCastException if another type is stored there.
                return (SimpleProfileSectionAverageHeight)(object)this.MeasurementHigh;
            }
        }

        #endregion プロパティ

        #region プライマリコンストラクタ

        /// <summary>
        /// Starts with a new, default vertical segment for the measurement.
        /// </summary>
        public SimpleProfileAreaStepHighResult(
                    SimpleProfileLine profileLine,
                    SimpleProfileSectionAverageHeight[] baseSections,
                    SimpleProfileSectionAverageHeight measurementSection )
            : this( profileLine, baseSections, measurementSection,
                    new SimpleProfileVerticalSegment() )
        {
        }
        /// <summary>
        /// The first array holds only the section's two boundary lines; the second adds the
        /// average-height figure to them.
        /// </summary>
        public SimpleProfileAreaStepHighResult(
                    SimpleProfileLine profileLine,
                    SimpleProfileSectionAverageHeight[] baseSections,
                    SimpleProfileSectionAverageHeight measurementSection,
                    SimpleProfileVerticalSegment measurementSegment )
            : base( profileLine, baseSections,
                    measurementSection, measurementSegment,
                    new ISimpleProfileFigure[]{ measurementSection.Section.Line1, measurementSection.Section.Line2 },
                    new ISimpleProfileFigure[]{ measurementSection.Section.Line1, measurementSection.Section.Line2, measurementSection.AverageHeight } )
        {
        }
        #endregion プライマリコンストラクタ

        #region パブリックメソッド

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion パブリックメソッド

        #region プロテクトメソッド

        /// <summary>
        /// Builds the copy from clones of every base section, the measured section and the segment
        /// rather than the current instances, and attaches it to the given profile line.
        /// </summary>
        public override ISimpleProfileResult CopyMeasure( SimpleProfileLine profileLine )
        {
            return new SimpleProfileAreaStepHighResult( profileLine,
                                                        this.BaseSections.Select( s => (SimpleProfileSectionAverageHeight)(object)s.Clone() ).ToArray(),
                                                        (SimpleProfileSectionAverageHeight)(object)this.MeasurementHigh.Clone(),
                                                        (SimpleProfileVerticalSegment)(object)this.MeasurementSegment.Clone() );
        }

        protected override double GetMeasurementHigh()
        {
            // The step height on the measured side is the Y of the section's average-height
            // figure.
            return this.MeasurementSection.AverageHeight.Y;
        }

        /// <summary>
        /// Returns the X of whichever boundary line lies closer to x, and ties go to Line2; e.g.
        /// lines at 10 and 20 with x = 15 give 20.
        /// </summary>
        protected override double GetNearMeasPosX( double x )
        {
            double x1 = this.MeasurementSection.Section.Line1.X;
            double x2 = this.MeasurementSection.Section.Line2.X;
            double diff1 = Math.Abs( x - x1 );
            double diff2 = Math.Abs( x - x2 );
            return (diff1 < diff2 ? x1 : x2);
        }
        #endregion プロテクトメソッド
    }
    #endregion SimpleProfileAreaStepHighResult

    #region SimpleProfilePointStepHighResult

    public class SimpleProfilePointStepHighResult : SimpleProfileStepHighResult
    {
        #region プロパティ

        private PointD MeasurementPoint
        {
            get
            {
                // Takes MeasurementHigh as a point directly, otherwise as a snapping vertical line
                // point and the point it wraps, then reads the coordinate pair from that.
                return ( this.MeasurementHigh as ISimpleProfilePoint ??
                    (this.MeasurementHigh as SimpleProfileSnappingVerticalLinePoint)?.Point )
                    .Point;
            }
        }

        #endregion プロパティ
        #region プライマリコンストラクタ

        public SimpleProfilePointStepHighResult(
            SimpleProfileLine profileLine,
            SimpleProfileSectionAverageHeight[] baseSections,
            ISimpleProfilePoint measurementPoint)
            :this(profileLine,baseSections,measurementPoint,
                 new SimpleProfileVerticalSegment())
        {
        }
        /// <summary>
        /// Both figure arrays hold just the single measurement point.
        /// </summary>
        public SimpleProfilePointStepHighResult(
                    SimpleProfileLine profileLine,
                    SimpleProfileSectionAverageHeight[] baseSections,
                    ISimpleProfilePoint measurementPoint,
                    SimpleProfileVerticalSegment measurementSegment )
            : base( profileLine, baseSections,
                    measurementPoint, measurementSegment,
                    new ISimpleProfileFigure[]{ measurementPoint },
                    new ISimpleProfileFigure[]{ measurementPoint } )
        {
        }

        #endregion プライマリコンストラクタ

        #region パブリックメソッド

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion パブリックメソッド

        #region プロテクトメソッド

        /// <summary>
        /// Copies by cloning the base sections, the point and the segment, and binds the copy to
        /// the given profile line.
        /// </summary>
        public override ISimpleProfileResult CopyMeasure( SimpleProfileLine profileLine )
        {
            return new SimpleProfilePointStepHighResult(
                                                        profileLine,
                                                        this.BaseSections.Select( s => (SimpleProfileSectionAverageHeight)(object)s.Clone() ).ToArray(),
                                                        (ISimpleProfilePoint)(object)this.MeasurementHigh.Clone(),
                                                        (SimpleProfileVerticalSegment)(object)this.MeasurementSegment.Clone() );
        }

        protected override double GetMeasurementHigh()
        {
            // Height is the Y of the resolved measurement point.
            return this.MeasurementPoint.Y;
        }

        protected override double GetNearMeasPosX( double x )
        {
            // The point has a single X, so the query x is not used.
            return this.MeasurementPoint.X;
        }

        #endregion プロテクトメソッド
    }

    #endregion SimpleProfilePointStepHighResult

    #endregion クラス
}
