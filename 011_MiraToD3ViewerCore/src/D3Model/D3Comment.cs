/*
 * Holds the placement, font and colors of a text block that names the loaded data file and shows
 * its model comment. GetString builds the two labeled lines from the viewer data. Size measures
 * that same string with GDI+, so a caller can size a box for it.
 */
namespace MiraTo.D3Viewer.Core.D3Model
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Viewer.Core;

    public partial class D3Comment : D3ModelBase
    {
        private D3ViewerData m_data;
        private IRenderer m_renderer;
        private System.Drawing.Point m_location;
        private Font m_font;
        private System.Drawing.Color m_color;
        private System.Drawing.Color m_backColor;

        public D3Comment(D3ViewerData data, IRenderer renderer)
        {
            bool completed = false;
            try
            {
                this.m_data = data;
                this.m_renderer = renderer;
                Point point = new Point(0, 0);
                this.m_location = point;
                // Defaults are a fixed 10-point font with white text on a black back color.
                this.m_font = new Font("ＭＳ ゴシック", 10f);
                System.Drawing.Color white = System.Drawing.Color.White;
                this.m_color = white;
                System.Drawing.Color black = System.Drawing.Color.Black;
                this.m_backColor = black;
                completed = true;
            }
            finally
            {
                // If setup fails, the base object is disposed before the exception leaves the
                // constructor.
                if (!completed)
                {
                    base.Dispose(true);
                }
            }
        }

        private void ReleaseResources()
        {
            this.m_data = null;
            this.m_renderer = null;
        }

        public Point Location
        {
            get
            {
                return this.m_location;
            }
            set
            {
                this.m_location = value;
            }
        }

        public Size Size
        {
            // Measures GetString in the current font on a throwaway 1 x 1 bitmap, because
            // MeasureString needs a Graphics object. Fractional sizes are truncated; for example,
            // 143.7 x 26.9 becomes 143 x 26.
            [HandleProcessCorruptedStateExceptions]
            get
            {
                Size empty = Size.Empty;
                using (Image image = new Bitmap(1, 1))
                {
                    using (Graphics graphics = Graphics.FromImage(image))
                    {
                        SizeF measured = graphics.MeasureString(this.GetString(), this.m_font);
                        empty = new Size((int) measured.Width, (int) measured.Height);
                    }
                }
                return empty;
            }
        }

        public Font Font
        {
            get
            {
                return this.m_font;
            }
            set
            {
                this.m_font = value;
            }
        }

        public System.Drawing.Color Color
        {
            get
            {
                return this.m_color;
            }
            set
            {
                this.m_color = value;
            }
        }

        public System.Drawing.Color BackColor
        {
            get
            {
                return this.m_backColor;
            }
            set
            {
                this.m_backColor = value;
            }
        }

        /// <summary>
        /// Builds "Data name : " followed by the file name without its folder, leaving the name
        /// blank when FileName is null or empty. It then adds "Comment   : " and the model comment,
        /// ending each line with a newline. ModelData.Comment must not be null.
        /// </summary>
        private string GetString()
        {
            StringBuilder builder = new StringBuilder();
            string str = "Data name : ";
            builder.Append(str);
            if ((this.m_data.FileName != null) && !this.m_data.FileName.Equals(""))
            {
                FileInfo info = new FileInfo(this.m_data.FileName);
                builder.Append(info.Name);
            }
            builder.Append("\n");
            // Continuation lines are indented by 12 spaces, the length of "Comment   : ", so they
            // line up; for example, the comment "a\nb" yields "Comment   : a" followed by "
            // b".
            string indentedComment = this.m_data.ModelData.Comment.Replace("\n", "\n            ");
            builder.Append("Comment   : ");
            builder.Append(indentedComment);
            builder.Append("\n");
            return builder.ToString();
        }

        /// <summary>
        /// Clears the data and renderer references, then always runs the base dispose in the
        /// finally block.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.m_data = null;
                    this.m_renderer = null;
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
