using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// The transfer application setting dialog
    /// </summary>
    public partial class TransferApplicationSettingForm : Form
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public TransferApplicationSettingForm()
        {
            InitializeComponent();
            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);
        }

        /// <summary>
        /// The full path of the 2D measurement application
        /// </summary>
        public string D2MeasurementApplicationPath
        {
            get
            {
                // The path is held by selectFile2DM, which the designer ties to the read-only text
                // box, the reference button and the open-file dialog.
                return this.selectFile2DM.FileName;
            }
            set
            {
                this.selectFile2DM.FileName = value;
            }
        }
    }
}
