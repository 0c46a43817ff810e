/*
 * A borderless form at zero opacity whose single picture box displays a snapshot of part of the
 * screen. DisplayScreenImage draws the snapshot into a bitmap kept on the picture box, reusing it
 * while its size stays the same, and Dispose releases it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// A borderless, fully transparent form that shows a captured screen image
    /// </summary>
    public partial class TransparentForm : Form
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public TransparentForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The image is detached before being disposed so the picture box never holds a
            // disposed image.
            if (this.picDummyScreen.Image != null)
            {
                Image image = this.picDummyScreen.Image;
                this.picDummyScreen.Image = null;

                image.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void DisplayScreenImage(Point screenPoint, Rectangle displayRect)
        {
            // The bitmap spans from (0,0) to the far corner of displayRect, e.g. displayRect
            // (10,20,100,50) gives 110x70, leaving a black band above and left of the copied area.
            Size screenSize = new Size(displayRect.Right, displayRect.Bottom);

            this.picDummyScreen.SuspendLayout();
            try
            {
                Image image = null;
                if(this.picDummyScreen.Image != null)
                {
                    if(this.picDummyScreen.Image.Size != screenSize)
                    {
                        Image tempImage = this.picDummyScreen.Image;
                        this.picDummyScreen.Image = null;
                        tempImage.Dispose();
                    }
                    else
                    {
                        image = this.picDummyScreen.Image;
                        // The reused image is detached while it is redrawn and assigned again
                        // afterwards.
                        this.picDummyScreen.Image = null;
                    }
                }

                if (image == null)
                {
                    image = new Bitmap(screenSize.Width, screenSize.Height);
                }

                using (Graphics graphic = Graphics.FromImage(image))
                {
                    // Equals displayRect's own size: 110-10 by 70-20 gives 100x50 in the example
                    // above.
                    Size size = new Size(image.Width - displayRect.X, image.Height - displayRect.Y);

                    graphic.Clear(Color.Black);
                    graphic.CopyFromScreen(screenPoint, displayRect.Location, size);
                }

                this.picDummyScreen.Size = screenSize;
                this.picDummyScreen.Image = image;
            }
            finally
            {
                this.picDummyScreen.ResumeLayout();
            }
        }
    }
}
