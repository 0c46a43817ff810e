/*
 * Holds the area height view state: the current ROI and whether result labels and result areas are
 * visible. Copy clones only the ROI, and leaves the visibility flags unchanged. Write and Read
 * persist only the two flags, not the ROI.
 */
using MiraTo.D2Model.Roi;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.AreaHeight {
	public class AreaHeightState {

		IRoi roi;
		private bool measurementResultLabelVisible;
		private bool measurementResultAreaVisible;

		public bool MeasurementResultLabelVisible {
			get { return this.measurementResultLabelVisible; }
			set { this.measurementResultLabelVisible = value; }
		}
		public bool MeasurementResultAreaVisible {
			get { return this.measurementResultAreaVisible; }
			set { this.measurementResultAreaVisible = value; }
		}


		public IRoi Roi {
			get { return this.roi; }
			set { this.roi = value; }
		}
		public void Copy( AreaHeightState src ) {

			// A null ROI stays null; otherwise the ROI is cloned, so the two states do not share
			// one ROI.
			this.roi = ( src.roi == null ) ? (IRoi)null : src.roi.Clone();
		}

		public void Write( SettingsWrapper settings ) {
			settings.AreaHeight_ResultLabelVisible = this.measurementResultLabelVisible;
			settings.AreaHeight_ResultAreaVisible = this.measurementResultAreaVisible;
		}

		public void Read( SettingsWrapper settings ) {
			this.measurementResultLabelVisible = settings.AreaHeight_ResultLabelVisible;
			this.measurementResultAreaVisible = settings.AreaHeight_ResultAreaVisible;
		}
	}
}
