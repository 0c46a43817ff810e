/*
 * Connects the Gaussian filter's dialog commands to the shared settings and to the filter itself.
 * The constructor shows the stored sigma X, derives sigma Y from it with the X/Y calibration
 * ratio, and keeps Y in step whenever X is executed. When the execute command fires, the X value
 * is saved to settings and a parameter is built with both sigmas and the height boundaries. A new
 * OptoCombGaussianFilter is then handed out through DoFilter for the parent controller to run.
 */
using System;
using MiraTo.D3Viewer.Core;
using Logging;
using MiraTo.M3DUI.Edit.OptoComb;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断ガウシアンフィルタ編集コントローラ
    /// </summary>
    internal class OptoCombGaussianFilerController : IOptoCombFilterController
    {
        private D3ViewerData data;
        private OptoCombFilterSettings settings;
        private OptoCombGaussianFilterCommandSet commands;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public OptoCombGaussianFilerController(D3ViewerData data, OptoCombFilterSettings settings, OptoCombGaussianFilterCommandSet commands)
        {
            {
                this.data = data;
                this.settings = settings;
                this.commands = commands;
                this.commands.ExecuteCommand.Execute += ExecuteCommand_Execute;

                // Taken once here and captured by the handler below. A FormatDependentData that is
                // not BinFormatDependentData gives null, and the Y calculation then throws.
                BinFormatDependentData dependentData = this.data.FormatDependentData as BinFormatDependentData;

                // フィルターサイズには連動
                this.commands.FilterSizeXValueCommand.Value = (decimal)this.settings.GaussianSigmaX;
                // Y is computed from DisplayValue rather than from the settings value, so it
                // matches what the X command shows after the assignment above.
                this.commands.FilterSizeYValueCommand.Value = (decimal)CalculateFilterSizeY((float)this.commands.FilterSizeXValueCommand.DisplayValue, dependentData);
                // Only the Y display changes here; settings change only when the filter is
                // executed.
                this.commands.FilterSizeXValueCommand.Execute += (sender, e) =>
                {
                    this.commands.FilterSizeYValueCommand.Value = (decimal)CalculateFilterSizeY((float)this.commands.FilterSizeXValueCommand.DisplayValue, dependentData);
                };
            }
        }

        /// <summary>
        /// フィルタを行った場合発生します。
        /// </summary>
        public event EventHandler<OptoCombFilterEventArgs> DoFilter;

        /// <summary>
        /// ガウシアンフィルタを行った場合呼ばれる。
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント引数</param>
        private void ExecuteCommand_Execute(object sender, EventArgs e)
        {
            UpdateSettings(settings, commands);
             OptoCombGaussianFilter.Parameter gaussianParameter = CreateParamter(data, settings);

            OptoCombFilterEventArgs args = new OptoCombFilterEventArgs(new OptoCombGaussianFilter(), EditingTypeOptoCombFilter.FilterType.Gaussian, gaussianParameter);

            // With no subscriber, executing only updates settings.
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
        private static void UpdateSettings(OptoCombFilterSettings settings, OptoCombGaussianFilterCommandSet commands)
        {
            settings.GaussianSigmaX = (float)commands.FilterSizeXValueCommand.DisplayValue;
        }

        /// <summary>
        /// 光切断ガウシアンフィルタのパラメータを作る
        /// </summary>
        /// <param name="data">D3ビューワデータ</param>
        /// <param name="settings">光切断フィルタ設定</param>
        /// <returns>光切断ガウシアンフィルタパラメータ</returns>
        private static OptoCombGaussianFilter.Parameter CreateParamter(D3ViewerData data, OptoCombFilterSettings settings)
        {
            OptoCombGaussianFilter.Parameter gaussianParameter = new OptoCombGaussianFilter.Parameter();

            BinFormatDependentData dependentData = data.FormatDependentData as BinFormatDependentData;

            gaussianParameter.SigmaX = settings.GaussianSigmaX;
            // SigmaY is recomputed from the saved X instead of being read from the Y command, so
            // both sigmas always follow the same ratio.
            gaussianParameter.SigmaY = CalculateFilterSizeY(settings.GaussianSigmaX, dependentData);

            // Log boundaries are used only when present and ordered with top >= bottom; otherwise
            // the height data's actual max and min are used. Example: a log top of 50 and bottom
            // of 10 is used as is, while top 10 and bottom 50 falls back to the data range.
            if (dependentData.LogData != null
                && dependentData.LogData.BoundaryTop >= dependentData.LogData.BoundaryBottom)
            {
                gaussianParameter.BoundaryTop = dependentData.LogData.BoundaryTop;
                gaussianParameter.BoundaryBottom = dependentData.LogData.BoundaryBottom;
            }
            else
            {
                BinFormatHeightData heightData = data.ModelData.HeightData as BinFormatHeightData;
                gaussianParameter.BoundaryTop = heightData.DataMaxValue;
                gaussianParameter.BoundaryBottom = heightData.DataMinValue;
            }

            return gaussianParameter;
        }

        /// <summary>
        /// X軸の較正値と同じ比率のY軸の較正値を演算する
        /// </summary>
        /// <param name="filterSizeX">フィルタの分散X座標</param>
        /// <param name="dependentData">光切断の３Ｄ測定単位のデータ</param>
        /// <returns>フィルタの分散Y座標</returns>
        private static float CalculateFilterSizeY(float filterSizeX, BinFormatDependentData dependentData)
        {
            // Example: X of 3, X calibration 0.5 and Y calibration 1.5 gives 3*0.5/1.5 = 1.
            return (float)filterSizeX * dependentData.XCalibration / dependentData.YCalibration;
        }
        #endregion
    }
}
