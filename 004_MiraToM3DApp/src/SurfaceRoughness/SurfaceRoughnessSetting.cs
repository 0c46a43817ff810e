using MiraTo.M3DApp.Common.AreaMeasurement;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.SurfaceRoughness
{
	/// <summary>
	/// 面粗さ測定の設定 (結果エリアと選択エリアの描画設定)
	/// </summary>
	public class SurfaceRoughnessSetting
	{
		private readonly AreaDrawingSetting resultArea = new AreaDrawingSetting();
		private readonly AreaDrawingSetting selectedArea = new AreaDrawingSetting();

		public AreaDrawingSetting ResultAreaDrawing
		{
			get { return resultArea; }
		}

		public AreaDrawingSetting SelectedAreaDrawing
		{
			get { return selectedArea; }
		}

		/// <summary>
		/// SettingsWrapper holds one set of area drawing values, the area-height ones; the
		/// surface-roughness areas are drawn with them.
		/// </summary>
		public void Reload(SettingsWrapper setting)
		{
			resultArea.BackColor = setting.AreaHeight_ResultBackColor;
			resultArea.LineColor = setting.AreaHeight_ResultLineColor;
			resultArea.LineWidth = setting.AreaHeight_ResultLineWidth;
			selectedArea.BackColor = setting.AreaHeight_SelectedBackColor;
			selectedArea.LineColor = setting.AreaHeight_SelectedLineColor;
			selectedArea.LineWidth = setting.AreaHeight_SelectedLineWidth;
		}

		/// <summary>
		/// The values read in Reload belong to the area-height setting, which saves them; nothing
		/// changes them here, so nothing is written back.
		/// </summary>
		public void Save(SettingsWrapper setting)
		{
		}

		public void Copy(SurfaceRoughnessSetting src)
		{
			resultArea.Copy(src.resultArea);
			selectedArea.Copy(src.selectedArea);
		}
	}
}
