/*
 * Wraps one D2Line built on the given line ROI. Width and color are passed straight to it, and
 * Draw hands over Unclip before drawing unless Enabled is false.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// プロファイル結果による2Dモデル。プロファイル線を1本描き、派生クラスが結果の線を加えます。
    /// </summary>
    internal abstract class D2ProfileBasedResultModel : ID2ProfileResultModel
    {
        /// <summary>
        /// Private, so derived classes change it only through LineWidth, LineColor and Draw.
        /// </summary>
        private readonly D2Line d2Line;

        protected D2ProfileBasedResultModel(LineRoi line)
        {
            this.d2Line = new D2Line();
            this.d2Line.Roi = line;
        }

        /// <summary>
        /// 有効／無効。無効にすると描画されません。
        /// </summary>
        public virtual bool Enabled { get; set; } = true;

        /// <summary>
        /// 線の太さを設定します。
        /// </summary>
        public virtual float LineWidth
        {
            set { d2Line.Width = value; }
        }

        /// <summary>
        /// 線の色を設定します。
        /// </summary>
        public virtual Color LineColor
        {
            set { d2Line.Color = value; }
        }

        /// <summary>
        /// 表示領域のクリップを外して描画するかどうか。
        /// </summary>
        public virtual bool Unclip { get; set; }

        /// <summary>
        /// プロファイル線を描画します。Unclip は描画のたびに線へ渡します。
        /// </summary>
        public virtual void Draw(Graphics g, Rectangle clipRect)
        {
            if (!Enabled) { return; }

            // Unclip is copied at each draw, so a change shows on the next draw without touching
            // the line directly.
            d2Line.Unclip = Unclip;
            d2Line.Draw(g, clipRect);
        }
    }
}
