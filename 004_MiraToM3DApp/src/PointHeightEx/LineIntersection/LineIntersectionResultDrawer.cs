/*
 * Holds the state shared by the 2D and 3D line-intersection drawers: the enabled and visibility
 * flags, the normal and selected drawing settings, and a view over a ResultCollection. A new
 * drawer starts disabled, with both visibility flags on. Results filters the collection down to
 * line-intersection results on every read. SelectedResult passes through the collection's
 * selection, which can be another result type, so derived drawers type-check it before use.
 */
using System;
using System.Collections.Generic;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    internal abstract class LineIntersectionResultDrawer : IPointHeightExResultDrawer, IMeasurementResultDrawer
    {
        bool enabled;
        bool heightMeasurementPosVisible;
        bool figureVisible;
        /// <summary>
        /// Held by reference, so results added to or removed from the collection later show up on
        /// the next Results read.
        /// </summary>
        ResultCollection results;

        /// <summary>
        /// These settings start null; derived Draw and Render read Color and Width from them, so
        /// they must be assigned before an enabled drawer draws.
        /// </summary>
        LineDrawingSetting lineDrawingSetting;
        PointDrawingSetting intersectionDrawingSettings;

        LineDrawingSetting selectedLineDrawingSetting;
        PointDrawingSetting selectedIntersectionDrawingSetting;

        protected LineIntersectionResultDrawer(ResultCollection results)
        {
            enabled = false;
            heightMeasurementPosVisible = true;
            figureVisible = true;
            this.results = results;
        }

        #region IMeasurementResultDrawer メンバ
        /// <summary>
        /// Tells callers which result type this drawer handles.
        /// </summary>
        public Type MeasurementResultType { get { return typeof(LineIntersectionResult); } }
        #endregion

        #region 表示設定

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
    
        public bool HeightMeasurementPosVisible
        {
            get { return heightMeasurementPosVisible; }
            set { heightMeasurementPosVisible = value; }
        }
        
        public bool FigureVisible
        {
            get { return figureVisible; }
            set { figureVisible = value; }
        }

        public LineDrawingSetting LineDrawingSetting 
        {
            get { return lineDrawingSetting; }
            set { lineDrawingSetting = value; }
        }

        public PointDrawingSetting IntersectionDrawingSetting 
        {
            get { return intersectionDrawingSettings; }
            set { intersectionDrawingSettings = value; }
        }

        public LineDrawingSetting SelectedLineDrawingSetting 
        {
            get { return selectedLineDrawingSetting; }
            set { selectedLineDrawingSetting = value; }
        }

        public PointDrawingSetting SelectedIntersectionDrawingSetting
        {
            get { return selectedIntersectionDrawingSetting; }
            set { selectedIntersectionDrawingSetting = value; }
        }

        #endregion

        /// <summary>
        /// Can be null or a result of a different type; callers test it with "is
        /// LineIntersectionResult" before casting.
        /// </summary>
        protected IMeasurementResult SelectedResult
        {
            get { return results.SelectedResult; }
        }

        /// <summary>
        /// Builds a new array in collection order on every read: [A (intersection), B (other), C
        /// (intersection)] gives [A, C], and an empty collection gives an empty array, never null.
        /// </summary>
        protected LineIntersectionResult[] Results
        {
            get
            {
                List<LineIntersectionResult> intersections = new List<LineIntersectionResult>();
                foreach (IMeasurementResult result in results)
                {
                    if (result is LineIntersectionResult)
                    {
                        intersections.Add((LineIntersectionResult)result);
                    }
                }
                return intersections.ToArray();
            }
        }
    }
}
