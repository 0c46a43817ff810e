/*
 * Holds the XY and Z calibration inputs. Each axis has a unit combo box and a decimal command
 * component bound to a numeric text box. The properties hand these to the caller, which sets up
 * and reads the values around showing the dialog.
 */
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Resources;
using System.Windows.Forms;

namespace MiraTo.M3DUI.FileIO
{
    public partial class CsvFileCalibrationSettingsForm : Form
    {
        

        public CsvFileCalibrationSettingsForm()
        {
            // The font and scaling calls come after InitializeComponent because they act on the
            // controls it creates.
            InitializeComponent();            
            
            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);
        }

        public ComboBox ComboBoxXYUnit
        {
            get { return cmbXYUnit; }
        }

        public DecimalValuedCommandComponent XYCalibrationValueCommand
        {
            get { return xyCalibrationValuedCommand; }
        }       
        
        public ComboBox ComboBoxZUnit
        {
            get { return cmbZUnit; }
        }

        public DecimalValuedCommandComponent ZCalibrationValueCommand
        {
            get { return zCalibrationValuedCommand; }
        }
    }
}
