/*
 * Runs a modal dialog in which the user picks a base height on a plot of a profile's average
 * heights, using either a point tool or a line tool, and then exposes the picked value. SetValue
 * builds the form, the chart control, the chart operator, the mouse operation and both tools, then
 * blocks in ShowDialog. While the dialog is open, form_Shown plots the series, fits the axes and
 * activates the tool chosen by the form's operation type. The active tool's ValueChanged event
 * updates the value, the value text and the accept button, and switching the method or pressing
 * clear resets all three. SetValue returns true only when the dialog closes with OK. Dispose
 * releases the chart operator, the form and the plotted line.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Special;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace MiraTo.M3DApp.Profile.Csv
{
    /// <summary>
    /// COV設定　任意の基準高さ値　設定 コントローラ
    /// </summary>
    internal class ProfileCsvOptionalBaseHeightController : IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// プロファイルチャート設定
        /// </summary>
        private readonly ProfileChartSetting chartSetting;

        /// <summary>
        /// 小数点以下桁数
        /// </summary>
        private readonly int numberOfDecimalDigits;

        /// <summary>
        /// ドキュメント
        /// </summary>
        private readonly D3MeasurementDocument document;

        /// <summary>
        /// プロファイル測定結果
        /// </summary>
        private ProfileResult profileResult;

        /// <summary>
        /// COV設定　任意の基準高さ値　設定 フォーム
        /// </summary>
        private ProfileCsvBaseHeightSettingForm form;

        /// <summary>
        /// プロファイルチャート操作
        /// </summary>
        private ProfileChartOperator chartOperator;

        /// <summary>
        /// プロファイルチャートコントロール
        /// </summary>
        private M3DProfileChartControl profileChartControl;

        /// <summary>
        /// 図形操作マネージャー
        /// </summary>
        private M3DControlOperationManager chartOperationManager;

        /// <summary>
        /// 指定起点ツール
        /// </summary>
        private IProfileCsvOptionalBaseHeightTool pointTool;

        /// <summary>
        /// 指定直線ツール
        /// </summary>
        private IProfileCsvOptionalBaseHeightTool lineTool;

        /// <summary>
        /// ツール
        /// </summary>
        private IProfileCsvOptionalBaseHeightTool activeTool;

        /// <summary>
        /// プロファイル直線
        /// </summary>
        private BaseLine line;

        /// <summary>
        /// 値
        /// </summary>
        private double value;

        #endregion

        #region 定数

        /// <summary>
        /// 点のサイズ
        /// </summary>
        private static readonly Size PointSize = new Size(5, 5);

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ProfileCsvOptionalBaseHeightController クラスの新しいインスタンスを構築します。
        /// </summary>
        /// <param name="document">ドキュメント</param>
        /// <param name="chartSetting">プロファイルチャート設定</param>
        /// <param name="numberOfDecimalDigits">小数点以下の桁数</param>
        public ProfileCsvOptionalBaseHeightController(D3MeasurementDocument document, ProfileChartSetting chartSetting, int numberOfDecimalDigits)
        {
            this.document = document;
            this.chartSetting = chartSetting;
            // The digit count sets how many decimal places the value text shows.
            this.numberOfDecimalDigits = numberOfDecimalDigits;
        }

        #endregion

        #region IDisposable 実装

        /// <summary>
        /// オブジェクトの使用しているリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // プロファイルチャート操作破棄
            if (chartOperator != null)
            {
                chartOperator.Dispose();
                // Each field is nulled after it is released, so a second call to Dispose skips it.
                chartOperator = null;
            }

            // フォーム破棄
            if (this.form != null)
            {
                this.form.Dispose();
                this.form = null;
            }
            
            // 直線破棄
            if (this.line != null)
            {
                // The line is created in form_Shown, so it stays null if the form was never shown.
                this.line.Dispose();
                this.line = null;
            }
        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// 値を取得します。
        /// </summary>
        public double Value
        {
            get
            {
                return value;
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 値を設定します。
        /// </summary>
        /// <returns>設定が成功したら true</returns>
        public bool SetValue(ProfileResult profileResult)
        {
            this.profileResult = profileResult;

            // The form is kept both in the field and in a local variable; the local variable is
            // the one the finally block disposes.
            ProfileCsvBaseHeightSettingForm form = this.form = M3DFactory.Instance.CreateProfileCsvBaseHeightSettingForm();

            try
            {
                // 値クリア
                ClearValue();

                // プロファイルチャートコントロール
                profileChartControl = new M3DProfileChartControl(this.form.Chart);
                // Axis label fonts follow the scaled chart font. The size is cast to int, which
                // truncates it, so 9.75 becomes 9.
                Font viewFont = M3DApplicationScale.ScaleFont(chartSetting.Font);
                profileChartControl.VerticalAxis.Labels.Font.Name = viewFont.Name;
                profileChartControl.VerticalAxis.Labels.Font.Size = (int)viewFont.Size;
                profileChartControl.HorizontalAxis.Labels.Font.Name = viewFont.Name;
                profileChartControl.HorizontalAxis.Labels.Font.Size = (int)viewFont.Size;


                // 測定点拡大
                form.MagnifyCommand.Execute += MagnifyCommand_Execute;
                // 測定点縮小
                form.ReduceCommand.Execute += ReduceCommand_Execute;
                // 最適化
                form.OptimizeCommand.Execute += OptimizeCommand_Execute;
                // 原寸比率
                form.OriginalRatioCommand.Execute += OriginalRatioCommand_Execute;
                // 設定方法
                form.OperationTypeCommand.Execute += OperationTypeCommand_Execute;
                // 消去
                form.LineClearCommand.Execute += LineClearCommand_Execute;
                // フォーム表示
                form.Shown += form_Shown;

                // プロファイルチャート操作
                using (ProfileChartOperator chartOperator = this.chartOperator = new ProfileChartOperator(this.document, form.Chart))
                {
                    // プロファイルCSV　設定点情報チャートマウス操作
                    ProfileCsvChartMouseOperation profileCsvChartMouseOperation = new ProfileCsvChartMouseOperation(form.Chart, form.FollowCursor, this.chartOperator, form.OriginalRatioCommand);

                    // 図形操作マネージャー
                    this.chartOperationManager = new M3DControlOperationManager(form.Chart);
                    // From here on, mouse input on the dialog's chart is handled by the CSV mouse
                    // operation.
                    this.chartOperationManager.SetOperation(profileCsvChartMouseOperation);

                    // The chart operator is given the result being edited.
                    chartOperator.CurrentProfileResult = this.profileResult;

                    // 指定起点ツール
                    this.pointTool = new ProfileCsvPointTool(this.profileChartControl, this.profileResult, profileCsvChartMouseOperation);
                    // 指定直線ツール
                    this.lineTool = new ProfileCsvLineTool(this.profileChartControl, this.profileResult, profileCsvChartMouseOperation, this.form.LineClearCommand);

                    // 消去ボタン無効
                    this.form.LineClearCommand.Enabled = false;

                    // フォーム表示
                    if (this.form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        // Returning here still runs both the using disposal and the finally block.
                        return false;
                    }
                }
            }
            finally
            {
                // アクティブツール破棄
                if(this.activeTool != null)
                {
                    // The active tool is deactivated and its handler removed however SetValue
                    // exits, including when an exception is thrown.
                    this.activeTool.Uninitialize();
                    this.activeTool.ValueChanged -= activeTool_ValueChanged;
                    this.activeTool = null;
                }
                // 図形操作マネージャー破棄
                if (this.chartOperationManager != null)
                {
                    // Passing null detaches the mouse operation from the dialog's chart.
                    this.chartOperationManager.SetOperation(null);
                }
                
                // フォーム破棄
                if(form != null)
                {
                    // Disposes the dialog's form through the local reference.
                    form.Dispose();
                }
            }

            // 値
            return true;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 値クリア
        /// </summary>
        private void ClearValue()
        {
            // NaN marks that no value has been picked, and accept is disabled so the dialog cannot
            // be accepted without a value.
            this.value = Double.NaN;
            this.form.ValueText = "";
            this.form.AcceptEnabled = false;
        }

        #endregion

        #region イベント

        #region フォームイベント

        /// <summary>
        /// フォーム表示イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void form_Shown(object sender, EventArgs e)
        {
            // 直線
            this.line = M3DProperties.AppProperties.M3DConfig.ProfileConfig.ChartLineStyle.CreateLine();
            this.line.LinePen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(chartSetting.LineWidth);
            // The series is created from the configured chart line style and added to the dialog's
            // chart before any points are plotted.
            this.form.Chart.Series.Add(this.line);
            
            this.line.LinePen.Color = Color.Navy;

            // BeginUpdate batches the point additions, and EndUpdate in the finally block closes
            // the batch even if one addition fails.
            this.line.BeginUpdate();

            try
            {
                // The loop runs over the length of HeightList but reads AveHeightList, so
                // AveHeightList must be at least as long. Each point is the average height plotted
                // at its index's X.
                for (int i = 0; i < this.profileResult.HeightList.Length; i++)
                {
                    // プロット
                    this.line.Add(this.profileResult.IndexToX(i), this.profileResult.AveHeightList[i]);
                }

                this.line.LinePen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(chartSetting.LineWidth);
            }
            finally
            {
                this.line.EndUpdate();
            }

            // 測定界面最適化を行う
            form.OptimizeCommand.PerformClick();

            form.Refresh();

            // 初期ツール初期化
            InitailizeTool();
        }

        #endregion

        #region コマンドイベント

        /// <summary>
        /// 測定点拡大イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void MagnifyCommand_Execute(object sender, EventArgs e)
        {
            // 6/5倍に拡大
            chartOperator.Magnify(1.20);
            // A factor of 1.20 magnifies by 6/5, after which the view follows the profile line;
            // reducing does not follow the line.
            chartOperator.ChaseProfileLine();
        }

        /// <summary>
        /// 測定点縮小イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void ReduceCommand_Execute(object sender, EventArgs e)
        {
            // 5/6倍に縮小
            chartOperator.Magnify(1.0 / 1.20);
        }

        /// <summary>
        /// グラフを最適化
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void OptimizeCommand_Execute(object sender, EventArgs e)
        {
            // グラフ軸を初期化する
            chartOperator.InitializeAxesRange(form.OriginalRatioCommand.Checked);
        }

        /// <summary>
        /// 原寸比率変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void OriginalRatioCommand_Execute(object sender, EventArgs e)
        {
            // Only switching the option on has an effect here; unchecking it leaves the axes as
            // they are.
            if (form.OriginalRatioCommand.Checked)
            {
                // 縦横比率維持
                chartOperator.LockAspectRatio();
            }
        }

        #region 設定方法イベント

        /// <summary>
        /// 設定方法イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void OperationTypeCommand_Execute(object sender, EventArgs e)
        {
            // 値クリア
            ClearValue();
            
            // ツール初期化
            InitailizeTool();
        }

        #endregion

        #region 消去イベント

        /// <summary>
        /// 消去イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void LineClearCommand_Execute(object sender, EventArgs e)
        {
            // 値クリア
            ClearValue();
        }

        #endregion

        #endregion

        #region ツールイベント

        /// <summary>
        /// 値変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void activeTool_ValueChanged(object sender, EventArgs e)
        {
            // NaNの場合はクリア
            if (double.IsNaN(activeTool.Value))
            {
                // When the tool reports NaN, the value, the text and the accept button are all
                // reset.
                ClearValue();

                return;
            }

            // 値
            this.value = activeTool.Value;

            // 値表示
            this.form.ValueText = string.Format("{0} {1}", this.value.ToString("F" + this.numberOfDecimalDigits.ToString()), profileResult.ZCalibration.UnitString);
            // 決定ボタン有効
            this.form.AcceptEnabled = true;
        }

        #endregion

        /// <summary>
        /// 初期ツール初期化
        /// </summary>
        private void InitailizeTool()
        {
            // The previous tool is unhooked before the swap so that a tool is never subscribed
            // twice.
            if (this.activeTool != null)
            {
                this.activeTool.Uninitialize();
                this.activeTool.ValueChanged -= activeTool_ValueChanged;
            }

            // Selecting Line activates the line tool; any other selection activates the point
            // tool.
            if (this.form.OperationTypeCommand.SelectedValue == ProfileCsvBaseHeightSettingForm.OperationType.Line)
            {
                this.activeTool = this.lineTool;
            }
            else
            {
                this.activeTool = this.pointTool;
            }

            // The tool is initialized before the handler is attached, so any ValueChanged event
            // raised during Initialize does not reach this controller.
            this.activeTool.Initialize();
            this.activeTool.ValueChanged += activeTool_ValueChanged;
        }

        #endregion
    }
}
