/*
 * Hosts the multi-view image panel inside a resizable panel and keeps it at the largest 4:3 size
 * that fits, while three radio buttons pick the panel's layout mode; resizing the image panel
 * makes it re-lay out its own boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.MultiView
{
    public partial class MultiViewForm : Form
    {
        public MultiViewForm()
        {
            InitializeComponent();
        }

        private void pnlControl_SizeChanged(object sender, EventArgs e)
        {
            int w = pnlControl.Width;
            int h = pnlControl.Height;

            // Example: a 400x400 panel gives t1=100 and t2≈133.3, so h becomes 300 (400x300); a
            // 400x200 panel gives t2≈66.7, so w becomes 266 after the int cast.
            if (h/(double)w != 3d/4d)
            {
                double t1 = w / 4d;
                double t2 = h / 3d;

                if (t1 < t2)
                {
                    h = (int)(t1 * 3);
                }else
                {
                    w = (int)(t2 * 4);
                }
            }

            multiViewImagePanel.Size = new Size(w, h);
        }

        private void rdbDisp_CheckedChanged(object sender, EventArgs e)
        {
            // Switching fires CheckedChanged on the button being cleared too; this check skips
            // that call so the mode is set once.
            if (((RadioButton)sender).Checked)
            {
                if (rdbDisp4.Checked)
                {
                    multiViewImagePanel.Mode = MultiViewImagePanel.DispMode.Disp4;
                }else if (rdbDips2TB.Checked)
                {
                    multiViewImagePanel.Mode = MultiViewImagePanel.DispMode.Disp2TB;
                }else if (rdbDisp2LR.Checked)
                {
                    multiViewImagePanel.Mode = MultiViewImagePanel.DispMode.Disp2LR;
                }
            }
        }
    }
}
