/*
 * Runs a modal dialog that edits three settings objects for a profile chart: chart, cursor and
 * extended profile. DoSetup keeps the objects and the measurement document, fills the form from
 * them, and records the starting range values. It then wires every editing control so that any
 * edit enables Apply, and shows the dialog. Apply and OK first check that each axis has max
 * greater than min. They then build fresh settings from the form and copy them into the held
 * objects, so the caller sees the changes through its own references. Range values are shown in
 * the document's calibration units and stored in nanometres.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイル 描画情報　調整
    /// </summary>
    class ProfileChartSettingCtrler
    {
        private ProfileChartSetting chartSetting;	//プロファイルチャートの設定
        private ProfileCursorSetting cursorSetting;	//プロファイルカーソルの設定
        private ExtendProfileSetting extendSetting;	//拡張プロファイルの設定
        /// <summary>
        /// Supplies the calibration units for range conversion and the model sizes used for default
        /// ranges and step increments.
        /// </summary>
        private D3MeasurementDocument document;

        /// <summary>
        /// Set only while DoSetup is running; every handler reaches the controls through it.
        /// </summary>
        private ProfileChartSettingForm form;
        private IExtendProfileType[] extendProfileTypes;

        public ProfileChartSettingCtrler(IExtendProfileType[] extendProfileTypes)
        {
            this.extendProfileTypes = extendProfileTypes;
        }

        /// <summary>
        /// Blocks until the dialog closes; the three settings objects are changed in place by Apply
        /// or OK, never replaced.
        /// </summary>
        public void DoSetup(ProfileChartSetting _chartSetting, ProfileCursorSetting _cursorSetting,
            ExtendProfileSetting _extendSetting, D3MeasurementDocument _document)
        {
            chartSetting = _chartSetting;
            cursorSetting = _cursorSetting;
            extendSetting = _extendSetting;
            document = _document;

            // The using block disposes the form after ShowDialog returns; the form is also stored
            // in the field so the event handlers can reach it.
            using (form = M3DFactory.Instance.CreateProfileChartSettingForm())
            {
                //フォント設定
                FontAlias[] alias = AppProperties.FontAliases;
                form.FontControl.FontComboBox.Alias = alias;
                form.LabelFontControl.FontComboBox.Alias = alias;

                //レンジ設定
                form.VerticalMinUpDown.Minimum = decimal.MinValue;
                form.VerticalMinUpDown.Maximum = decimal.MaxValue;
                form.VerticalMaxUpDown.Minimum = decimal.MinValue;
                form.VerticalMaxUpDown.Maximum = decimal.MaxValue;
                form.HorizontalMinUpDown.Minimum = decimal.MinValue;
                form.HorizontalMinUpDown.Maximum = decimal.MaxValue;
                form.HorizontalMaxUpDown.Minimum = decimal.MinValue;
                form.HorizontalMaxUpDown.Maximum = decimal.MaxValue;

                // Horizontal values use the document's Calibration unit and vertical values use
                // GCalibration, matching the conversions in SetRangeValuesToForm and
                // GenerateProfileChartSetting.
                form.SetUnits(document.Calibration.UnitString, document.GCalibration.UnitString);

                // Runs only after the range bounds above are opened to the full decimal range,
                // because NumericUpDown.Value throws when assigned outside Minimum..Maximum and
                // converted stored values could lie anywhere.
                SetRangeValuesToForm(chartSetting, chartSetting.RangeFirst);

                // Snapshot of the range controls as first shown, compared later by
                // CheckUpdateRange. It is taken once per dialog and Apply does not refresh it, so
                // once the range controls differ from it, every later Apply or OK also copies the
                // range.
                oldRangeSetting.LockRange = chartSetting.LockRange;
                oldRangeSetting.VerticalMinUpDown = form.VerticalMinUpDown.Value;
                oldRangeSetting.VerticalMaxUpDown = form.VerticalMaxUpDown.Value;
                oldRangeSetting.HorizontalMinUpDown = form.HorizontalMinUpDown.Value;
                oldRangeSetting.HorizontalMaxUpDown = form.HorizontalMaxUpDown.Value;

                //その他設定
                SetBasicValuesToForm(chartSetting, cursorSetting);
                SetExtendValuesToForm(extendSetting);

                // Step sizes follow the model extent: vertical up-downs use ZSize and horizontal
                // ones use the larger of XSize and YSize, matching the axes of
                // SetRangeDefaultValues.
                double xy = Math.Max(document.Data.ModelData.XSize, document.Data.ModelData.YSize);
                double z = document.Data.ModelData.ZSize;
                form.VerticalMinUpDown.Increment = MathUtility.GetIncrement(z);
                form.VerticalMaxUpDown.Increment = MathUtility.GetIncrement(z);
                form.HorizontalMinUpDown.Increment = MathUtility.GetIncrement(xy);
                form.HorizontalMaxUpDown.Increment = MathUtility.GetIncrement(xy);

                //コマンド登録
                form.LockRageCheckBox.CheckedChanged += this.Form_ValueChanged;
                new TextChangeWatcher(form.VerticalMinUpDown).TextChanged += this.Form_ValueChanged;
                new TextChangeWatcher(form.VerticalMaxUpDown).TextChanged += this.Form_ValueChanged;
                new TextChangeWatcher(form.HorizontalMinUpDown).TextChanged += this.Form_ValueChanged;
                new TextChangeWatcher(form.HorizontalMaxUpDown).TextChanged += this.Form_ValueChanged;
                form.ChartLineWidthUpDown.ValueChanged += this.Form_ValueChanged;
                form.FontControl.FontComboBox.SelectedIndexChanged += this.Form_ValueChanged;
                form.FontControl.SizeNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.LabelFontControl.FontComboBox.SelectedIndexChanged += this.Form_ValueChanged;
                form.LabelFontControl.SizeNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.PaintComparisonAreaCheckBox.CheckedChanged += this.Form_ValueChanged;
                form.ComparisonUpperAreaColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.ComparisonUpperAreaAlphaCommand.Execute += this.Form_ValueChanged;
                form.ComparisonLowerAreaColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.ComparisonLowerAreaAlphaCommand.Execute += this.Form_ValueChanged;

                form.VerticalCursorColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.HorizontalCursorColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.StepHighBaseSectionColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.StepHighMeasureSectionColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.Width1ColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.Width2ColorComboBox.ValueChanged += this.Form_ValueChanged;

                form.LineColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.LineWidthNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.LineStyleComboBox.SelectedIndexChanged += this.Form_ValueChanged;
                form.AngleColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.AngleWidthNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.AngleStyleComboBox.SelectedIndexChanged += this.Form_ValueChanged;
                form.AngleLabelTypeComboBox.SelectedIndexChanged += this.Form_ValueChanged;
                form.CircleColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.CircleWidthNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.CircleStyleComboBox.SelectedIndexChanged += this.Form_ValueChanged;
                form.CirculalityColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.CirculalityWidthNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.CirculalityStyleComboBox.SelectedIndexChanged += this.Form_ValueChanged;
                form.IntersectionColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.IntersectionWidthNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.IntersectionSizeNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.PeakColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.PeakWidthNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.PeakSizeNumericUpDown.ValueChanged += this.Form_ValueChanged;
                form.DistanceColorComboBox.ValueChanged += this.Form_ValueChanged;
                form.DistanceWidthNumericUpDown.ValueChanged += this.Form_ValueChanged;

                form.ApplyCommand.Execute += new EventHandler(this.ApplyCommand_Execute);
                form.OKCommand.Execute += new EventHandler(this.OKCommand_Execute);
                form.DefaultCommand.Execute += new EventHandler(this.DefaultCommand_Execute);

                // Apply stays disabled until the first edit or a Default action.
                form.ApplyCommand.Enabled = false;

                //プロファイルダイアログ表示
                form.ShowDialog();
            }

            //参照を破棄
            form = null;
            // The held settings references are released after the dialog closes.
            chartSetting = null;
            cursorSetting = null;
            extendSetting = null;
        }

        /// <summary>
        /// Fills the range controls from the model itself with no calibration conversion: vertical
        /// spans Offset to Offset+ZSize, horizontal spans 0 to the larger of XSize and YSize. For
        /// example, Offset 10, ZSize 50, XSize 200 and YSize 150 give vertical 10..60 and
        /// horizontal 0..200.
        /// </summary>
        private void SetRangeDefaultValues()
        {
            form.VerticalMinUpDown.Value = (decimal)document.Data.ModelData.Offset;
            form.VerticalMaxUpDown.Value = (decimal)(document.Data.ModelData.ZSize + document.Data.ModelData.Offset);
            form.HorizontalMinUpDown.Value = 0;
            form.HorizontalMaxUpDown.Value = (decimal)Math.Max(document.Data.ModelData.XSize, document.Data.ModelData.YSize);
        }

        /// <summary>
        /// Returns when the form field has been cleared or the form disposed, so an event raised
        /// after the dialog closes touches nothing. Otherwise it forwards to the plain overload,
        /// passing e.Value as the sender.
        /// </summary>
        private void Form_ValueChanged(object sender, ValuedEventArgs<Control> e)
        {
            if (form == null || form.IsDisposed)
            {
                return;
            }
            Form_ValueChanged(e.Value, EventArgs.Empty);
        }

        /// <summary>
        /// Only marks the dialog as having unapplied edits; nothing is written to the settings
        /// until Apply or OK.
        /// </summary>
        private void Form_ValueChanged(object sender, EventArgs e)
        {
            form.ApplyCommand.Enabled = true;
        }

        /// <summary>
        /// Handles OK by committing the form the same way Apply does, but never touches the Apply
        /// button, since the dialog then closes.
        /// </summary>
        private void OKCommand_Execute(object sender, EventArgs e)
        {
            if (!CheckRange())
            {
                // Setting DialogResult back to None after the message keeps the modal dialog open,
                // so the user can correct the range.
                M3DMessageBox.Show(MessageResource.ProfileRangeError);
                form.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            // The range is copied only when CheckUpdateRange sees the Range tab selected or a
            // changed range control. Otherwise CopyWithoutRangeValue keeps the stored range and
            // RangeFirst, so edits made only on other tabs cannot overwrite it.
            if (!CheckUpdateRange(form))
            {
                chartSetting.CopyWithoutRangeValue(GenerateProfileChartSetting(form));
            }
            else
            {
                chartSetting.Copy(GenerateProfileChartSetting(form));
                // Once a range is written, RangeFirst becomes false, so the next opening shows the
                // stored nanometre values instead of model-derived defaults.
                chartSetting.RangeFirst = false;
            }
            cursorSetting.Copy(GenerateProfileCursorSetting(form));
            extendSetting.Copy(GenerateExtendProfileSetting(form));

        }

        /// <summary>
        /// Same commit path as OK. An invalid range only shows the message and returns, leaving the
        /// settings untouched and Apply still enabled.
        /// </summary>
        private void ApplyCommand_Execute(object sender, EventArgs e)
        {
            if (!CheckRange())
            {
                M3DMessageBox.Show(MessageResource.ProfileRangeError);
                return;
            }

            if (!CheckUpdateRange(form))
            {
                chartSetting.CopyWithoutRangeValue(GenerateProfileChartSetting(form));
            }
            else
            {
                chartSetting.Copy(GenerateProfileChartSetting(form));
                chartSetting.RangeFirst = false;
            }

            cursorSetting.Copy(GenerateProfileCursorSetting(form));
            extendSetting.Copy(GenerateExtendProfileSetting(form));

            // Disabled again until the next edit.
            form.ApplyCommand.Enabled = false;
        }

        /// <summary>
        /// The parameters shadow the fields of the same names, so DefaultCommand_Execute can pass
        /// freshly reset defaults through this same method.
        /// </summary>
        private void SetBasicValuesToForm(ProfileChartSetting chartSetting, ProfileCursorSetting cursorSetting)
        {
            form.ChartLineWidthUpDown.Value = chartSetting.LineWidth;
            form.FontControl.FontComboBox.SelectedFontFamily = chartSetting.Font.FontFamily;
            form.FontControl.SizeNumericUpDown.Value = (decimal)chartSetting.Font.Size;
            form.LabelFontControl.FontComboBox.SelectedFontFamily = chartSetting.DrawingSetting.LabelFont.FontFamily;
            form.LabelFontControl.SizeNumericUpDown.Value = (decimal)chartSetting.DrawingSetting.LabelFont.Size;

            form.VerticalCursorColorComboBox.Color = cursorSetting.VerticalColor;
            form.HorizontalCursorColorComboBox.Color = cursorSetting.HorizontalColor;
            form.StepHighBaseSectionColorComboBox.Color = cursorSetting.StepHighBaseColor;
            form.StepHighMeasureSectionColorComboBox.Color = cursorSetting.StepHighMeasureColor;
            form.Width1ColorComboBox.Color = cursorSetting.Width1Color;
            form.Width2ColorComboBox.Color = cursorSetting.Width2Color;

            form.PaintComparisonAreaCheckBox.Checked = chartSetting.PaintComparisonAreaBounds;
            form.ComparisonUpperAreaColorComboBox.Color = chartSetting.ComparisonUpperAreaColor;
            form.ComparisonUpperAreaAlphaCommand.SelectedValue = chartSetting.ComparisonUpperAreaAlpha;
            form.ComparisonLowerAreaColorComboBox.Color = chartSetting.ComparisonLowerAreaColor;
            form.ComparisonLowerAreaAlphaCommand.SelectedValue = chartSetting.ComparisonLowerAreaAlpha;
        }

        /// <summary>
        /// Enum styles are shown as combo indices. This relies on each combo's item order matching
        /// the DashStyle and ValueDisplayType numeric values, and GenerateExtendProfileSetting
        /// casts the index back the same way.
        /// </summary>
        private void SetExtendValuesToForm(ExtendProfileSetting setting)
        {
            form.LineColorComboBox.Color = setting.Line.Color;
            form.LineWidthNumericUpDown.Value = setting.Line.Width;
            form.LineStyleComboBox.SelectedIndex = (int)setting.Line.Style;
            form.AngleColorComboBox.Color = setting.Angle.Color;
            form.AngleWidthNumericUpDown.Value = setting.Angle.Width;
            form.AngleStyleComboBox.SelectedIndex = (int)setting.Angle.Style;
            form.AngleLabelTypeComboBox.SelectedIndex = (int)setting.AngleDisplayType;
            form.CircleColorComboBox.Color = setting.Circle.Color;
            form.CircleWidthNumericUpDown.Value = setting.Circle.Width;
            form.CircleStyleComboBox.SelectedIndex = (int)setting.Circle.Style;
            form.CirculalityColorComboBox.Color = setting.Circulality.Color;
            form.CirculalityWidthNumericUpDown.Value = setting.Circulality.Width;
            form.CirculalityStyleComboBox.SelectedIndex = (int)setting.Circulality.Style;
            form.IntersectionColorComboBox.Color = setting.Intersection.Color;
            form.IntersectionWidthNumericUpDown.Value = setting.Intersection.Width;
            form.IntersectionSizeNumericUpDown.Value = setting.Intersection.Size;
            form.PeakColorComboBox.Color = setting.Peak.Color;
            form.PeakWidthNumericUpDown.Value = setting.Peak.Width;
            form.PeakSizeNumericUpDown.Value = setting.Peak.Size;
            form.DistanceColorComboBox.Color = setting.Distance.Color;
            form.DistanceWidthNumericUpDown.Value = setting.Distance.Width;
        }

        /// <summary>
        /// The lock checkbox is always set from the settings. When rangeFirst is true the bounds
        /// come from the model through SetRangeDefaultValues; otherwise the stored nanometre bounds
        /// are converted to the display units.
        /// </summary>
        private void SetRangeValuesToForm(ProfileChartSetting setting, bool rangeFirst)
        {
            form.LockRageCheckBox.Checked = setting.LockRange;
            if (rangeFirst)
            {
                SetRangeDefaultValues();
            }
            else
            {
                Calibration hc = this.document.Calibration;
                Calibration vc = this.document.GCalibration;
                // Vertical bounds use the GCalibration unit and horizontal bounds use the
                // Calibration unit. This is the inverse of the conversion in
                // GenerateProfileChartSetting, so an untouched value round-trips.
                form.VerticalMinUpDown.Value = (decimal)Calibration.Convert(setting.VerticalMinimumNM, CalibrationUnit.NM, vc.Unit);
                form.VerticalMaxUpDown.Value = (decimal)Calibration.Convert(setting.VerticalMaximumNM, CalibrationUnit.NM, vc.Unit);
                form.HorizontalMinUpDown.Value = (decimal)Calibration.Convert(setting.HorizontalMinimumNM, CalibrationUnit.NM, hc.Unit);
                form.HorizontalMaxUpDown.Value = (decimal)Calibration.Convert(setting.HorizontalMaximumNM, CalibrationUnit.NM, hc.Unit);
            }
        }

        /// <summary>
        /// Restores defaults only on the tab being shown, taking them from a new ApplicationSetting
        /// after Reset. The values just fill the controls and are committed only by a later Apply
        /// or OK.
        /// </summary>
        private void DefaultCommand_Execute(object sender, EventArgs e)
        {
            ApplicationSetting appSetting = new ApplicationSetting();
            appSetting.Reset();
            switch (form.SelectedPage)
            {
                case ProfileChartSettingForm.ProfileChatSettingFormTab.Basic:
                    SetBasicValuesToForm(appSetting.ProfileChart, appSetting.ProfileCursor);
                    break;

                case ProfileChartSettingForm.ProfileChatSettingFormTab.Extend:
                    SetExtendValuesToForm(appSetting.ExtendProfile);
                    break;

                case ProfileChartSettingForm.ProfileChatSettingFormTab.Range:
                    // Passing true makes the range come from the model extent rather than any
                    // range stored in the defaults; only LockRange is taken from them.
                    SetRangeValuesToForm(appSetting.ProfileChart, true);
                    break;

                default:
                    // An unrecognised tab returns before Apply is enabled, since no control was
                    // changed.
                    return;
            }
            form.ApplyCommand.Enabled = true;
        }

        /// <summary>
        /// Requires max strictly greater than min on both axes; equal bounds fail, for example
        /// vertical min 5 and max 5.
        /// </summary>
        private bool CheckRange()
        {
            if (form.VerticalMaxUpDown.Value <= form.VerticalMinUpDown.Value)
            {
                return false;
            }

            if (form.HorizontalMaxUpDown.Value <= form.HorizontalMinUpDown.Value)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Range control values as first shown, in display units, plus the lock flag; filled in
        /// DoSetup.
        /// </summary>
        private struct oldRangeSettings
        {
            public bool LockRange;
            public decimal VerticalMinUpDown;
            public decimal VerticalMaxUpDown;
            public decimal HorizontalMinUpDown;
            public decimal HorizontalMaxUpDown;
        }

        private oldRangeSettings oldRangeSetting;

        /// <summary>
        /// Being on the Range tab counts as a change in itself. On any other tab the lock flag and
        /// the four range values are compared with the snapshot, and any difference counts. For
        /// example, editing only a font on the Basic tab with the range untouched returns false.
        /// </summary>
        private bool CheckUpdateRange(ProfileChartSettingForm f)
        {
            bool change = f.SelectedPage == ProfileChartSettingForm.ProfileChatSettingFormTab.Range;
            if (!change)
            {
                change |= oldRangeSetting.LockRange != f.LockRageCheckBox.Checked;
                change |= oldRangeSetting.VerticalMinUpDown != f.VerticalMinUpDown.Value;
                change |= oldRangeSetting.VerticalMaxUpDown != f.VerticalMaxUpDown.Value;
                change |= oldRangeSetting.HorizontalMinUpDown != f.HorizontalMinUpDown.Value;
                change |= oldRangeSetting.HorizontalMaxUpDown != f.HorizontalMaxUpDown.Value;
            }
            return change;
        }

        /// <summary>
        /// Builds a complete chart setting from the form. The range values are converted from
        /// display units back to nanometres, and RangeFirst is carried over from the held setting
        /// so CopyWithoutRangeValue leaves it unchanged.
        /// </summary>
        private ProfileChartSetting GenerateProfileChartSetting(ProfileChartSettingForm f)
        {
            ProfileChartSetting newChartSetting = new ProfileChartSetting()
            {
                RangeFirst = chartSetting.RangeFirst,
                LockRange = f.LockRageCheckBox.Checked,
            };

            Calibration hc = this.document.Calibration;
            Calibration vc = this.document.GCalibration;

            newChartSetting.VerticalMinimumNM =
                Calibration.Convert((double)f.VerticalMinUpDown.Value, vc.Unit, CalibrationUnit.NM);
            newChartSetting.VerticalMaximumNM =
                Calibration.Convert((double)f.VerticalMaxUpDown.Value, vc.Unit, CalibrationUnit.NM);
            newChartSetting.HorizontalMinimumNM =
                Calibration.Convert((double)f.HorizontalMinUpDown.Value, hc.Unit, CalibrationUnit.NM);
            newChartSetting.HorizontalMaximumNM =
                Calibration.Convert((double)f.HorizontalMaxUpDown.Value, hc.Unit, CalibrationUnit.NM);
            // The up-down's decimal value is truncated to int.
            newChartSetting.LineWidth = (int)f.ChartLineWidthUpDown.Value;
            FontFamily fontFamily = f.FontControl.FontComboBox.SelectedFontFamily;
            float fontSize = (float)f.FontControl.SizeNumericUpDown.Value;
            // New Font objects are built from the chosen family and the size converted from
            // decimal to float; the label font goes into DrawingSetting.
            newChartSetting.Font = new System.Drawing.Font(fontFamily, fontSize);
            FontFamily labelFontFamily = f.LabelFontControl.FontComboBox.SelectedFontFamily;
            float labelFontSize = (float)f.LabelFontControl.SizeNumericUpDown.Value;
            newChartSetting.DrawingSetting.LabelFont = new System.Drawing.Font(labelFontFamily, labelFontSize);
            newChartSetting.PaintComparisonAreaBounds = f.PaintComparisonAreaCheckBox.Checked;
            newChartSetting.ComparisonUpperAreaColor = f.ComparisonUpperAreaColorComboBox.Color;
            newChartSetting.ComparisonUpperAreaAlpha = f.ComparisonUpperAreaAlphaCommand.SelectedValue;
            newChartSetting.ComparisonLowerAreaColor = f.ComparisonLowerAreaColorComboBox.Color;
            newChartSetting.ComparisonLowerAreaAlpha = f.ComparisonLowerAreaAlphaCommand.SelectedValue;

            return newChartSetting;
        }

        /// <summary>
        /// Cursor settings consist only of colours, each read from its combo box.
        /// </summary>
        private ProfileCursorSetting GenerateProfileCursorSetting(ProfileChartSettingForm f)
        {
            ProfileCursorSetting newCursorSetting = new ProfileCursorSetting()
            {
                VerticalColor = f.VerticalCursorColorComboBox.Color,
                HorizontalColor = f.HorizontalCursorColorComboBox.Color,
                StepHighBaseColor = f.StepHighBaseSectionColorComboBox.Color,
                StepHighMeasureColor = f.StepHighMeasureSectionColorComboBox.Color,
                Width1Color = f.Width1ColorComboBox.Color,
                Width2Color = f.Width2ColorComboBox.Color,
            };

            return newCursorSetting;
        }

        /// <summary>
        /// Reads the controls through the form field; every shown call passes that same form as f.
        /// The nested initialisers set members on the Line, Angle and other objects already held by
        /// the new setting rather than replacing them.
        /// </summary>
        private ExtendProfileSetting GenerateExtendProfileSetting(ProfileChartSettingForm f)
        {
            ExtendProfileSetting setting = new ExtendProfileSetting()
            {
                Line =
                {
                    Color = form.LineColorComboBox.Color,
                    Width = (int)form.LineWidthNumericUpDown.Value,
                    Style = (System.Drawing.Drawing2D.DashStyle)form.LineStyleComboBox.SelectedIndex
                },
                Angle =
                {
                    Color = form.AngleColorComboBox.Color,
                    Width = (int)form.AngleWidthNumericUpDown.Value,
                    Style = (System.Drawing.Drawing2D.DashStyle)form.AngleStyleComboBox.SelectedIndex
                },
                AngleDisplayType = (ValueDisplayType)form.AngleLabelTypeComboBox.SelectedIndex,
                Circle =
                {
                    Color = form.CircleColorComboBox.Color,
                    Width = (int)form.CircleWidthNumericUpDown.Value,
                    Style = (System.Drawing.Drawing2D.DashStyle)form.CircleStyleComboBox.SelectedIndex
                },
                Circulality =
                {
                    Color = form.CirculalityColorComboBox.Color,
                    Width = (int)form.CirculalityWidthNumericUpDown.Value,
                    Style = (System.Drawing.Drawing2D.DashStyle)form.CirculalityStyleComboBox.SelectedIndex
                },
                Intersection =
                {
                    Color = form.IntersectionColorComboBox.Color,
                    Width = (int)form.IntersectionWidthNumericUpDown.Value,
                    Size = (int)form.IntersectionSizeNumericUpDown.Value
                },
                Peak =
                {
                    Color = form.PeakColorComboBox.Color,
                    Width = (int)form.PeakWidthNumericUpDown.Value,
                    Size = (int)form.PeakSizeNumericUpDown.Value
                },
                Distance =
                {
                    Color = form.DistanceColorComboBox.Color,
                    Width = (int)form.DistanceWidthNumericUpDown.Value,
                }
            };
            // The extended setting gets a label font built from the same label-font controls as
            // the chart setting's DrawingSetting.LabelFont, so both carry the same family and
            // size.
            FontFamily labelFontFamily = form.LabelFontControl.FontComboBox.SelectedFontFamily;
            float labelFontSize = (float)form.LabelFontControl.SizeNumericUpDown.Value;
            setting.LabelFont = new System.Drawing.Font(labelFontFamily, labelFontSize);
            return setting;
        }
    }
}
