/*
 * Draws the editing mark as a filled disc of Size pixels in diameter, centred on Location, in
 * Color.
 */
using System.Drawing;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 図形編集マーク描画クラス。
    /// </summary>
    internal class SimpleProfileFigureEditingMarkDrawer
    {
        /// <summary>
        /// 描画するポイントを取得または設定。
        /// </summary>
        public Point Location { get; set; }

        /// <summary>
        /// マーク描画。
        /// </summary>
        /// <param name="g">グラフィックオブジェクト</param>
        public void Draw(ProfileChartGraphics g)
        {
            int centerX = Location.X;
            int centerY = Location.Y;

            // Converts the centre to the top-left corner. With Size 9 and Location (100, 50),
            // integer division gives 4, so the bounds are (96, 46, 9, 9).
            int x = centerX - (Size / 2);
            int y = centerY - (Size / 2);

            // The ellipse clip turns the rectangle fill into a disc. UnClip in finally removes
            // that clip even if filling throws.
            g.Graphics.ClearClipRegions();
            try
            {
                Rectangle bounds = new Rectangle(x, y, Size, Size);
                g.Graphics.ClipEllipse(bounds);
                using (Brush brush = new SolidBrush(Color))
                {
                    g.Graphics.FillRectangle(brush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                }
            }
            finally
            {
                g.Graphics.UnClip();
            }

        }

        #region プロパティ

        /// <summary>
        /// マーク描画範囲径を取得または設定。
        /// </summary>
        public int Size { get; set; } = 9;

        /// <summary>
        /// マーク描画色を取得または設定。
        /// </summary>
        public Color Color { get; set; } = Color.Lime;

        #endregion
    }
}
