/*
 * Draws the measurement position of a 2D point-height result through a wrapped position drawer.
 * The wrapped drawer stays enabled; visibility is decided by this object's own Enabled flag, which
 * starts false, and by whether a result has been assigned.
 */
using System.Drawing;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeightEx
{
    /// <summary>
    /// 2D任意点高さ表示 測定位置を描画するクラス
    /// </summary>
    internal class D2PointHeightExMeasurementPosDrawer : IPointHeightExMeasurementPosDrawer
    {
        #region ■ Fields

        private D2HeightMeasurementPosDrawer model;

        private bool enabled;
        private IPointHeightExResult result;

        #endregion

        #region ■ Constructors and destructor

        public D2PointHeightExMeasurementPosDrawer()
        {
            this.result = null;

            this.enabled = false;

            // The inner drawer is left enabled; Draw does the gating on this object's flag and
            // result instead.
            this.model = new D2HeightMeasurementPosDrawer();
            this.model.Enabled = true;
        }

        #endregion

        #region ■ Properties

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public IPointHeightExResult Result {
            get { return this.result; }
            set { this.result = value; }
        }

        /// <summary>
        /// Passed through to the inner drawer and not stored here.
        /// </summary>
        public bool Unclip {
            get { return this.model.Unclip; }
            set { this.model.Unclip = value; }
        }

        #endregion

        public void SetDrawing(PointDrawingSetting drawing)
        {
            this.model.SetDrawing(drawing);
        }

        public void Draw(Graphics g, Rectangle clipRect)
        {
            if (!Enabled || this.result == null) return;

            // The point is copied from the result on each draw, so a moved result location is
            // picked up without reassigning Result.
            this.model.Point = this.result.PointHeight.Location;
            this.model.Draw(g, clipRect);
        }
    }
}
