/*
 * Abstract base for the 2D and 3D circle result drawers. It holds the visibility flags and the six
 * drawing styles that CircleController assigns, and it exposes the document's shared result
 * collection filtered to CircleResult entries, plus that collection's current selection. It draws
 * nothing itself and only stores state for its subclasses.
 */
using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    /// <summary>
    /// 円の計測結果を表示するクラス
    /// </summary>
    internal abstract class CircleResultDrawer : IPointHeightExResultDrawer
    {
        private bool enabled;
        private bool heightMeasurementPosVisible;
        private bool figureVisible;
        /// <summary>
        /// Collection of all the document's measurement results, not only circles; the Results
        /// property filters it.
        /// </summary>
        private ResultCollection results;
		/// <summary>
		/// The style fields stay null until they are assigned; CircleController sets all six right
		/// after construction.
		/// </summary>
		private LineDrawingSetting circleDrawingSetting;
		private PointDrawingSetting elementDrawingSettings;
		private PointDrawingSetting centerDrawingSettings;
		private LineDrawingSetting selectedCircleDrawingSetting;
		private PointDrawingSetting selectedElementDrawingSettings;
		private PointDrawingSetting selectedCenterDrawingSetting;


        protected CircleResultDrawer(ResultCollection results)
        {
            // Drawers start disabled, while the height-measurement position and the figure are
            // visible by default.
            this.enabled = false;
            this.heightMeasurementPosVisible = true;
            this.figureVisible = true;
            this.results = results;
        }

        #region IPointHeightExResultDrawer members

        public System.Type MeasurementResultType
        {
            get { return typeof(CircleResult); }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public bool HeightMeasurementPosVisible
        {
            get { return this.heightMeasurementPosVisible; }
            set { this.heightMeasurementPosVisible = value; }
        }

        public bool FigureVisible
        {
            get { return this.figureVisible; }
            set { this.figureVisible = value; }
        }

		public LineDrawingSetting CircleDrawingSetting
		{
			get { return circleDrawingSetting; }
			set { circleDrawingSetting = value; }
		}

		public PointDrawingSetting ElementDrawingSetting
		{
			get { return elementDrawingSettings; }
			set { elementDrawingSettings = value; }
		}

		public PointDrawingSetting CenterDrawingSetting
		{
			get { return centerDrawingSettings; }
			set { centerDrawingSettings = value; }
		}

		public LineDrawingSetting SelectedCircleDrawingSetting
		{
			get { return selectedCircleDrawingSetting; }
			set { selectedCircleDrawingSetting = value; }
		}

		public PointDrawingSetting SelectedElementDrawingSetting
		{
			get { return selectedElementDrawingSettings; }
			set { selectedElementDrawingSettings = value; }
		}

		public PointDrawingSetting SelectedCenterDrawingSetting
		{
			get { return selectedCenterDrawingSetting; }
			set { selectedCenterDrawingSetting = value; }
		}

        #endregion

        /// <summary>
        /// 選択されている計測結果が返却されます。
        /// </summary>
        protected MiraTo.D3Measurement.IMeasurementResult SelectedResult
        {
            // May be a result of another mode or null, which is why it is typed as
            // IMeasurementResult.
            get { return this.results.SelectedResult; }
        }

        /// <summary>
        /// 描画する計測結果が返却されます。
        /// </summary>
        protected CircleResult[] Results
        {
            get
            {
                // Each read scans the whole collection and returns a new array of only the
                // CircleResult entries, in collection order. With no circles the array is empty,
                // never null.
                System.Collections.Generic.List<CircleResult> results = new System.Collections.Generic.List<CircleResult>();
                foreach (MiraTo.D3Measurement.IMeasurementResult result in this.results)
                {
                    if (result is CircleResult)
                    {
                        results.Add((CircleResult)result);
                    }
                }
                return results.ToArray();
            }
        }

    }
}
