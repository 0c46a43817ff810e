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
		/// SettingsWrapper に面粗さの値は無いので、描画設定は今の値のまま。
		/// </summary>
		public void Reload(SettingsWrapper setting)
		{
		}

		/// <summary>
		/// SettingsWrapper に面粗さの値は無いので、保存する値は無い。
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
