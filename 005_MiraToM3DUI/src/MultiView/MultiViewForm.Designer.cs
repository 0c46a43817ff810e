namespace MiraTo.M3DUI.MultiView
{
    partial class MultiViewForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;        

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiViewForm));
            this.rdbDips2TB = new System.Windows.Forms.RadioButton();
            this.rdbDisp2LR = new System.Windows.Forms.RadioButton();
            this.rdbDisp4 = new System.Windows.Forms.RadioButton();
            this.btnCreateDocument = new System.Windows.Forms.Button();
            this.btnClearImage = new System.Windows.Forms.Button();
            this.btnSetImage = new System.Windows.Forms.Button();
            this.pnlControl = new System.Windows.Forms.Panel();
            this.multiViewImagePanel = new MiraTo.M3DUI.MultiView.MultiViewImagePanel();
            this.pnlControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbDips2TB
            // 
            resources.ApplyResources(this.rdbDips2TB, "rdbDips2TB");
            this.rdbDips2TB.Name = "rdbDips2TB";
            this.rdbDips2TB.UseVisualStyleBackColor = true;
            this.rdbDips2TB.CheckedChanged += new System.EventHandler(this.rdbDisp_CheckedChanged);
            // 
            // rdbDisp2LR
            // 
            resources.ApplyResources(this.rdbDisp2LR, "rdbDisp2LR");
            this.rdbDisp2LR.Name = "rdbDisp2LR";
            this.rdbDisp2LR.UseVisualStyleBackColor = true;
            this.rdbDisp2LR.CheckedChanged += new System.EventHandler(this.rdbDisp_CheckedChanged);
            // 
            // rdbDisp4
            // 
            resources.ApplyResources(this.rdbDisp4, "rdbDisp4");
            this.rdbDisp4.Checked = true;
            this.rdbDisp4.Name = "rdbDisp4";
            this.rdbDisp4.TabStop = true;
            this.rdbDisp4.UseVisualStyleBackColor = true;
            this.rdbDisp4.CheckedChanged += new System.EventHandler(this.rdbDisp_CheckedChanged);
            // 
            // btnCreateDocument
            // 
            resources.ApplyResources(this.btnCreateDocument, "btnCreateDocument");
            this.btnCreateDocument.Name = "btnCreateDocument";
            this.btnCreateDocument.UseVisualStyleBackColor = true;
            // 
            // btnClearImage
            // 
            resources.ApplyResources(this.btnClearImage, "btnClearImage");
            this.btnClearImage.Name = "btnClearImage";
            this.btnClearImage.UseVisualStyleBackColor = true;
            // 
            // btnSetImage
            // 
            resources.ApplyResources(this.btnSetImage, "btnSetImage");
            this.btnSetImage.Name = "btnSetImage";
            this.btnSetImage.UseVisualStyleBackColor = true;
            // 
            // pnlControl
            // 
            resources.ApplyResources(this.pnlControl, "pnlControl");
            this.pnlControl.Controls.Add(this.multiViewImagePanel);
            this.pnlControl.MinimumSize = new System.Drawing.Size(160, 120);
            this.pnlControl.Name = "pnlControl";
            this.pnlControl.SizeChanged += new System.EventHandler(this.pnlControl_SizeChanged);
            // 
            // multiViewImagePanel
            // 
            this.multiViewImagePanel.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.multiViewImagePanel, "multiViewImagePanel");
            this.multiViewImagePanel.Name = "multiViewImagePanel";
            // 
            // MultiViewForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlControl);
            this.Controls.Add(this.rdbDips2TB);
            this.Controls.Add(this.rdbDisp2LR);
            this.Controls.Add(this.rdbDisp4);
            this.Controls.Add(this.btnCreateDocument);
            this.Controls.Add(this.btnClearImage);
            this.Controls.Add(this.btnSetImage);
            this.Name = "MultiViewForm";
            this.ShowIcon = false;
            this.pnlControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.RadioButton rdbDips2TB;
        private System.Windows.Forms.RadioButton rdbDisp2LR;
        private System.Windows.Forms.RadioButton rdbDisp4;
        private System.Windows.Forms.Button btnCreateDocument;
        private System.Windows.Forms.Button btnClearImage;
        private System.Windows.Forms.Button btnSetImage;
        private MultiViewImagePanel multiViewImagePanel;
        private System.Windows.Forms.Panel pnlControl;
    }
}
