namespace MiraTo.M3DUI.MultiView
{
    partial class MultiViewImagePanel
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.pic1 = new System.Windows.Forms.PictureBox();
            this.pic3 = new System.Windows.Forms.PictureBox();
            this.pic2 = new System.Windows.Forms.PictureBox();
            this.pic4 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic4)).BeginInit();
            this.SuspendLayout();
            // 
            // pic1
            // 
            this.pic1.BackColor = System.Drawing.Color.LightGray;
            this.pic1.Location = new System.Drawing.Point(4, 3);
            this.pic1.Name = "pic1";
            this.pic1.Size = new System.Drawing.Size(74, 56);
            this.pic1.TabIndex = 0;
            this.pic1.TabStop = false;
            this.pic1.Click += new System.EventHandler(this.pic_Click);
            // 
            // pic3
            // 
            this.pic3.BackColor = System.Drawing.Color.LightGray;
            this.pic3.Location = new System.Drawing.Point(4, 62);
            this.pic3.Name = "pic3";
            this.pic3.Size = new System.Drawing.Size(74, 56);
            this.pic3.TabIndex = 0;
            this.pic3.TabStop = false;
            this.pic3.Click += new System.EventHandler(this.pic_Click);
            // 
            // pic2
            // 
            this.pic2.BackColor = System.Drawing.Color.LightGray;
            this.pic2.Location = new System.Drawing.Point(82, 3);
            this.pic2.Name = "pic2";
            this.pic2.Size = new System.Drawing.Size(74, 56);
            this.pic2.TabIndex = 0;
            this.pic2.TabStop = false;
            this.pic2.Click += new System.EventHandler(this.pic_Click);
            // 
            // pic4
            // 
            this.pic4.BackColor = System.Drawing.Color.LightGray;
            this.pic4.Location = new System.Drawing.Point(82, 61);
            this.pic4.Name = "pic4";
            this.pic4.Size = new System.Drawing.Size(74, 56);
            this.pic4.TabIndex = 0;
            this.pic4.TabStop = false;
            this.pic4.Click += new System.EventHandler(this.pic_Click);
            // 
            // MultiViewImagePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pic4);
            this.Controls.Add(this.pic3);
            this.Controls.Add(this.pic2);
            this.Controls.Add(this.pic1);
            this.Name = "MultiViewImagePanel";
            this.Size = new System.Drawing.Size(160, 120);
            this.SizeChanged += new System.EventHandler(this.MultiViewImagePanel_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic4)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pic1;
        private System.Windows.Forms.PictureBox pic3;
        private System.Windows.Forms.PictureBox pic2;
        private System.Windows.Forms.PictureBox pic4;
    }
}
