/*
 * Turns the reflection-intensity range command set into filter parameters. The constructor fills
 * the lower and upper limit commands from the shared settings and hooks Execute. Each Execute
 * writes the values back, converts them, and raises DoFilter with a new filter instance.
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
	/// OptoComb反射光強度レンジフィルタのコントローラクラス
	/// </summary>
	internal class OptoCombReflectionIntensityRangeFilterController : IOptoCombFilterController
	{
		private D3ViewerData data;

		private OptoCombFilterSettings settings;
		// フィルタのコマンド
		private OptoCombReflectionIntensityRangeFilterCommandSet commands;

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
		public OptoCombReflectionIntensityRangeFilterController(D3ViewerData data, OptoCombFilterSettings settings, OptoCombReflectionIntensityRangeFilterCommandSet commands)
		{
			this.data = data;
			this.settings = settings;

			this.commands = commands;
			// The limits are shown from the settings right away, so the first Execute uses them
			// unless the user changes them.
			commands.ExecuteCommand.Execute += new EventHandler(ExecuteCommand_Execute);

			this.commands.LowerLimitValueCommand.Value = (decimal)this.settings.ReflectionIntensityRangeLowerLimit;
			this.commands.UpperLimitValueCommand.Value = (decimal)this.settings.ReflectionIntensityRangeUpperLimit;
		}


		private void ExecuteCommand_Execute(object sender, EventArgs e)
		{
			UpdateSettings(settings, commands);
			OptoCombReflectionIntensityRangeFilter.Parameter param = CreateParamter(settings);
			OptoCombFilterEventArgs args = new OptoCombFilterEventArgs(new OptoCombReflectionIntensityRangeFilter(),
				EditingTypeOptoCombFilter.FilterType.ReflectionIntensityRange, param);
			// With no subscriber, the settings and the parameter are still updated and built, but
			// no filter runs.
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
		private static void UpdateSettings(OptoCombFilterSettings settings, OptoCombReflectionIntensityRangeFilterCommandSet commands)
		{
			// The settings keep the values from DisplayValue as they are; CreateParamter treats
			// them as base-10 exponents.
			settings.ReflectionIntensityRangeLowerLimit = (float)(float)commands.LowerLimitValueCommand.DisplayValue;
			settings.ReflectionIntensityRangeUpperLimit = (float)(float)commands.UpperLimitValueCommand.DisplayValue;
		}

		/// <summary>
		/// フィルタのパラメータ作成
		/// </summary>
		/// <param name="settings">フィルタの設定値</param>
		/// <returns>フィルタのパラメータ</returns>
		private static OptoCombReflectionIntensityRangeFilter.Parameter CreateParamter(OptoCombFilterSettings settings)
		{
			OptoCombReflectionIntensityRangeFilter.Parameter p = new OptoCombReflectionIntensityRangeFilter.Parameter();
			double lower = settings.ReflectionIntensityRangeLowerLimit;
			double upper = settings.ReflectionIntensityRangeUpperLimit;
			// Each limit becomes ten to its power: lower -1 and upper 2 give 0.1 and 100. The two
			// values are converted on their own, and their order is not changed.
			lower = Math.Pow(10, lower);
			upper = Math.Pow(10, upper);
			p.LowerLimit = (float)lower;
			p.UptterLimit = (float)upper;
			return p;
		}
	}
}
