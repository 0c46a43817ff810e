/*
 * Draws an X-shaped mark of Size pixels centered on the pixel location of Position, with two
 * diagonal strokes in Color and Thickness, and does nothing while Visible is false. Position goes
 * straight through ValueToPosition with no unit conversion.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.M3DApp.Profile;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// 180度回転等で用いられるXの印のマークを表す
    /// </summary>
    class ChartCrossMark : IChartFigure
    {

        /// <summary>
        /// 位置を取得設定する。
        /// </summary>
        public PointD Position
        {
            get;
            set;
        }
        #region IChartFigure メンバ
        /// <summary>
        /// 図形のサイズを取得設定する。
        /// </summary>
        public int Size { get; set; } = 11;
        /// <summary>
        /// 設定された色で上下対照のXを描画します。
        /// </summary>
        /// <param name="g"></param>
        public void Draw(ProfileChartGraphics g)
        {
            if (!this.Visible)
            {
                return;
            }

            Point p = g.ValueToPosition(this.Position);
            // Half size uses integer division. The default 11 gives 5, so the strokes run from 5
            // pixels before to 5 pixels after the center on each axis.
            int x0 = p.X - this.Size / 2;
            int x1 = p.X + this.Size / 2;
            int y0 = p.Y - this.Size / 2;
            int y1 = p.Y + this.Size / 2;

            using (Steema.TeeChart.Drawing.ChartPen pen = new Steema.TeeChart.Drawing.ChartPen(Color))
            {
                pen.Width = this.Thickness;
                Steema.TeeChart.Drawing.ChartPen prevPen = g.Graphics.Pen;

                try
                {
                    g.Graphics.Pen = pen;
                    g.Graphics.Line(x0, y0, x1, y1);
                    g.Graphics.Line(x0, y1, x1, y0);

                }
                finally
                {
                    // The previous pen is restored even if a stroke throws.
                    g.Graphics.Pen = prevPen;
                }
            }
        }

        public bool Visible { get; set; } = true;

        #endregion
        public int Thickness { get; set; } = 1;

        public System.Drawing.Color Color { get; set; } = System.Drawing.Color.Red;

    }
}
