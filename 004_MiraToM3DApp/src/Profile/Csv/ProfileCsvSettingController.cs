/*
 * Runs a modal dialog for a profile result's CSV output conditions (pitch, zero-height reference
 * and graph XY output), fills it from ProfileCsvSetting, and writes the user's choices back only
 * when the dialog closes with OK. SetCondition derives the pitch range from the centre section's
 * span and the number of decimal digits. It derives the optional base height range, in raw units,
 * from the profile's minimum and maximum average heights. The optional height can also be picked
 * on a chart in a nested ProfileCsvOptionalBaseHeightController dialog. The form is released in a
 * finally block and again by Dispose.
 */
using System;
using System.Text;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Special;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Profile.Csv
{
    /// <summary>
    /// プロファイル CSV 出力　条件設定コントローラー
    /// </summary>
    class ProfileCsvSettingController : IDisposable
    {
        /// <summary>
        /// ドキュメント
        /// </summary>
        private readonly D3MeasurementDocument document;

        /// <summary>
        /// プロファイル CSV 出力設定
        /// </summary>
        private readonly ProfileCsvSetting csvSetting;

        /// <summary>
        /// プロファイルチャート設定
        /// </summary>
        private readonly ProfileChartSetting chartSetting;

        /// <summary>
        /// 小数点以下桁数
        /// </summary>
        private readonly int numberOfDecimalDigits;

        /// <summary>
        /// プロファイル CSV 出力 条件設定フォーム
        /// </summary>
        private ProfileCsvSettingForm form;

        /// <summary>
        /// プロファイル測定結果
        /// </summary>
        private ProfileResult profileResult;

        /// <summary>
        /// ProfileCsvSettingController クラスの新しいインスタンスを構築します。
        /// </summary>
        /// <param name="document">ドキュメント</param>
        /// <param name="csvSetting">プロファイル CSV 出力設定</param>
        /// <param name="chartSetting">プロファイルチャート設定</param>
        /// <param name="numberOfDecimalDigits">小数点以下桁数</param>
        public ProfileCsvSettingController(D3MeasurementDocument document, ProfileCsvSetting csvSetting, ProfileChartSetting chartSetting, int numberOfDecimalDigits)
        {
            this.document = document;
            this.csvSetting = csvSetting;
            this.chartSetting = chartSetting;
            // The digit count controls the rounding and the decimal places of the pitch and base
            // height fields.
            this.numberOfDecimalDigits = numberOfDecimalDigits;
        }

        #region IDisposable メンバ

        /// <summary>
        /// オブジェクトの使用しているリソースを解放します。
        /// 利用側のコードから直接呼び出す事ができます。
        /// </summary>
        
        public void Dispose()
        {
            //Formの破棄
            RelaseForm();
        }

        #endregion

        /// <summary>
        /// プロファイル CSV 出力 条件設定フォームを解放します。
        /// </summary>
        private void RelaseForm()
        {
            if (this.form != null)
            {
                this.form.Dispose();
                // Nulling the field makes a repeated release a no-op.
                this.form = null;
            }
        }

        #region イベント処理

        /// <summary>
        /// Pitch チェックボックス実行イベント処理
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void PitchCommand_Execute(object sender, EventArgs e)
        {
            // The pitch value can be edited only while the pitch option is checked.
            this.form.PitchValueCommand.Enabled = this.form.PitchCommand.Checked;
        }

        /// <summary>
        /// 0.0位置基準 チェックボックス実行イベント処理
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void BaseHeightTypeCommand_Execute(object sender, EventArgs e)
        {
            //基準高さが任意の場合
            if (this.form.BaseHeightTypeCommand.SelectedValue == ProfileCsvSettingForm.BaseHeightType.Optional)
            {
                //値を編集を有効
                this.form.OptionalBaseHeightValueCommand.Enabled = true;
                //決定ボタンを有効化
                this.form.OptionalBaseHeightSettingCommand.Enabled = true;

                // The Optional selection enables both the value field and the button that opens
                // the picker; any other selection disables both.
                return;
            }

            //値を編集を無効
            this.form.OptionalBaseHeightValueCommand.Enabled = false;
            //決定ボタンを無効化
            this.form.OptionalBaseHeightSettingCommand.Enabled = false;
        }

        /// <summary>
        /// 任意の値を設定する 実行イベント処理
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void OptionalBaseHeightSettingCommand_Execute(object sender, EventArgs e)
        {
            //CSV出力設定コントローラー
            using (ProfileCsvOptionalBaseHeightController controller = new ProfileCsvOptionalBaseHeightController(this.document, this.chartSetting, this.numberOfDecimalDigits))
            {
                //設定フォーム表示
                if (!controller.SetValue(this.profileResult))
                {
                    // If the picker is cancelled, the field keeps its current value.
                    return;
                }

                //基準高さ値の設定
                int newValue = this.profileResult.YToHeight(controller.Value);
                // The picked Y value is turned into an integer raw height by YToHeight, because
                // this field holds raw values; its Minimum and Maximum come from
                // CalcOriginalValue.
                this.form.OptionalBaseHeightValueCommand.Value = newValue;
            }
        }

        #endregion
        
        /// <summary>
        /// 条件を設定します。
        /// </summary>
        /// <returns>設定が成功したら true</returns>
        public bool SetCondition(ProfileResult profileResult)
        {
            // The result is stored so that the nested picker dialog can use it.
            this.profileResult = profileResult;

            Calibration xyCalib = profileResult.XYCalibration;
            Calibration yCalib = profileResult.ZCalibration;
            SectionData centerSection = profileResult.CenterSection;
            // mag is the number of decimal places used for rounding and for both numeric fields.
            int mag = numberOfDecimalDigits; //小数レベル

            this.form = M3DFactory.Instance.CreateProfileCsvSettingForm();

            try
            {
                #region フォーム初期化

                this.form.XYUnit = xyCalib.UnitString; // XY単位

                this.form.HeightUnit = yCalib.UnitString; // 高さ単位

                this.form.PitchCommand.Checked = this.csvSetting.Pitch; // ピッチ

                // ピッチ値を设置
                double minValue = 1.0 / Math.Pow(10, mag);
                // minValue, set just above, is one step at the last decimal place. For example,
                // mag = 3 gives 0.001.
                double maxVlaue = 0;
                double pitchValue = 0;

                int measurementPoint1, measurementPoint2;
                // The span runs from the first entry to the last entry of XAxis when XTarget is
                // set, and of YAxis otherwise; the chosen array must not be empty.
                if (centerSection.XTarget)
                {
                    measurementPoint1 = centerSection.XAxis[0];
                    measurementPoint2 = centerSection.XAxis[centerSection.XAxis.Length - 1];
                }
                else
                {
                    measurementPoint1 = centerSection.YAxis[0];
                    measurementPoint2 = centerSection.YAxis[centerSection.YAxis.Length - 1];
                }

                // The maximum pitch is the calibrated length of the span, using the absolute
                // difference so the order of the two points does not matter. The line below rounds
                // it up at mag places, so 12.34561 with mag = 3 becomes 12.346 and the maximum
                // never falls below the true span.
                maxVlaue = xyCalib.GetCalibValue(Math.Abs(measurementPoint2 - measurementPoint1));
                //麻煩です　： .netframework4では桁丸めのmidpointroundingがないのであるから書いた
                maxVlaue = Math.Ceiling(maxVlaue * Math.Pow(10, mag)) / Math.Pow(10, mag);

                if (this.form.PitchCommand.Checked)
                {
                    // A saved pitch is converted from its stored unit to the XY unit; with pitch
                    // off, the default is the calibrated length of one index.
                    pitchValue = Calibration.Convert(this.csvSetting.PitchValue, Calibration.ParseUnit(this.csvSetting.PitchUnit), xyCalib.Unit);
                }
                else
                {
                    pitchValue = xyCalib.GetCalibValue(1);
                }

                // Rounds half away from zero at mag places; with mag = 0, 2.5 becomes 3.
                pitchValue = Math.Round(pitchValue, mag, MidpointRounding.AwayFromZero);

                this.form.PitchValueCommand.DecimalPlaces = mag; // ピッチの小数点以下桁数を设置
                this.form.PitchValueCommand.Minimum = (decimal)minValue; // ピッチの最小値を设置
                this.form.PitchValueCommand.Maximum = (decimal)maxVlaue; //ピッチの最大値を設置
                this.form.PitchValueCommand.Increment = (decimal)minValue; // ピッチの増減値
                // The value is clamped into the range from Minimum to Maximum before being
                // assigned. For example, a pitch of 0 with mag = 3 becomes 0.001.
                this.form.PitchValueCommand.Value = (decimal)Math.Min(Math.Max(pitchValue, minValue), maxVlaue);  //　ピッチ値を　ーー　有効数字を小数点以下桁数まで設定
                this.form.PitchValueCommand.Enabled = this.form.PitchCommand.Checked;

                var heightOffSet = this.csvSetting.HeightOffset;
                // The stored offset type is mapped onto the checkbox and the radio selection; None
                // leaves the type selection at the form's default.
                switch (heightOffSet)
                {
                    case ProfileCsvSetting.HeightOffsetType.None:
                        this.form.BaseHeightCommand.Checked = false;
                        break;
                    case ProfileCsvSetting.HeightOffsetType.Min:
                        this.form.BaseHeightCommand.Checked = true;
                        this.form.BaseHeightTypeCommand.SelectedValue=ProfileCsvSettingForm.BaseHeightType.Minimum;
                        break;
                    case ProfileCsvSetting.HeightOffsetType.Optional:
                        this.form.BaseHeightCommand.Checked = true;
                        this.form.BaseHeightTypeCommand.SelectedValue = ProfileCsvSettingForm.BaseHeightType.Optional;
                        break;
                }


                #region 

                // The raw minimum and maximum average heights set the limits of the optional base
                // height field.
                int minHeightValue = yCalib.CalcOriginalValue(profileResult.MinAverageHeight);
                int maxHeightValue = yCalib.CalcOriginalValue(profileResult.MaxAverageHeight);


                // The optional height field steps by one raw unit.
                int minUnit = 1;//height増減量は1();

                //基準高さ値を設定する
                int newOptionalHeightValue;
                // For Optional, the saved offset is converted from its stored unit to the Z unit
                // and then to a raw value; otherwise the field starts at the minimum raw height.
                if (this.form.BaseHeightTypeCommand.SelectedValue == ProfileCsvSettingForm.BaseHeightType.Optional)
                {
                    double tmpHeightValue;
                    tmpHeightValue = Calibration.Convert(this.csvSetting.OptionalHeightOffsetValue,
                                                                    Calibration.ParseUnit(this.csvSetting.OptionialHeightOffsetUnit),
                                                                     yCalib.Unit);
                    newOptionalHeightValue = yCalib.CalcOriginalValue(tmpHeightValue);
                }
                else
                {
                    newOptionalHeightValue = minHeightValue;
                }

                // The field receives the Z calibration's slope and intercept along with raw limits
                // and step.
                this.form.OptionalBaseHeightValueCommand.SetCoefficient(yCalib.Slope, yCalib.Intercept);
                this.form.OptionalBaseHeightValueCommand.DecimalPlaces = mag;
                this.form.OptionalBaseHeightValueCommand.Minimum = minHeightValue;
                this.form.OptionalBaseHeightValueCommand.Maximum = maxHeightValue;
                this.form.OptionalBaseHeightValueCommand.Increment = minUnit;
                // The starting value is clamped into the raw range, so a saved offset outside the
                // current profile's heights falls back to the nearest limit.
                this.form.OptionalBaseHeightValueCommand.Value = Math.Min(Math.Max(newOptionalHeightValue, minHeightValue), maxHeightValue);

                //情報表示
                if (this.form.BaseHeightTypeCommand.SelectedValue == ProfileCsvSettingForm.BaseHeightType.Optional)
                {
                    // Enabled states are set here directly, because the handlers below are
                    // attached only after the initial values have been assigned.
                    this.form.OptionalBaseHeightValueCommand.Enabled = true;
                    this.form.OptionalBaseHeightSettingCommand.Enabled = true;
                }
                else
                {
                    this.form.OptionalBaseHeightValueCommand.Enabled = false;
                    this.form.OptionalBaseHeightSettingCommand.Enabled = false;
                }

                this.form.OutputGraphXYCommand.Checked = this.csvSetting.OutputGraphXY;

                // CSV設定フォームイベント登録
                this.form.PitchCommand.Execute += PitchCommand_Execute;
                // These handlers are attached after the initial Checked and SelectedValue
                // assignments, so those assignments do not invoke them.
                this.form.BaseHeightTypeCommand.Execute += BaseHeightTypeCommand_Execute;
                this.form.OptionalBaseHeightSettingCommand.Execute += OptionalBaseHeightSettingCommand_Execute;

                #endregion

                #endregion

                #region フォーム表示

                //条件設定フォーム表示
                if (this.form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    // A cancelled dialog returns false without changing csvSetting; the finally
                    // block still releases the form.
                    return false;
                }

                #endregion

                // 設定反映
                // ピッチ
                this.csvSetting.Pitch = this.form.PitchCommand.Checked;
                // The pitch value and unit are saved only when pitch is checked; otherwise the
                // previously stored value is kept.
                if (this.form.PitchCommand.Checked)
                {
                    // The value is formatted to mag places and parsed back. For example, 0.12345
                    // with mag = 3 is saved as 0.123, together with the XY unit string.
                    double value = (double)this.form.PitchValueCommand.Value;
                    //有効数字を小数点以下桁数まで設定
                    this.csvSetting.PitchValue = double.Parse(value.ToString("F" + mag.ToString()));
                    //単位を設定
                    this.csvSetting.PitchUnit = xyCalib.UnitString;
                }

                // 0.0位置基準
                if (this.form.BaseHeightCommand.Checked)
                {
                    // A checked reference maps to Min or Optional; Optional also stores the
                    // calibrated value and the Z unit string.
                    switch (this.form.BaseHeightTypeCommand.SelectedValue)
                    {
                        case ProfileCsvSettingForm.BaseHeightType.Minimum:
                            this.csvSetting.HeightOffset =
                                ProfileCsvSetting.HeightOffsetType.Min;
                            break;
                        case ProfileCsvSettingForm.BaseHeightType.Optional:
                            this.csvSetting.HeightOffset =
                                ProfileCsvSetting.HeightOffsetType.Optional;
                            //任意の値を取得
                            int value = this.form.OptionalBaseHeightValueCommand.Value;
                            // Converts the raw integer back to a calibrated Z value for storage.
                            double modifiedValue = yCalib.GetCalibValue(value);

                            //任意の基準高さ
                            this.csvSetting.OptionalHeightOffsetValue = modifiedValue;
                            //単位
                            this.csvSetting.OptionialHeightOffsetUnit = yCalib.UnitString;
                            break;
                    }
                }
                else
                {
                    // An unchecked reference saves None whatever the radio selection is.
                    this.csvSetting.HeightOffset = ProfileCsvSetting.HeightOffsetType.None;
                }

                // The graph XY output option is copied back unconditionally.
                this.csvSetting.OutputGraphXY = this.form.OutputGraphXYCommand.Checked;

                // 設定成功
                return true;
            }
            finally
            {
                // Formの破棄
                RelaseForm();
            }
        }
    }
}
