/*
 * Keeps three visibility switches for relative-point results, one each for the label, the figure
 * and the point, and moves them to and from the application settings wrapper. All three start
 * false until Read or Copy sets them. Write and Read use the same three entries, so a Write
 * followed by a Read gives back the same state. Copy takes all three values from another instance.
 */
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	/// <summary>
	/// 相対位置の表示状態を管理するクラス
	/// </summary>
	public class RelativePointState
	{
		bool measurementResultLabelVisible;
		bool measurementResultFigureVisible;
		bool measurementResultPointVisible;

		/// <summary>
		/// 
		/// </summary>
		public bool MeasurementResultLabelVisible
		{
			get { return measurementResultLabelVisible; }
			set { measurementResultLabelVisible = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public bool MeasurementResultFigureVisible
		{
			get { return measurementResultFigureVisible; }
			set { measurementResultFigureVisible = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public bool MeasurementResultPointVisible
		{
			get { return measurementResultPointVisible; }
			set { measurementResultPointVisible = value; }
		}

		/// <summary>
		/// 指定した値をコピー
		/// </summary>
		/// <param name="src"></param>
		public void Copy(RelativePointState src)
		{
			// Reads the source's fields directly, so src must not be null.
			this.measurementResultLabelVisible = src.measurementResultLabelVisible;
			this.measurementResultFigureVisible = src.measurementResultFigureVisible;
			this.measurementResultPointVisible = src.measurementResultPointVisible;
		}
		#region ApplictionProperties
		/// <summary>
		/// セッティングファイルに書き込む
		/// </summary>
		/// <param name="settings"></param>
		public void Write(SettingsWrapper settings)
		{
			settings.RelativePoint_ResultLabelVisible = measurementResultLabelVisible;
			settings.RelativePoint_ResultFigureVisible = measurementResultFigureVisible;
			settings.RelativePoint_ResultPointVisible = measurementResultPointVisible;
		}
	   
		/// <summary>
		/// 設定ファイルから設定
		/// </summary>
		/// <param name="settings"></param>
		public void Read(SettingsWrapper settings)
		{
			measurementResultLabelVisible = settings.RelativePoint_ResultLabelVisible;
			measurementResultFigureVisible = settings.RelativePoint_ResultFigureVisible;
			measurementResultPointVisible = settings.RelativePoint_ResultPointVisible;
		}
		#endregion
	}
}
