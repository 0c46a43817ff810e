/*
 * Builds a four-line text block from OLS format-dependent data, with one line each for Ob., Zoom,
 * Acq. and Info. Size measures that text in the current font. Location, Font, Color and BackColor
 * are stored for whoever draws the block. The text is rebuilt on each Size call, so it always
 * reflects the current format data.
 */
using System.Drawing;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public partial class D3OlsInfo : D3ModelBase
    {
        private D3ViewerData m_data;

        private IRenderer m_renderer;

        private Point m_location;

        private Font m_font;

        private Color m_color;

        private Color m_backColor;

        public Point Location
        {
            get
            {
                return m_location;
            }
            set
            {
                m_location = value;
            }
        }

        /// <summary>
        /// Each read builds the text again and measures it on a throwaway 1x1 bitmap's Graphics.
        /// The result is truncated toward zero, so a measured 83.7 by 52.9 becomes 83x52.
        /// </summary>
        public Size Size
        {
            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            get
            {
                using (Image image = new Bitmap(1, 1))
                {
                    using (var graphics = Graphics.FromImage(image))
                    {
                        var measured = graphics.MeasureString(GetString(), m_font);
                        return new Size((int)measured.Width, (int)measured.Height);
                    }
                }
            }
        }

        public Font Font
        {
            get
            {
                return m_font;
            }
            set
            {
                m_font = value;
            }
        }
        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return m_backColor;
            }
            set
            {
                m_backColor = value;
            }
        }

        public D3OlsInfo(D3ViewerData data, IRenderer renderer)
            : base()
        {
            m_data = data;
            m_renderer = renderer;
            m_location = new Point(0, 0);
            // The default is a 10-point font, with white text on a black background.
            m_font = new Font("ＭＳ ゴシック", 10);
            m_color = Color.White;
            m_backColor = Color.Black;
        }

        private string GetString()
        {
            var d = m_data.FormatDependentData;
            // Without format-dependent data the text is empty.
            if (d != null)
            {
                // Each header is seven characters wide, so the values start in the same column on
                // every line.
                string[] headers = 
                {
                    "Ob.  : ",
                    "Zoom : ",
                    "Acq. : ", 
                    "Info.: ",
                };

                // Any format data of another type throws an InvalidCastException here.
                OlsFormatDependentData mssd = (OlsFormatDependentData)d;
                var builder = new System.Text.StringBuilder();
                var fileInfo = new System.IO.FileInfo(m_data.FileName);

                var h = headers[0];
                builder.Append(h);
                builder.Append(mssd.GetOb());
                builder.Append("\n");

                var z = headers[1];
                builder.Append(z);
                builder.Append(mssd.GetZoom());
                builder.Append("\n");

                builder.Append(headers[2]);
                builder.Append(mssd.GetAcq());
                builder.Append("\n");

                // The last line has no trailing newline, so the text holds exactly four lines.
                builder.Append(headers[3]);
                builder.Append(mssd.GetInfo());

                return builder.ToString();
            }
            return "";
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The references are only cleared. The font set on this object is not disposed
                    // here.
                    m_data = null;
                    m_renderer = null;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
