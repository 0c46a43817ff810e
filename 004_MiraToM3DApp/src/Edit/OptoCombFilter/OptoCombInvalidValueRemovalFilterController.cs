/*
 * Turns the invalid-value removal command set into filter parameters. The constructor fills the
 * commands from the shared OptoCombFilterSettings and hooks Execute. Each Execute writes the
 * command values back to the settings, builds a parameter from them and from the data's
 * calibration and log, and raises DoFilter with a new filter instance for a subscriber to run.
 * With no subscriber, the settings are updated but no filter runs.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit.OptoComb;
using MiraTo.M3DUI.Resources;

using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
	/// <summary>
	/// OptoComb無効値除去フィルタのコントローラクラス
	/// </summary>
	internal class OptoCombInvalidValueRemovalFilterController : IOptoCombFilterController
	{
		private D3ViewerData data;

		/// <summary>
		/// Shared with the caller; UpdateSettings writes into it, so the last command values stay
		/// there.
		/// </summary>
		private OptoCombFilterSettings settings;
		// フィルタのコマンド
		private OptoCombInvalidValueRemovalFilterCommandSet commands;

		/// <summary>
		/// フィルタイベント
		/// </summary>
		public event EventHandler<OptoCombFilterEventArgs> DoFilter;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">データ</param>
		/// <param name="settings">設定</param>
		/// <param name="commands">コマンド</param>
		public OptoCombInvalidValueRemovalFilterController(D3ViewerData data, OptoCombFilterSettings settings, OptoCombInvalidValueRemovalFilterCommandSet commands)
		{
			this.data = data;
			this.settings = settings;

			this.commands = commands;
			commands.ExecuteCommand.Execute += new EventHandler(ExecuteCommand_Execute);

			this.commands.FilterTypeCommand.SelectedValue = this.settings.InvalidValueRemovalFilterType;
			this.commands.FilterSizeCommand.SelectedValue = this.settings.InvalidValueRemovalFilterSize;
			this.commands.RemoveAllCommand.Checked = this.settings.InvalidValueRemovalAll;
		}


		private void ExecuteCommand_Execute(object sender, EventArgs e)
		{
			UpdateSettings(settings, commands);
			OptoCombInvalidValueRemovalFilter.Parameter param = CreateParamter(data, settings);
			OptoCombFilterEventArgs args = new OptoCombFilterEventArgs(new OptoCombInvalidValueRemovalFilter(),
				EditingTypeOptoCombFilter.FilterType.InvalidValueRemoval, param);
			if (this.DoFilter != null)
			{
				this.DoFilter(this, args);
			}
		}

		/// <summary>
		/// 設定値パラメータの更新
		/// </summary>
		/// <param name="settings">設定値格納場所</param>
		/// <param name="commands">コマンド指定値</param>
		private static void UpdateSettings(OptoCombFilterSettings settings, OptoCombInvalidValueRemovalFilterCommandSet commands)
		{
			settings.InvalidValueRemovalFilterType = commands.FilterTypeCommand.SelectedValue;
			settings.InvalidValueRemovalFilterSize = commands.FilterSizeCommand.SelectedValue;
			settings.InvalidValueRemovalAll = commands.RemoveAllCommand.Checked;
		}

		/// <summary>
		/// フィルタのパラメータ作成
		/// </summary>
		/// <param name="data">データ</param>
		/// <param name="settings">フィルタの設定値</param>
		/// <returns>フィルタのパラメータ</returns>
		private static OptoCombInvalidValueRemovalFilter.Parameter CreateParamter(D3ViewerData data, OptoCombFilterSettings settings)
		{
			OptoCombInvalidValueRemovalFilter.Parameter p = new OptoCombInvalidValueRemovalFilter.Parameter();

			BinFormatDependentData forThroughFocus = data.FormatDependentData as BinFormatDependentData;
			int kx, ky;
			// Kernel width and height in pixels come from the chosen filter size and the X and Y
			// pixel calibration.
			OptoCombFilterUtility.CaluculateFilterSize(settings.InvalidValueRemovalFilterSize,
				forThroughFocus.XCalibration, forThroughFocus.YCalibration, out kx, out ky);
			p.Kx = kx;
			p.Ky = ky;
			p.VdMin = 3;
			// The boundaries come from the log only when a log exists and top is at least bottom.
			// Otherwise the height data's range is used, so a log with top 5 and bottom 10 falls
			// back to DataMaxValue and DataMinValue.
			if (forThroughFocus.LogData != null && forThroughFocus.LogData.BoundaryTop >= forThroughFocus.LogData.BoundaryBottom)
			{
				p.BoundaryTop = forThroughFocus.LogData.BoundaryTop;
				p.BoundaryBottom = forThroughFocus.LogData.BoundaryBottom;
			}
			else
			{
				BinFormatHeightData heightData = data.ModelData.HeightData as BinFormatHeightData;
				p.BoundaryTop = heightData.DataMaxValue;
				p.BoundaryBottom = heightData.DataMinValue;
			}

			// Any filter type other than Mean is passed on as Median.
			p.FilterType = settings.InvalidValueRemovalFilterType == OptoCombInvalidValueRemovalFilterType.Mean ?
				OptoCombInvalidValueRemovalFilter.FilterType.Mean : OptoCombInvalidValueRemovalFilter.FilterType.Median;
			// The filter type and the remove-all flag come straight from the settings that
			// UpdateSettings has just written.
			p.RemoveAll = settings.InvalidValueRemovalAll;

			return p;
		}
	}
}
