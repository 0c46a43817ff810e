using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI
{
    partial class TransferApplicationSettingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiraTo.M3DUI.TransferApplicationSettingForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grp2DM = new System.Windows.Forms.GroupBox();
            this.btn2DMRef = new System.Windows.Forms.Button();
            this.txt2DM = new System.Windows.Forms.TextBox();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.selectFile2DM = new MiraTo.M3DUI.CustomControls.SelectFileComponent(this.components);
            this.grp2DM.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // grp2DM
            // 
            this.grp2DM.Controls.Add(this.btn2DMRef);
            this.grp2DM.Controls.Add(this.txt2DM);
            resources.ApplyResources(this.grp2DM, "grp2DM");
            this.grp2DM.Name = "grp2DM";
            this.grp2DM.TabStop = false;
            // 
            // btn2DMRef
            // 
            resources.ApplyResources(this.btn2DMRef, "btn2DMRef");
            this.btn2DMRef.Name = "btn2DMRef";
            this.btn2DMRef.UseVisualStyleBackColor = true;
            // 
            // txt2DM
            // 
            resources.ApplyResources(this.txt2DM, "txt2DM");
            this.txt2DM.Name = "txt2DM";
            this.txt2DM.ReadOnly = true;
            this.txt2DM.TabStop = false;
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.FileName = "dlgOpenFile";
            resources.ApplyResources(this.dlgOpenFile, "dlgOpenFile");
            // 
            // selectFile2DM
            // 
            this.selectFile2DM.EditControl = this.txt2DM;
            this.selectFile2DM.FileName = null;
            this.selectFile2DM.OpenFileDialog = this.dlgOpenFile;
            this.selectFile2DM.ReferenceButton = this.btn2DMRef;
            // 
            // TransferApplicationSettingForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.grp2DM);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferApplicationSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grp2DM.ResumeLayout(false);
            this.grp2DM.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grp2DM;
        private System.Windows.Forms.TextBox txt2DM;
        private System.Windows.Forms.Button btn2DMRef;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;
        private SelectFileComponent selectFile2DM;
    }
}
