/*
 * Arranges four picture boxes as a 2x2 grid, two stacked or two side by side, with 2-pixel margins
 * and gaps, and outlines the clicked box in blue. Setting Mode or resizing runs UpdateView to
 * place the boxes and then Refresh, so OnPaint draws the outline around the selected box's new
 * bounds. UpdateView moves the selection back to pic1 when the selected box is hidden.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MiraTo.M3DUI.MultiView
{
    internal partial class MultiViewImagePanel : UserControl
    {

        /// <summary>
        /// Starts as Disp4, the first enum member, until Mode is set.
        /// </summary>
        private DispMode mode;
        /// <summary>
        /// Read by OnPaint; set by box clicks and by UpdateView when its box is hidden.
        /// </summary>
        private Control selectedPicture;

        public MultiViewImagePanel()
        {
            InitializeComponent();

            //先頭のピクチャを選択中表示にする
            selectedPicture = pic1;

            UpdateView();
        }

        /// <summary>
        /// Write-only; the Refresh repaints so the outline follows the new layout.
        /// </summary>
        public DispMode Mode
        {
            set
            {
                mode = value;
                UpdateView();
                Refresh();
            }
        }

        /// <summary>
        /// The outline is drawn on the panel itself around the child's Bounds, so the 2-pixel
        /// margins and gaps leave room for the 2-pixel pen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //選択中のデバイスは青い線で囲む
            e.Graphics.DrawRectangle(new Pen(Color.Blue, 2f), selectedPicture.Bounds);
        }

        private void UpdateView()
        {
            switch (mode)
            {
                case DispMode.Disp4:
                    // The 6 is two outer margins plus one gap; at 160x120 each box is 77x57, at
                    // x=2 or 81 and y=2 or 61.
                    int w = (Width - 6) / 2;
                    int h = (Height - 6) / 2;

                    pic1.Bounds = new Rectangle(2, 2, w, h);
                    pic2.Bounds = new Rectangle(pic1.Bounds.Right + 2, pic1.Bounds.Top, w, h);
                    pic3.Bounds = new Rectangle(pic1.Bounds.Left, pic1.Bounds.Bottom + 2, w, h);
                    pic3.Visible = true;
                    pic4.Bounds = new Rectangle(pic2.Left, pic3.Top, w, h);
                    pic4.Visible = true;
                    break;
                case DispMode.Disp2TB:
                    // Full width less both margins; at 160x120 each box is 156x57.
                    int w2 = Width - 4;
                    int h2 = (Height - 6) / 2;

                    pic1.Bounds = new Rectangle(2, 2, w2, h2);
                    pic2.Bounds = new Rectangle(pic1.Bounds.Left, pic1.Bounds.Bottom + 2, w2, h2);
                    pic3.Visible = false;
                    pic4.Visible = false;
                    break;
                case DispMode.Disp2LR:
                    // At 160x120 each box is 77x116.
                    int w3 = (Width - 6) / 2;
                    int h3 = Height - 4;

                    pic1.Bounds = new Rectangle(2, 2, w3, h3);
                    pic2.Bounds = new Rectangle(pic1.Bounds.Right + 2, pic1.Top, w3, h3);
                    pic3.Visible = false;
                    pic4.Visible = false;
                    break;
            }

            // A hidden slot cannot keep the selection, so it falls back to pic1. (Mono's auto
            // scaling lays out inside InitializeComponent, before a slot is selected.)
            if (selectedPicture?.Visible == false)
            {
                selectedPicture = pic1;
            }
        }

        private void pic_Click(object sender, EventArgs e)
        {
            // Shared by all four boxes, so the sender is the box that was clicked.
            selectedPicture = (Control)sender;
            Refresh();
        }

        private void MultiViewImagePanel_SizeChanged(object sender, EventArgs e)
        {
            UpdateView();
            Refresh();
        }

        public enum DispMode
        {
            Disp4,
            Disp2TB,
            Disp2LR
        }
    }
}
