/*
 * Holds the text and styling of a 2D label shown in the 3D view and turns them into a
 * LabelTextureOpenGL object. Every styling setter except Location stores its value and calls
 * UpdateLabel, which measures the text, picks a texture size and pushes all values to the label in
 * one batch. BeginUpdate and EndUpdate wrap a run of setter calls so the label is rebuilt once, at
 * EndUpdate, instead of after each call. The label is created on the first non-empty text and
 * released when the text becomes empty or the annotation is disposed.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core.D3Model
{
    /// <summary>
    /// ’چژڑƒNƒ‰ƒX.
    /// </summary>
    public partial class D3Annotation : D3ModelBase
    {
 
        /// <summary>ƒfپ[ƒ^.</summary>
        private D3ViewerData m_data = null;
        /// <summary>•`ˆو‹@.</summary>
        private IRenderer m_renderer;
        /// <summary>’چژڑ.</summary>
        private string m_text;
        /// <summary>ˆت’u.</summary>
        private Point m_location;

        /// <summary>
        /// Background fill colour copied to the label; white by default.
        /// </summary>
        private Color m_backColor;
        /// <summary>•\Ž¦—pƒtƒHƒ“ƒg.</summary>
        private Font m_font;
        /// <summary>•¶ژڑگF(•W€).</summary>
        private Color m_textColor;
        /// <summary>
        /// Vertical padding, counted once above and once below the text when the label height is
        /// computed.
        /// </summary>
        private float m_textMarginY;
        /// <summary>
        /// Horizontal padding, counted on both left and right in the label width, and passed to the
        /// label as its left margin.
        /// </summary>
        private float m_textMarginX;
        private Color m_frameColor;
        /// <summary>
        /// Frame thickness; UpdateLabel adds it twice to both width and height, so the default of 0
        /// adds nothing.
        /// </summary>
        private float m_frameWidth;

        /// <summary>ƒ‰ƒxƒ‹–ٌ.</summary>
        private LabelTextureOpenGL m_label;

        /// <summary>•،گ”ƒvƒچƒpƒeƒB—p</summary>
        private bool m_update;
        /// <summary>
        /// Sets defaults: location at the origin, black text and frame on white, zero frame width
        /// and margins, and a fixed font at size 10. No label is built here because the text starts
        /// null.
        /// </summary>
        public D3Annotation(D3ViewerData data, IRenderer renderer)
        {
            // Stays false if any assignment throws, so the finally block releases the base
            // resources before the exception leaves the constructor.
            bool transfered = false;
            try
            {
                this.m_data = data;
                this.m_renderer = renderer;
                this.m_location = new Point(0, 0);
                this.m_font = new Font("ＭＳ ゴシック", 10);
                this.m_textColor = Color.Black;
                this.m_backColor = Color.White;
                this.m_frameColor = Color.Black;
                this.m_frameWidth = 0f;

                this.m_textMarginX = 0f;
                this.m_textMarginY = 0f;
                transfered = true;
            }
            finally
            {    
                if (!transfered)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Called only from Dispose(true): drops the data and renderer references and disposes the
        /// label, leaving the field null so LabelSize reports Size.Empty.
        /// </summary>
        private void DrawSupport()
        {
            m_data = null;
            m_renderer = null;
            if (m_label != null)
            {
                m_label.Dispose();
                m_label = null;
            }
        }

        /// <summary>
        /// ’چژڑ.
        /// </summary>
        public string Text
        {
            get { return this.m_text; }
            set
            {
                this.m_text = value;
                this.UpdateLabel();

            }
        }
        /// <summary>
        /// ˆت’u.
        /// </summary>
        public Point Location
        {
            get { return this.m_location; }
            // Location is not part of the texture, so changing it does not rebuild the label.
            set { this.m_location = value; }
        }
        /// <summary>
        /// ƒtƒHƒ“ƒg.
        /// </summary>
        public Font Font
        {
            get { return this.m_font; }
            set
            {
                // Stores a copy, so a caller disposing its own Font later does not affect the
                // label; a null value throws here.
                this.m_font = (Font)value.Clone();
                this.UpdateLabel();
            }
        }
        /// <summary>
        /// •¶ژڑگF.
        /// </summary>
        public Color TextColor
        {
            get { return this.m_textColor; }
            set
            {
                this.m_textColor = value;
                this.UpdateLabel();
            }
        }
        /// <summary>
        /// ”wŒiگF.
        /// </summary>
        public Color BackColor
        {
            get { return this.m_backColor; }
            set
            {
                this.m_backColor = value;
                this.UpdateLabel();
            }
        }
        /// <summary>
        /// ’چژڑƒ}پ[ƒWƒ“X‚.
        /// </summary>
        public float TextMarginX
        {
            get { return this.m_textMarginX; }
            set
            {
                this.m_textMarginX = value;
                this.UpdateLabel();
            }
        }
        /// <summary>
        /// ’چژڑƒ}پ[ƒWƒ“‚.
        /// </summary>
        public float TextMarginY
        {
            get { return this.m_textMarginY; }
            set
            {
                this.m_textMarginY = value;
                this.UpdateLabel();
            }
        }
        /// <summary>
        /// ”wŒiƒtƒŒپ[ƒ€F.
        /// </summary>
        public Color FrameColor
        {
            get { return this.m_frameColor; }
            set
            {
                this.m_frameColor = value;
                this.UpdateLabel();
            }
        }
        /// <summary>
        /// ”wŒiƒtƒŒپ[ƒ€•.
        /// </summary>
        public float FrameWidth
        {
            get { return this.m_frameWidth; }
            set
            {
                this.m_frameWidth = value;
                this.UpdateLabel();
            }
        }

        /// <summary>
        /// ƒ‰ƒxƒ‹‚جƒTƒCƒY.
        /// </summary>
        public Size LabelSize
        {
            get
            {
                // With no label (text never set, empty, or disposed) the size is Size.Empty.
                if (this.m_label != null)
                {
                    return this.m_label.LabelSize;
                }
                return Size.Empty;
            }
        }
        public void BeginUpdate()
        {
            // While this flag is set, setters only store their values and UpdateLabel skips
            // measuring and rebuilding.
            this.m_update = true;
            if (this.m_label != null)
            {
                // The label's own batch is opened only once even if BeginUpdate is called
                // repeatedly; with no label yet, only the flag is set.
                if (!this.m_label.IsUpdating)
                {
                    this.m_label.BeginUpdate();
                }
            }
        }
        public void EndUpdate()
        {
            // The flag must be cleared before UpdateLabel, or the pending changes would be skipped
            // again.
            this.m_update = false;
            this.UpdateLabel();
            // UpdateLabel may have replaced the label with a new one that is not in a batch, so
            // EndUpdate is called only if the current label is still updating.
            if (this.m_label != null)
            {
                if (this.m_label.IsUpdating)
                {
                    this.m_label.EndUpdate();
                }
            }
        }


        [HandleProcessCorruptedStateExceptions]
        private void UpdateLabel()
        {
            // Null or empty text with no batch open disposes the label; the checks below then
            // leave it null.
            if (string.IsNullOrEmpty(this.m_text) && this.m_update == false && this.m_label != null)
            {
                this.m_label.Dispose();
                this.m_label = null;
            }
            if (this.m_text != null)
            {
                if (!this.m_text.Equals("") && this.m_update == false)
                {

                    Size labelSize;
                    // A 1x1 bitmap only supplies a Graphics object for measuring text; nothing is
                    // drawn.
                    using (Image tempImage = new Bitmap(1, 1))
                    {
                        using (Graphics g = Graphics.FromImage(tempImage))
                        {
                            Font tempFont = this.m_font;
                            string text = this.m_text;
                            SizeF messureSize = g.MeasureString(text, tempFont);
                            double width = messureSize.Width;
                            messureSize.Width = (float)(this.m_textMarginX * 2.0 + this.m_frameWidth * 2.0 + width);
                            double height = messureSize.Height;
                            messureSize.Height = (float)(this.m_textMarginY * 2.0 + this.m_frameWidth * 2.0 + height);
                            // Example: measured 50.3 by 13.6 with margin X 2, margin Y 1 and frame
                            // 1 gives 2*2+2*1+50.3 = 56.3 and 1*2+2*1+13.6 = 17.6, rounded up to
                            // 57 by 18.
                            labelSize = new Size((int)Math.Ceiling(messureSize.Width), (int)Math.Ceiling(messureSize.Height));
                        }
                    }

                    // The existing label is kept when its texture size equals the one computed for
                    // the new label size, so a resize that maps to the same texture size reuses
                    // the object; otherwise it is disposed and recreated.
                    Size textureSize = LabelTextureOpenGL.GetTextureSize(labelSize);
                    if (this.m_label != null)
                    {
                        if (this.m_label.TextureSize != textureSize)
                        {
                            if (this.m_label != null)
                            {
                                this.m_label.Dispose();
                            }
                            this.m_label = null;
                        }
                    }
                    if (this.m_label == null)
                    {
                        this.m_label = new LabelTextureOpenGL(labelSize);
                    }

                    // If the annotation's batch already opened the label's batch, it is left open
                    // here and closed by EndUpdate; otherwise this call opens and closes it around
                    // the assignments.
                    bool inUpdating = this.m_label.IsUpdating;
                    if (inUpdating == false)
                    {
                        this.m_label.BeginUpdate();
                    }
                    this.m_label.LabelSize = labelSize;
                    this.m_label.BackColor = this.m_backColor;
                    this.m_label.Text = this.m_text;
                    this.m_label.Font = this.m_font;
                    this.m_label.TextColor = this.m_textColor;
                    this.m_label.TextMarginLeft = this.m_textMarginX;
                    this.m_label.TextMarginTop = this.m_textMarginY;
                    this.m_label.FrameWidth = this.m_frameWidth;
                    this.m_label.FrameColor = this.m_frameColor;
                    if (inUpdating == false)
                    {
                        this.m_label.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// ƒŠƒ\پ[ƒX‰ًڈœ
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Runs inside try so base.Dispose(true) still runs in finally even if
                    // disposing the label throws.
                    this.DrawSupport();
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
