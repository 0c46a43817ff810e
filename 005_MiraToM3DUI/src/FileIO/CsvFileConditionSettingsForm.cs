/*
 * Dialog for choosing how pitch is found (auto or manual) and how empty values are filled. The
 * constructor binds each radio-button group to a SelectedCommandComponent, pairing buttons with
 * enum values. It also subscribes handlers that enable or disable the matching controls. OnLoad
 * runs both handlers once so the enabled state matches the first selection. It can also hide the
 * pitch section. Callers read the commands and combo boxes, and push display-only values through
 * write-only setters.
 */
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DUI.Status.Information;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.FileIO
{
    
    public partial class CsvFileConditionSettingsForm : Form
    {
        /// <summary>
        /// Keeps the designer caption as a format string, so each FileTypeName assignment rebuilds
        /// Text from it instead of formatting an already formatted title.
        /// </summary>
        private readonly string captionFormat;
        /// <summary>
        /// Read only in OnLoad, so it must be set before the form is shown.
        /// </summary>
        private bool emptyValueConditionVisibleOnly = false;
        private SelectedCommandComponent<CsvFilePitchMode> pitchModeCommand;
        private SelectedCommandComponent<CsvFileEmptyValueMethod> emptyValueMethodCommand;

        

        public CsvFileConditionSettingsForm()
        {
            InitializeComponent();

            // 初期化
            captionFormat = Text;
            // Gives the caption a file type even if the caller never sets FileTypeName. This must
            // come after captionFormat is captured.
            FileTypeName = "CSV";

            pitchModeCommand = new SelectedCommandComponent<CsvFilePitchMode>();
            // The two arrays pair by index: rdbPitchAuto maps to Auto and rdbPitchManual to
            // Manual, so their order must match.
            pitchModeCommand.AddControl(new[] { rdbPitchAuto, rdbPitchManual },
                new[] { CsvFilePitchMode.Auto, CsvFilePitchMode.Manual });
            pitchModeCommand.Execute += pitchModeCommand_Execute;

            emptyValueMethodCommand = new SelectedCommandComponent<CsvFileEmptyValueMethod>();
            emptyValueMethodCommand.AddControl(
                new[] { rdbEmptyValueInterpolated, rdbEmptyValueLowest, rdbEmptyValueManual },
                new[]
                {
                    CsvFileEmptyValueMethod.Interpolated, CsvFileEmptyValueMethod.LowestValue,
                    CsvFileEmptyValueMethod.ManualValue
                });
            emptyValueMethodCommand.Execute += emptyValueMethodCommand_Execute;
            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);
        }

        
        public CommandComponent OkCommand
        {
            get { return okCommand; }
        }

        public string FileTypeName
        {
            // Format items in the designer caption, such as {0}, are replaced with the given name.
            set { Text = string.Format(captionFormat, value); }
        }

        public bool EmptyValueConditionVisibleOnly
        {
            set { emptyValueConditionVisibleOnly = value; }
        }

        public SelectedCommandComponent<CsvFilePitchMode> PitchModeCommand
        {
            get { return pitchModeCommand; }
        }

        public DecimalValuedCommandComponent PitchManualValueCommand
        {
            get { return pitchManualValueCommand; }
        }

        public ComboBox ComboBoxManualXYUnit
        {
            get { return cmbXYUnitManual; }
        }

        public Size PitchManualImageSize
        {
            set
            {
                // Width is passed before height to the shared ImageSizeFormat string.
                lblPitchManualImageSize.Text =
                    string.Format(InformationText.ImageSizeFormat, value.Width, value.Height);
            }
        }

        public decimal PitchAutoValue
        {
            // decimal.ToString() uses the current culture, so the decimal separator follows the
            // user's locale.
            set { lblPitchAuto.Text = value.ToString(); }
        }

        public Size PitchAutoImageSize
        {
            set
            {
                lblPitchAutoImageSize.Text = string.Format(
                    InformationText.ImageSizeFormat, value.Width, value.Height);
            }
        }

        public ComboBox ComboBoxAutoXYUnit
        {
            get { return cmbXYUnitAuto; }
        }

        public ComboBox ComboBoxZUnit
        {
            get {return cmbZUnit;}
        }
        
        public decimal ZCalibration
        {
            set { lblZCalibration.Text = value.ToString(); }
        }

        public bool EmptyValueEnabled
        {
            // Setting Enabled on the panel also disables its child radio buttons, text box and
            // label, whatever the empty-value handler set on them.
            get { return pnlEmptyValueCondition.Enabled; }
            set { pnlEmptyValueCondition.Enabled = value; }
        }

        public SelectedCommandComponent<CsvFileEmptyValueMethod> EmptyValueMethodCommand
        {
            get { return emptyValueMethodCommand; }
        }

        public DecimalValuedCommandComponent EmptyManualValueCommand
        {
            get { return emptyManualValueCommand; }
        }

        public decimal EmptyLowestValue
        {
            set { lblEmptyLowestValue.Text = value.ToString(); }
        }

        
        /// <summary>
        /// Both handlers ignore sender, so passing null is fine. Calling them here syncs the
        /// enabled state before the dialog first appears.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // 初回実行
            pitchModeCommand_Execute(null, EventArgs.Empty);
            emptyValueMethodCommand_Execute(null, EventArgs.Empty);

            // 空値条件のみ表示切り替え
            if (emptyValueConditionVisibleOnly)
            {
                grpPitchCondition.Visible = false;
                // The form shrinks by the vertical gap between the two group tops. For example,
                // with pitch at Top 10 and empty value at Top 200, the form becomes 190 pixels
                // shorter.
                Height -= grpEmptyValueCondition.Top - grpPitchCondition.Top;
            }
        }

        /// <summary>
        /// Interpolated disables both the lowest-value label and the manual text box. Each of the
        /// other two choices enables only its own control.
        /// </summary>
        private void emptyValueMethodCommand_Execute(object sender, EventArgs e)
        {
            // 有効無効の設定
            lblEmptyLowestValue.Enabled = emptyValueMethodCommand.SelectedValue == CsvFileEmptyValueMethod.LowestValue;
            txtEmptyValueManual.Enabled = emptyValueMethodCommand.SelectedValue == CsvFileEmptyValueMethod.ManualValue;
        }

        private void pitchModeCommand_Execute(object sender, EventArgs e)
        {
            // Reads the radio buttons' Checked state directly. If neither button is checked, both
            // groups stay disabled.
            grpPitchAuto.Enabled = rdbPitchAuto.Checked;
            grpPitchManual.Enabled = rdbPitchManual.Checked;
        }
    }
}
