/*
 * A text label positioned in chart value coordinates; its location and units are read from and
 * written to the ChartLabelData given to the constructor. Every change of location passes through
 * the LocationChanging event, whose handlers can replace the new location. Draw converts the
 * location to the axes' units and works out the text's size in value units. It then shifts the box
 * according to TextAlign and draws only if the box overlaps the visible area, keeping the pixel
 * rectangle in DrawingBounds. The effective visibility combines DisplayEnabled with the stored
 * visible flag.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    public class ChartLabel : IChartFigure
    {
        /// <summary>
        /// Master switch: while it is false, Visible reports false whatever the stored visible flag
        /// holds.
        /// </summary>
        bool displayEnabled;
        bool visible = true;
        Color color;
        Font font;
        string text;
        Rectangle drawingBounds;
        ContentAlignment textAlign;
        ChartLabelData data;



        public event EventHandler<ChartFigureLocationChangingEventArgs> LocationChanging;
        public event EventHandler VisibleChanged;

        public ChartLabel() : this(new ChartLabelData()) { }

        public ChartLabel(ChartLabelData data)
        {
            // A null data object is rejected with ArgumentException.
            if (data == null) throw new ArgumentException("data");

            this.font = new Font("ＭＳゴシック", 10f);
            this.data = data;
        }



        public bool DisplayEnabled
        {
            get { return this.displayEnabled; }
            set
            {
                if (this.displayEnabled == value) return;

                this.displayEnabled = value;

                // The event fires on enabling only if the label would then actually show; turning
                // display off raises no event.
                if (this.displayEnabled && this.visible && this.VisibleChanged != null)
                {
                    this.VisibleChanged(this, EventArgs.Empty);
                }
            }
        }
        public bool Visible
        {
            get
            {
                if (!this.displayEnabled) return false;

                return this.visible;
            }
            set
            {
                if (this.visible == value) return;

                this.visible = value;

                // Fires on any change of the stored flag, even while DisplayEnabled is false and
                // the effective visibility therefore stays false.
                if (this.VisibleChanged != null)
                {
                    this.VisibleChanged(this, EventArgs.Empty);
                }
            }
        }
        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }
        public Font Font
        {
            get { return this.font; }
            set { this.font = value; }
        }
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public PointD Location
        {
            get { return this.data.Location; }
            set
            {
                PointD oldValue = this.data.Location;
                // Exact equality of both coordinates counts as no change, so no event is raised.
                if (oldValue.X == value.X && oldValue.Y == value.Y)
                {
                    return;
                }

                if (this.LocationChanging != null)
                {
                    ChartFigureLocationChangingEventArgs args =
                        new ChartFigureLocationChangingEventArgs(oldValue, value);

                    // Handlers may rewrite args.NewLocation; whatever it holds after the call is
                    // what gets stored.
                    this.LocationChanging(this, args);
                    this.data.Location = args.NewLocation;
                }
                else
                {
                    this.data.Location = value;
                }
            }
        }
        public CalibrationUnit XUnit
        {
            get { return this.data.XUnit; }
            set { this.data.XUnit = value; }
        }
        public CalibrationUnit YUnit
        {
            get { return this.data.YUnit; }
            set { this.data.YUnit = value; }
        }
        /// <summary>
        /// Pixel rectangle from the last Draw. It is Rectangle.Empty when the label fell outside
        /// the visible area, so it contains no point.
        /// </summary>
        public Rectangle DrawingBounds
        {
            get { return this.drawingBounds; }
        }
        public ContentAlignment TextAlign
        {
            get { return this.textAlign; }
            set { this.textAlign = value; }
        }


        public void Draw(ProfileChartGraphics g)
        {
            if (g.XAxisUnit != this.XUnit || g.YAxisUnit != this.YUnit)
            {
                // This goes through the Location setter, so a unit change also raises
                // LocationChanging.
                this.Location = CalibrationUtility.Convert(this.Location, this.XUnit, this.YUnit, g.XAxisUnit, g.YAxisUnit);
                this.XUnit = g.XAxisUnit;
                this.YUnit = g.YAxisUnit;
            }

            string orgFontName = g.Graphics.Font.Name;
            int orgFontSize = g.Graphics.Font.Size;
            

            using (Steema.TeeChart.Drawing.ChartPen pen = new Steema.TeeChart.Drawing.ChartPen(this.Color))
            {
                Steema.TeeChart.Drawing.ChartPen orgPen = g.Graphics.Pen;

                try
                {
                    g.Graphics.Pen = pen;
                    g.Graphics.Font.Name = this.font.FontFamily.Name;
                    // The cast truncates, so a 10.5 pt font is measured and drawn at size 10.
                    g.Graphics.Font.Size = (int)this.font.Size;

                    Size szGraphDraw = Size.Ceiling(g.Graphics.MeasureString(g.Graphics.Font, this.text));

                    int x = g.DisplayChartBounds.Left;
                    int y = g.DisplayChartBounds.Top;


                    int adjustedX = x + szGraphDraw.Width;
                    int adjustedY = y + szGraphDraw.Height;

                    // Converting two pixel points one text size apart gives the text's width and
                    // height in value units. Abs keeps both positive when an axis's values fall as
                    // pixel positions grow.
                    var ptFileLocaleFrom = g.PositionToValue(new Point(x, y));
                    var ptFileLocaleTo = g.PositionToValue(new Point(adjustedX, adjustedY));
                    var szFileLocale = new SizeD(Math.Abs(ptFileLocaleTo.X - ptFileLocaleFrom.X),
                                                 Math.Abs(ptFileLocaleTo.Y - ptFileLocaleFrom.Y));

                    RectangleD displayPosValue = new RectangleD(this.Location, szFileLocale);

                    // Vertical alignment: Middle rows shift the box by half the text height and
                    // Bottom rows by the full height. Top rows keep Location as the box corner.
                    switch (this.textAlign)
                    {
                        case ContentAlignment.MiddleLeft:
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.MiddleRight:
                            displayPosValue.Offset(0, szFileLocale.Height / 2);
                            break;
                        case ContentAlignment.BottomLeft:
                        case ContentAlignment.BottomCenter:
                        case ContentAlignment.BottomRight:
                            displayPosValue.Offset(0, szFileLocale.Height);
                            break;
                    }

                    // Horizontal alignment: Center columns shift the box left by half the width
                    // and Right columns by the full width. For example, a text 4 units wide with
                    // TopRight alignment at X 10 gets a box starting at X 6.
                    switch (this.textAlign)
                    {
                        case ContentAlignment.TopCenter:
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.BottomCenter:
                            displayPosValue.Offset(-szFileLocale.Width / 2, 0);
                            break;
                        case ContentAlignment.TopRight:
                        case ContentAlignment.MiddleRight:
                        case ContentAlignment.BottomRight:
                            displayPosValue.Offset(-szFileLocale.Width, 0);
                            break;
                    }

                    // Returning from inside the try still runs the finally, so the pen and font
                    // are restored.
                    if (!displayPosValue.IntersectsWith(g.DisplayBoundsValue))
                    {
                        this.drawingBounds = Rectangle.Empty;
                        return;
                    }

                    Point displayPos = g.ValueToPosition(displayPosValue.Location);

                    // The box corner is converted back to pixels and paired with the measured
                    // pixel size; the text is drawn at that corner.
                    this.drawingBounds = new Rectangle(displayPos, szGraphDraw);

                    g.Graphics.TextOut(this.drawingBounds.X, this.drawingBounds.Y, this.text);
                }
                finally
                {
                    g.Graphics.Pen = orgPen;
                    g.Graphics.Font.Name = orgFontName;
                    g.Graphics.Font.Size = orgFontSize;
                }
            }
        }


        /// <summary>
        /// Uses the same measurement as Draw and puts the shared graphics font back afterwards.
        /// </summary>
        public Size MeasureDrawSize(ProfileChartGraphics g)
        {
            string orgFontName = g.Graphics.Font.Name;
            int orgFontSize = g.Graphics.Font.Size;

            try
            {
                g.Graphics.Font.Name = this.font.FontFamily.Name;
                g.Graphics.Font.Size = (int)this.font.Size;
                return Size.Ceiling(g.Graphics.MeasureString(g.Graphics.Font, this.text));
            }
            finally
            {
                g.Graphics.Font.Name = orgFontName;
                g.Graphics.Font.Size = orgFontSize;
            }
        }
    }
}
