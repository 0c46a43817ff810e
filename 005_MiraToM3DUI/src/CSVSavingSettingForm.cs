/*
 * A small dialog with one check box and OK/Cancel buttons whose DialogResult closes it; callers
 * set AutoSave before showing it and read it back after OK. On load it centers both the option
 * group and the button panel horizontally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    public partial class CSVSavingSettingForm : Form
    {
        public CSVSavingSettingForm()
        {
            InitializeComponent();

            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);
        }

        public bool AutoSave
        {
            get
            {
                return this.chkAutoSave.Checked;
            }
            set
            {
                this.chkAutoSave.Checked = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Integer centering that keeps the current Top, e.g. client width 300 and group width
            // 200 give x = (300 - 200) / 2 = 50.
            this.groupBox1.Location = new Point((this.ClientSize.Width - groupBox1.Width) / 2, this.groupBox1.Top);

            this.panel1.Location = new Point((this.ClientSize.Width - panel1.Width) / 2, this.panel1.Top);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
