/*
 * Common base for chart line figures. It holds the visibility, thickness, color, dash style and
 * dash pattern that derived Draw methods read when they set up a pen. It also holds the pixel end
 * points of the line last drawn.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    public abstract class ChartLine : IChartFigure
    {
        bool visible = true;
        float thickness = 1.0f;
        Color color = Color.Black;
        /// <summary>
        /// Left unset, this is DashStyle.Solid, the enum's zero value.
        /// </summary>
        DashStyle style;
        float[] dashPattern;

        protected ChartLine() { }

        public abstract void Draw(ProfileChartGraphics g);

        #region Properties

        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        public float Thickness
        {
            get { return this.thickness; }
            set { this.thickness = value; }
        }

        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        public DashStyle Style
        {
            get { return this.style; }
            set { this.style = value; }
        }

        public float[] DashPattern
        {
            get { return this.dashPattern; }
            set { this.dashPattern = value; }
        }
        #endregion

        #region Draw Infos
        /// <summary>
        /// Derived Draw methods set these to the pixel ends of the line they drew.
        /// </summary>
        public Point DrawingStartPos { get; protected set; }
        public Point DrawingEndPos { get; protected set; }
        #endregion
    }
}
