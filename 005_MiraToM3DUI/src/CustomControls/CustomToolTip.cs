/*
 * An owner-drawn tooltip that enlarges each popup by a display scale factor and paints its text in
 * a scaled copy of the system menu font. Popup fires before Draw, builds the font on the first
 * popup only, and resizes the window. Draw then paints the themed tooltip background and centers
 * the text in the theme's text color. The font belongs to this instance and is released in
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace MiraTo.M3DUI.CustomControls
{
    public class CustomToolTip : ToolTip
    {
        private System.Drawing.Font font;
        private bool initialized = false;
        public CustomToolTip() : base()
        {
            OwnerDraw = true;
            this.Draw += CustomToolTip_Draw;
            this.Popup += CustomToolTip_Popup;
        }

        public CustomToolTip(System.ComponentModel.IContainer cont): base(cont)
        {
            OwnerDraw = true;
            this.Draw+=CustomToolTip_Draw;
            this.Popup+=CustomToolTip_Popup;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (font!=null)
            {
                font.Dispose();
                font=null;
            }
        }
        private void CustomToolTip_Popup(object sender, PopupEventArgs e)
        {
            float scale = M3DUIScale.FontScale;
            // The font is built once, so later changes to FontScale don't rebuild it.
            if (!initialized)
            {
                var f=System.Drawing.SystemFonts.MenuFont;
                font = new System.Drawing.Font(f.FontFamily, f.Size*scale, f.Style);
                initialized = true;
            }
            // Evaluated as (PrimaryScale / Scale) * scale; e.g. 1.5 / 1.0 * 1.25 = 1.875 turns a
            // 100x20 tooltip into 188x38 after rounding.
            float dscale=M3DUIScale.PrimaryScale / M3DUIScale.Scale*scale;
            var s = e.ToolTipSize;
            s.Width = (int)Math.Round(s.Width * dscale);
            s.Height = (int)Math.Round(s.Height * dscale);
            e.ToolTipSize = s;
            
        }

        private void CustomToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {//0.2.8.20 tooltip adapte os sistemas de cores do windows 10 dark mode
            // Background and text color come from the current visual style's standard tooltip
            // element.
            VisualStyleRenderer renderer = new VisualStyleRenderer(VisualStyleElement.ToolTip.Standard.Normal);
            renderer.DrawBackground(e.Graphics, e.Bounds);
            System.Drawing.Color main=renderer.GetColor(ColorProperty.TextColor);
            using (var sf = new StringFormat(StringFormat.GenericTypographic))
            {
                sf.Alignment=StringAlignment.Center;
                sf.LineAlignment=StringAlignment.Center;
                // With no hotkey prefix, an ampersand is drawn literally.
                sf.HotkeyPrefix=System.Drawing.Text.HotkeyPrefix.None;
                sf.FormatFlags=StringFormatFlags.NoWrap;
                using (var brush= new SolidBrush(main))
                {
                    e.Graphics.TextRenderingHint=System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    // Uses the font created in Popup.
                    e.Graphics.DrawString(e.ToolTipText, font,brush, e.Bounds,sf);
                    
                }
            }
        }
    }
}
