/*
 * A document window that hosts a 3D viewer and a 2D viewer, each created only on first access,
 * docked to fill the form and given a black background. ShowD3 and ShowD2 switch which one is
 * visible, and the public properties expose the viewers and their drawing bounds. The context menu
 * built by the designer is connected to application commands in BindCommands.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.D2View;
using MiraTo.D3Viewer.Core;
using System.Drawing;

namespace MiraTo.M3DUI
{
    public partial class DocumentFormView : Form, IDocumentFormView
    {
        /// <summary>
        /// Both viewer fields stay null until UcD3Viewer or UcD2Viewer is first read, so other
        /// members go through those properties rather than the fields.
        /// </summary>
        private D3ViewerControl ucD3Viewer;
        private D2ViewerCtrl ucD2Viewer0;

        /// <summary>
        /// These three items are created and added to the context menu in InitializeComponent, and
        /// they are protected so derived views can reach them.
        /// </summary>
        protected ToolStripMenuItem profileLineLocationToolStripMenuItem;
        protected ToolStripMenuItem profileLineToHorizontalToolStripMenuItem;
        protected ToolStripMenuItem profileLineToVerticalToolStripMenuItem;

        /// <summary>
        /// It is created in the components container and set as the form's ContextMenuStrip, so
        /// right-clicking anywhere on the form opens it.
        /// </summary>
        protected AutoResizeContextMenuStrip cmnDocument;


        public DocumentFormView()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because cmnDocument is still null before
            // that call.
            cmnDocument.Font = M3DUIScale.AutoFontSize(this.cmnDocument.Font);
        }

        /// <summary>
        /// This is the whole client area, not the area of either viewer or of the image it draws.
        /// </summary>
        public Rectangle ViewerControlBounds
        {
            get
            {
                return this.ClientRectangle;
            }
        }

        public D3ViewerControl D3ViewerControl
        {
            get
            {
                return UcD3Viewer;
            }
        }

        public D2ViewerCtrl D2ViewerControl
        {
            get
            {
                return UcD2Viewer;
            }
        }

        /// <summary>
        /// Even reading this creates the 3D viewer and adds it to the form if it does not exist
        /// yet.
        /// </summary>
        public bool D3ViewerControlVisible
        {
            get
            {
                return UcD3Viewer.Visible;
            }
            set
            {
                this.UcD3Viewer.Visible = value;
            }
        }

        public bool D2ViewerControlVisible
        {
            get
            {
                return this.UcD2Viewer.Visible;
            }
            set
            {
                this.UcD2Viewer.Visible = value;
            }
        }

        /// <summary>
        /// This pairs the control's position in the form with the image size the viewer reports,
        /// not with the control's own Size.
        /// </summary>
        public Rectangle D3ViewerImageDrawingBounds
        {
            get
            {
                System.Drawing.Point location = this.UcD3Viewer.Location;
                System.Drawing.Size size = this.UcD3Viewer.ImageDrawingSize;
                return new Rectangle(location, size);
            }
        }

        public Rectangle D2ViewerImageDrawingBounds
        {
            get
            {
                Point location = UcD2Viewer.Location;
                Size size = UcD2Viewer.ImageDrawingSize;
                return new Rectangle(location, size);
            }
        }

        private D3ViewerControl UcD3Viewer
        {
            get
            {
                // The viewer is created and added to Controls only once, and both viewers fill the
                // same area, so visibility decides which one shows.
                if (ucD3Viewer == null)
                {
                    ucD3Viewer = new D3ViewerControl();
                    ucD3Viewer.BackColor = Color.Black;
                    ucD3Viewer.Dock = DockStyle.Fill;
                    Controls.Add(ucD3Viewer);
                }

                return ucD3Viewer;
            }
        }

        private D2ViewerCtrl UcD2Viewer
        {
            get
            {
                if (ucD2Viewer0 == null)
                {
                    ucD2Viewer0 = new D2ViewerCtrl();
                    ucD2Viewer0.BackColor = Color.Black;
                    ucD2Viewer0.Dock = DockStyle.Fill;
                    Controls.Add(ucD2Viewer0);
                }

                return ucD2Viewer0;
            }
        }

        /// <summary>
        /// Both viewers overlap exactly, so the two calls together leave only the 3D viewer
        /// showing.
        /// </summary>
        public void ShowD3()
        {
            this.D3ViewerControlVisible = true;
            this.D2ViewerControlVisible = false;
        }

        public void ShowD2()
        {
            this.D2ViewerControlVisible = true;
            this.D3ViewerControlVisible = false;
        }

        public void AddControl(Control control)
        {
            Controls.Add(control);
        }

        /// <summary>
        /// The field keeps the instance, so AddD3ViewerControl puts back the same viewer later. If
        /// the viewer was never created, the getter first creates and adds it, and then this line
        /// removes it.
        /// </summary>
        public void RemoveD3ViewerControl()
        {
            this.Controls.Remove(UcD3Viewer);
        }

        public void AddD3ViewerControl()
        {
            Controls.Add(UcD3Viewer);
        }

        public void DrawObjectOnViewerControl(System.Drawing.Graphics g)
        {

        }

        public void DrawObjectOnViewerControl(System.Drawing.Image image, float minimumFontSize)
        {

        }

        /// <summary>
        /// Binding happens only when the set is a DocumentFormCommandSet; a null set or any other
        /// implementation binds nothing. Each menu item is handed to its command through Add, so
        /// this form handles no clicks itself.
        /// </summary>
        public virtual void BindCommands(IDocumentFormCommandSet _commands)
        {
            DocumentFormCommandSet commands = _commands as DocumentFormCommandSet;

            if (commands != null)
            {
                commands.FileCommands.SaveImageCommand.Add(saveImageToolStripMenuItem);
                commands.EditCommands.CopyDocumentCommand.Add(copyToolStripMenuItem);
                commands.GeometryDocumentMenuCommands.HProfileOnCenterCommand.Add(horizontalProfileToolStripMenuItem);
                commands.GeometryDocumentMenuCommands.VProfileOnCenterCommand.Add(verticalProfileToolStripMenuItem);
                commands.GeometryDocumentMenuCommands.XYOriginOnCenterCommand.Add(xyOriginCenterToolStripMenuItem);
                commands.GeometryDocumentMenuCommands.HProfileOnCenterOfGravityCommand.Add(hProfileOnCGracityToolStripMenuItem);
                commands.GeometryDocumentMenuCommands.VProfileOnCenterOfGravityCommand.Add(vProfileOnCGracityToolStripMenuItem);
                commands.GeometryDocumentMenuCommands.ProfileOnMinorAxisCommand.Add(profileOnMinorToolStripMenuItem);
                commands.GeometryDocumentMenuCommands.ProfileOnMajorAxisCommand.Add(profileOnMajorToolStripMenuItem);
                commands.ProfileCommands.ProfileLineLocationCommand.Add(this.profileLineLocationToolStripMenuItem);
                commands.ProfileCommands.ProfileLineHorizontalCommand.Add(this.profileLineToHorizontalToolStripMenuItem);
                commands.ProfileCommands.ProfileLineVerticalCommand.Add(this.profileLineToVerticalToolStripMenuItem);
            }
        }

        /// <summary>
        /// The components container holds cmnDocument, so this also releases the context menu.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
