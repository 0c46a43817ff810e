/*
 * Holds the drawing styles for area height results: back color, line color and line width, for
 * both the result area and the selected area. Reload and Save copy these six values to and from
 * SettingsWrapper. Clone builds a new setting with its own AreaDrawingSetting objects and copies
 * the values into them, so the clone and the source share no drawing objects.
 */
using System;
using MiraTo.M3DApp.Common.AreaMeasurement;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.AreaHeight {
	/// <summary>
	/// 面高さ測定の設定クラス
	/// </summary>
	public class AreaHeightSetting : ICloneable {
		private AreaDrawingSetting resultArea;
		private AreaDrawingSetting selectedArea;

		public AreaHeightSetting() {
			this.resultArea = new AreaDrawingSetting();
			this.selectedArea = new AreaDrawingSetting();
		}
		/// <summary>
		/// Returns the live object, so changing it changes this setting directly.
		/// </summary>
		public AreaDrawingSetting SelectedAreaDrawing {
			get { return this.selectedArea; }
		}
		public AreaDrawingSetting ResultAreaDrawing {
			get { return this.resultArea; }
		}
		public void Reload( SettingsWrapper _setting ) {
			this.resultArea.BackColor = _setting.AreaHeight_ResultBackColor;
			this.resultArea.LineColor = _setting.AreaHeight_ResultLineColor;
			this.resultArea.LineWidth = _setting.AreaHeight_ResultLineWidth;
			this.selectedArea.BackColor = _setting.AreaHeight_SelectedBackColor;
			this.selectedArea.LineColor = _setting.AreaHeight_SelectedLineColor;
			this.selectedArea.LineWidth = _setting.AreaHeight_SelectedLineWidth;
		}
		public void Save( SettingsWrapper _setting ) {
			_setting.AreaHeight_ResultBackColor = this.resultArea.BackColor;
			_setting.AreaHeight_ResultLineColor = this.resultArea.LineColor;
			_setting.AreaHeight_ResultLineWidth = this.resultArea.LineWidth;
			_setting.AreaHeight_SelectedBackColor = this.selectedArea.BackColor;
			_setting.AreaHeight_SelectedLineColor = this.selectedArea.LineColor;
			_setting.AreaHeight_SelectedLineWidth = this.selectedArea.LineWidth;
		}

		public object Clone() {
			AreaHeightSetting result = new AreaHeightSetting();
			// Copy fills the new object's own drawing settings rather than sharing the source's
			// objects.
			result.Copy( this );
			return result;
		}
		/// <summary>
		/// Both drawing objects are copied into in place, so references taken from the properties
		/// stay valid.
		/// </summary>
		public void Copy( AreaHeightSetting src ) {
			this.resultArea.Copy( src.resultArea );
			this.selectedArea.Copy( src.selectedArea );
		}
	}
}
