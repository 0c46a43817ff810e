using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI
{
    partial class DocumentFormView
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem horizontalProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem verticalProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator geometryToProfileToolStripSeparator;
        private System.Windows.Forms.ToolStripSeparator profileToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem xyOriginCenterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hProfileOnCGracityToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem vProfileOnCGracityToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profileOnMajorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profileOnMinorToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator geometryToProfileToolStripSeparator2;

        #region
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiraTo.M3DUI.DocumentFormView));
            this.cmnDocument = new AutoResizeContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.geometryToProfileToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.horizontalProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verticalProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hProfileOnCGracityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vProfileOnCGracityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileOnMajorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileOnMinorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.geometryToProfileToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.xyOriginCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.profileLineLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileLineToHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileLineToVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnDocument.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnDocument
            // 
            resources.ApplyResources(this.cmnDocument, "cmnDocument");
            this.cmnDocument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.saveImageToolStripMenuItem,
            this.geometryToProfileToolStripSeparator,
            this.horizontalProfileToolStripMenuItem,
            this.verticalProfileToolStripMenuItem,
            this.hProfileOnCGracityToolStripMenuItem,
            this.vProfileOnCGracityToolStripMenuItem,
            this.profileOnMajorToolStripMenuItem,
            this.profileOnMinorToolStripMenuItem,
            this.geometryToProfileToolStripSeparator2,
            this.xyOriginCenterToolStripMenuItem,
            this.profileToolStripSeparator,
            this.profileLineLocationToolStripMenuItem,
            this.profileLineToHorizontalToolStripMenuItem,
            this.profileLineToVerticalToolStripMenuItem});
            this.cmnDocument.Name = "cmnDocument";
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            // 
            // saveImageToolStripMenuItem
            // 
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            resources.ApplyResources(this.saveImageToolStripMenuItem, "saveImageToolStripMenuItem");
            // 
            // geometryToProfileToolStripSeparator
            // 
            this.geometryToProfileToolStripSeparator.Name = "geometryToProfileToolStripSeparator";
            resources.ApplyResources(this.geometryToProfileToolStripSeparator, "geometryToProfileToolStripSeparator");
            // 
            // horizontalProfileToolStripMenuItem
            // 
            this.horizontalProfileToolStripMenuItem.Name = "horizontalProfileToolStripMenuItem";
            resources.ApplyResources(this.horizontalProfileToolStripMenuItem, "horizontalProfileToolStripMenuItem");
            // 
            // verticalProfileToolStripMenuItem
            // 
            this.verticalProfileToolStripMenuItem.Name = "verticalProfileToolStripMenuItem";
            resources.ApplyResources(this.verticalProfileToolStripMenuItem, "verticalProfileToolStripMenuItem");
            // 
            // hProfileOnCGracityToolStripMenuItem
            // 
            this.hProfileOnCGracityToolStripMenuItem.Name = "hProfileOnCGracityToolStripMenuItem";
            resources.ApplyResources(this.hProfileOnCGracityToolStripMenuItem, "hProfileOnCGracityToolStripMenuItem");
            // 
            // vProfileOnCGracityToolStripMenuItem
            // 
            this.vProfileOnCGracityToolStripMenuItem.Name = "vProfileOnCGracityToolStripMenuItem";
            resources.ApplyResources(this.vProfileOnCGracityToolStripMenuItem, "vProfileOnCGracityToolStripMenuItem");
            // 
            // profileOnMajorToolStripMenuItem
            // 
            this.profileOnMajorToolStripMenuItem.Name = "profileOnMajorToolStripMenuItem";
            resources.ApplyResources(this.profileOnMajorToolStripMenuItem, "profileOnMajorToolStripMenuItem");
            // 
            // profileOnMinorToolStripMenuItem
            // 
            this.profileOnMinorToolStripMenuItem.Name = "profileOnMinorToolStripMenuItem";
            resources.ApplyResources(this.profileOnMinorToolStripMenuItem, "profileOnMinorToolStripMenuItem");
            // 
            // geometryToProfileToolStripSeparator2
            // 
            this.geometryToProfileToolStripSeparator2.Name = "geometryToProfileToolStripSeparator2";
            resources.ApplyResources(this.geometryToProfileToolStripSeparator2, "geometryToProfileToolStripSeparator2");
            // 
            // xyOriginCenterToolStripMenuItem
            // 
            this.xyOriginCenterToolStripMenuItem.Name = "xyOriginCenterToolStripMenuItem";
            resources.ApplyResources(this.xyOriginCenterToolStripMenuItem, "xyOriginCenterToolStripMenuItem");
            // 
            // profileToolStripSeparator
            // 
            this.profileToolStripSeparator.Name = "profileToolStripSeparator";
            resources.ApplyResources(this.profileToolStripSeparator, "profileToolStripSeparator");
            // 
            // profileLineLocationToolStripMenuItem
            // 
            this.profileLineLocationToolStripMenuItem.Name = "profileLineLocationToolStripMenuItem";
            resources.ApplyResources(this.profileLineLocationToolStripMenuItem, "profileLineLocationToolStripMenuItem");
            // 
            // profileLineToHorizontalToolStripMenuItem
            // 
            this.profileLineToHorizontalToolStripMenuItem.Name = "profileLineToHorizontalToolStripMenuItem";
            resources.ApplyResources(this.profileLineToHorizontalToolStripMenuItem, "profileLineToHorizontalToolStripMenuItem");
            // 
            // profileLineToVerticalToolStripMenuItem
            // 
            this.profileLineToVerticalToolStripMenuItem.Name = "profileLineToVerticalToolStripMenuItem";
            resources.ApplyResources(this.profileLineToVerticalToolStripMenuItem, "profileLineToVerticalToolStripMenuItem");
            // 
            // DocumentFormView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = this.cmnDocument;
            this.Name = "DocumentFormView";
            this.ShowIcon = false;
            this.cmnDocument.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
