using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    partial class TransparentForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picDummyScreen = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picDummyScreen)).BeginInit();
            this.SuspendLayout();
            // 
            // picDummyScreen
            // 
            this.picDummyScreen.Location = new System.Drawing.Point(0, 0);
            this.picDummyScreen.Margin = new System.Windows.Forms.Padding(0);
            this.picDummyScreen.Name = "picDummyScreen";
            this.picDummyScreen.Size = new System.Drawing.Size(292, 266);
            this.picDummyScreen.TabIndex = 0;
            this.picDummyScreen.TabStop = false;
            // 
            // TransparentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.picDummyScreen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TransparentForm";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TransparentForm";
            ((System.ComponentModel.ISupportInitialize)(this.picDummyScreen)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private PictureBox picDummyScreen;
    }
}
