/*
 * Keeps an OrthgonalCutter in step with a horizontal cursor. The constructor subscribes to the
 * cursor's colour and HeightOnD3 change events and copies both values once. From then on the
 * handlers copy each change. Dispose disposes the cutter, unsubscribes and nulls both fields, so
 * Alpha and UpdateHeight must not be called after it.
 */
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;
using System;
using System.Drawing;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D3
{
    internal class HorizontalCursorD3Cutter
    {
        SimpleProfileLineHorizontalCursor horizontalCursor;
        OrthgonalCutter cutter;

        public HorizontalCursorD3Cutter(SimpleProfileLineHorizontalCursor _horizontalCursor)
        {
            horizontalCursor = _horizontalCursor;

            horizontalCursor.ColorChanged += HorizontalCursor_ColorChanged;
            horizontalCursor.HeightOnD3Changed += Horizontal_HeightOnD3Changed;

            cutter = new OrthgonalCutter();
            cutter.Color = horizontalCursor.Color;

            // The first sync sets the cutter's Z before any change event arrives.
            UpdateHeight();
        }

        public void Dispose()
        {
            // The null-conditional call and the null check below let Dispose run more than once.
            cutter?.Dispose();
            cutter = null;

            if (horizontalCursor != null)
            {
                horizontalCursor.ColorChanged -= HorizontalCursor_ColorChanged;
                horizontalCursor.HeightOnD3Changed -= Horizontal_HeightOnD3Changed;
                horizontalCursor = null;
            }
        }


        public SimpleProfileLineHorizontalCursor HorizontalCursor
        {
            get { return horizontalCursor; }
        }

        public OrthgonalCutter Cutter
        {
            get { return cutter; }
        }

        #region cutter property

        public double Alpha
        {
            get { return cutter.Alpha; }
            set
            {
                cutter.Alpha = value;
            }
        }

        #endregion  cutter property

        public void UpdateHeight()
        {
            // The cursor's 3D height becomes the Z plane of the cut.
            Cutter.Z = horizontalCursor.HeightOnD3;
        }

        #region event handler 

        void HorizontalCursor_ColorChanged(object sender, EventArgs e)
        {
            cutter.Color = horizontalCursor.Color;
        }

        void Horizontal_HeightOnD3Changed(object sender, EventArgs e)
        {
            UpdateHeight();
        }

        #endregion
    }
}
