/*
 * Draws every line of a SimpleProfileLineCollection with one shared D2SimpleProfileLineDrawer.
 * Before each draw it points that drawer at the next line. The style properties pass straight
 * through to the same drawer, so a colour, width or mark size set here applies to all lines alike.
 * Each Draw call rebuilds DrawingLines with the Location of every line drawn, in collection order.
 */
using System.Collections.Generic;

using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model.Drawing;

using System.Drawing;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D2
{
    internal class D2DocumentSimpleProfileLineDrawer : ID2Model
    {
        public D2DocumentSimpleProfileLineDrawer(Size imageSize, SimpleProfileLineCollection lines)
        {
            this.lines = lines;
            // The second constructor argument is passed as null; Draw sets ProfileLine on this
            // drawer before every use, so the drawer needs no line at construction.
            drawer = new D2SimpleProfileLineDrawer(imageSize, null);
        }
        #region document properties

        #region Line property

        public System.Drawing.Color Color
        {
            get { return drawer.Color; }
            set { drawer.Color = value; }
        }

        public System.Drawing.Color DirectProfileColor
        {
            get { return drawer.DirectProfileColor; }
            set { drawer.DirectProfileColor = value; }

        }
        public bool DirectProfileVisible
        {
            get { return drawer.DirectProfileVisible; }
            set { drawer.DirectProfileVisible = value; }
        }

        public int LineWidth
        {
            get { return drawer.LineWidth; }
            set { drawer.LineWidth = value; }
        }

        public int ProfileMarkSize
        {
            get { return drawer.ProfileMarkSize; }
            set { drawer.ProfileMarkSize = value; }
        }

        #endregion Line property
        #endregion document properties

        #region drawing properties

        public bool Enabled
        {
            get { return drawer.Enabled; }
            set { drawer.Enabled = value; }
        }


        /// <summary>
        /// Returns the live list, which holds only the locations from the most recent Draw call and
        /// is empty before the first one.
        /// </summary>
        public IEnumerable<ProfileLineRoi> DrawingLines
        {
            get { return drawingLines; }
        }
        #endregion

        SimpleProfileLineCollection lines;

        D2SimpleProfileLineDrawer drawer;
        List<MiraTo.D3Measurement.Profile.ProfileLineRoi> drawingLines = new List<MiraTo.D3Measurement.Profile.ProfileLineRoi>();

        #region drawing

        /// <summary>
        /// 測定線を描画します。
        /// </summary>
        public void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle clipRect)
        {
            // Cleared first so locations from earlier draws do not pile up.
            drawingLines.Clear();

            foreach (var line in lines.Lines)
            {
                // This must come before drawer.Draw, because the shared drawer draws whichever
                // line is assigned last; after the loop it is left holding the final line.
                drawer.ProfileLine = line;

                drawingLines.Add(line.Location);

                drawer.Draw(g, clipRect);
            }
        }

        #endregion
    }
}
