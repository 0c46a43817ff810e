/*
 * Draws a marker at a height-measurement position on a 2D canvas. It keeps one D2Plus model and
 * copies the position, line width and size onto it at draw time. Callers set the position through
 * Point or SetPoint, set the style through SetDrawing, and toggle Enabled. Draw does nothing while
 * the drawer is disabled. The inner model stays enabled permanently, so only this class's own flag
 * controls whether anything appears.
 */
namespace MiraTo.M3DApp.Common.MeasurementResult
{
    using System.Diagnostics.CodeAnalysis;
    using MiraTo.D2Model;
    using MiraTo.D2Model.Drawing;

    [SuppressMessage(
        "StyleCop.CSharp.MaintainabilityRules",
        "SA1401:FieldsMustBePrivate",
        Justification = "Editor Member")]
    internal class D2HeightMeasurementPosDrawer : IHeightMeasurementPosDrawer, ID2ModelEx
    {
        private bool enabled;
        private PointD pos;
        private D2Plus model;
        private PointDrawingSetting drawingSetting;

        public D2HeightMeasurementPosDrawer()
        {
            // Starts hidden, so nothing is drawn until a caller sets Enabled to true.
            this.enabled = false;
            this.model = new D2Plus();
            // The inner model is never disabled here; visibility is decided by the enabled field
            // in Draw.
            this.model.Enabled = true;
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                this.enabled = value;
            }
        }

        public PointD Point
        {
            get
            {
                return this.pos;
            }

            set
            {
                this.pos = value;
            }
        }

        /// <summary>
        /// Passed straight through to the inner model, unlike Enabled and Point, which are held in
        /// this class until Draw.
        /// </summary>
        public bool Unclip
        {
            get
            {
                return this.model.Unclip;
            }

            set
            {
                this.model.Unclip = value;
            }
        }

        public void SetPoint(System.Drawing.Point value)
        {
            // Converts the integer pixel point to a PointD with no scaling.
            this.Point = new PointD(value.X, value.Y);
        }

        public void SetDrawing(PointDrawingSetting drawing)
        {
            // The setting is kept so that Draw can scale its LineWidth and Size later; only the
            // colour is copied onto the model now.
            this.drawingSetting = drawing;

            this.model.Color = drawing.Color;
        }

        public void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle clipRect)
        {
            if (this.Enabled == false)
            {
                return;
            }

            //// 拡大率に応じて、マウスポインターの太さを調整する.
            //// マウスポインターの太さは線の太さ設定に依存.パフォーマンス向上に「具」を追加する場合は見直しが必要.
            if (this.drawingSetting != null)
            {
                // Recomputed on every draw so the marker follows the current application scale.
                // The model is written only when the scaled value differs.
                float width = M3DApplicationScale.GetLineDrawingWidthF(this.drawingSetting.LineWidth);
                if (this.model.Width != width)
                {
                    this.model.Width = width;
                }

                // The square Size × Size figure is scaled through the same application scale as
                // the line width.
                System.Drawing.Size size = M3DApplicationScale.GetFigureDrawingSize(new System.Drawing.Size(this.drawingSetting.Size, this.drawingSetting.Size));
                if (this.model.Size != size)
                {
                    this.model.Size = size;
                }
            }

            // The position is copied on each draw, so a change to Point takes effect at the next
            // Draw call.
            this.model.Point = this.pos;
            this.model.Draw(g, clipRect);
        }
    }
}
