/*
 * Connects the partial deviation filter's commands to the shared settings and raises DoFilter with
 * a ready filter and parameter. The constructor copies the filter size, deviation multiplier and
 * repetition count from settings into the commands. Each execute writes the commands' values back
 * into settings and builds the parameter, turning the size choice into kernel widths with the X
 * and Y calibrations.
 */
using System;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.Edit.OptoComb;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断局部部偏差フィルタ編集コントローラ
    /// </summary>
    internal class OptoCombPartialDeviationFilerController : IOptoCombFilterController
    {
        private D3ViewerData data;
        private OptoCombFilterSettings settings;
        private OptoCombPartialDeviationFilterCommandSet commands;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public OptoCombPartialDeviationFilerController(D3ViewerData data, OptoCombFilterSettings settings, OptoCombPartialDeviationFilterCommandSet commands)
        {
            this.data = data;
            this.settings = settings;
            this.commands = commands;
            this.commands.ExecuteCommand.Execute += ExecuteCommand_Execute;

            // 値を設定
            this.commands.FilterSizeCommand.SelectedValue = this.settings.DeviationFilterSize;
            this.commands.DeviationValueCommand.Value = (decimal)this.settings.DeviationValue;
            this.commands.RepetationCommand.Value = (decimal)this.settings.DeviationNumOfRepetaion;
        }

        /// <summary>
        /// フィルタを行った場合発生します。
        /// </summary>
        public event EventHandler<OptoCombFilterEventArgs> DoFilter;

        /// <summary>
        /// 局部部偏差フィルタを行った場合呼ばれる。
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント引数</param>
        private void ExecuteCommand_Execute(object sender, EventArgs e)
        {
            // Settings are updated first because CreateParamter reads only from settings, never
            // from the commands.
            UpdateSettings(settings, commands);
            OptoCombPartialDeviationFilter.Parameter partialDeviationParameter = CreateParamter(data, settings);

            OptoCombFilterEventArgs args = new OptoCombFilterEventArgs(new OptoCombPartialDeviationFilter(), EditingTypeOptoCombFilter.FilterType.PartialDeviation, partialDeviationParameter);

            // With no subscriber nothing runs, although settings have already been updated.
            if (DoFilter != null)
            {
                DoFilter(this, args);
            }
        }

        #region 関数

        /// <summary>
        /// 光切断フィルタ設定更新する。
        /// </summary>
        /// <param name="settings">光切断フィルタ設定</param>
        /// <param name="commands">光切断フィルタコマンドセット</param>
        private static void UpdateSettings(OptoCombFilterSettings settings, OptoCombPartialDeviationFilterCommandSet commands)
        {
            settings.DeviationFilterSize = commands.FilterSizeCommand.SelectedValue;
            settings.DeviationValue = (float)commands.DeviationValueCommand.DisplayValue;
            // The int cast truncates DisplayValue, so a displayed 2.9 becomes 2.
            settings.DeviationNumOfRepetaion = (int)commands.RepetationCommand.DisplayValue;
        }

        /// <summary>
        /// 光切断局部部偏差フィルタのパラメータを作る
        /// </summary>
        /// <param name="data">D3ビューワデータ</param>
        /// <param name="settings">光切断フィルタ設定</param>
        /// <returns>光切断局部部偏差フィルタパラメータ</returns>
        private static OptoCombPartialDeviationFilter.Parameter CreateParamter(D3ViewerData data, OptoCombFilterSettings settings)
        {
            OptoCombPartialDeviationFilter.Parameter partialDeviationParameter = new OptoCombPartialDeviationFilter.Parameter();

            BinFormatDependentData dependentData = data.FormatDependentData as BinFormatDependentData;

            int kX, kY;
            // XCalibration and YCalibration serve as pixel pitch and line pitch. Example: Size7x7
            // with X 1.0 and Y 2.0 gives kX 7 and kY = round(3.5) = 4. An undefined size throws
            // ArgumentException out of the execute handler.
            OptoCombFilterUtility.CaluculateFilterSize(settings.DeviationFilterSize, dependentData.XCalibration, dependentData.YCalibration, out kX, out kY);

            partialDeviationParameter.Kx = kX;
            partialDeviationParameter.Ky = kY;
            // The minimum valid point count is fixed at 3 and is not taken from settings.
            partialDeviationParameter.VdMin = 3;

            partialDeviationParameter.FSig = settings.DeviationValue;
            partialDeviationParameter.NumOfRepetation = settings.DeviationNumOfRepetaion;

            return partialDeviationParameter;
        }
        #endregion
    }
}
