/*
 * Keeps an OrthgonalSlicerXY in step with a vertical cursor. The constructor subscribes to the
 * cursor's colour and PositionRatio change events. It turns on the slicer guide in the cursor
 * colour and copies the ratio once; the handlers then copy each change. Dispose disposes the
 * slicer, unsubscribes and nulls both fields, so Alpha and UpdateIntersectionRatio must not be
 * called afterwards.
 */
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;
using System;
using System.Drawing;
namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D3
{
    internal class VerticalCursorSlicer
    {
        SimpleProfileLineVerticalCursor verticalCursor;
        OrthgonalSlicerXY slicer;

        public VerticalCursorSlicer(SimpleProfileLineVerticalCursor _verticalCursor)
        {
            verticalCursor = _verticalCursor;

            verticalCursor.ColorChanged += VerticalCursor_ColorChanged;
            verticalCursor.PositionRatioChanged += VerticalCursor_PositionRatioChanged;

            slicer = new OrthgonalSlicerXY();
            slicer.Color = verticalCursor.Color;
            slicer.DrawGuide = true;
            // The guide takes the slicer's colour; the colour handler updates both together so
            // they stay equal.
            slicer.GuideColor = slicer.Color;

            // The first sync sets the ratio before any change event arrives.
            UpdateIntersectionRatio();
        }

        public void Dispose()
        {
            // Along with the null check below, this lets Dispose run more than once.
            slicer?.Dispose();
            slicer = null;

            if (verticalCursor != null)
            {
                verticalCursor.ColorChanged -= VerticalCursor_ColorChanged;
                verticalCursor.PositionRatioChanged -= VerticalCursor_PositionRatioChanged;
                verticalCursor = null;
            }
        }

        public SimpleProfileLineVerticalCursor VerticalCursor
        {
            get { return verticalCursor; }
        }

        public OrthgonalSlicerXY Slicer
        {
            get { return slicer; }
        }
        #region slicer property

        public double Alpha
        {
            get { return slicer.Alpha; }
            set
            {
                slicer.Alpha = value;
            }
        }

        #endregion  slicer property

        public void UpdateIntersectionRatio()
        {
            // The cursor's ratio is copied as is, with no clamping here.
            slicer.IntersectionRatio = verticalCursor.PositionRatio;
        }

        #region event handler 

        void VerticalCursor_ColorChanged(object sender, EventArgs e)
        {
            slicer.Color = verticalCursor.Color;
            slicer.GuideColor = slicer.Color;
        }

        void VerticalCursor_PositionRatioChanged(object sender, EventArgs e)
        {
            UpdateIntersectionRatio();
        }

        #endregion
    }
}
