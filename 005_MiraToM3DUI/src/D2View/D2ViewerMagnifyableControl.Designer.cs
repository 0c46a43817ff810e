namespace MiraTo.M3DUI.D2View
{
    partial class D2ViewerMagnifyableControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // D2ViewerCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "D2ViewerCtrl";
            this.Size = new System.Drawing.Size(575, 474);
            this.Load += new System.EventHandler(this.D2ViewerCtrl_Load);
            this.Resize += new System.EventHandler(this.D2ViewerCtrl_Resize);
            this.ResumeLayout(false);
        }
    }
}
