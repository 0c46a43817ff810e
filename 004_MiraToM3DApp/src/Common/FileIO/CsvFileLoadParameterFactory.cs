/*
 * Builds load and viewer-creation parameters for CSV files. To create the viewer parameter, it
 * first resolves the XY and Z units and then shows a modal conditions dialog seeded from the
 * file's data and the saved CSV settings. Cancelling yields null. OK writes the chosen pitch,
 * units and empty-point method both into the returned parameter and back into the application's
 * Csv3DFileLoadSettings. The dialog's handlers keep the two XY unit combos in step, recompute the
 * manual-pitch image size and the Z calibration as values change, and block OK on a manual pitch
 * that gives an image smaller than 1 by 1.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.FileIO;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.FileIO
{
    public class CsvFileLoadParameterFactory : IFileLoadParameterFactory
    {
        /// <summary>
        /// These are the last-resort units, used only when neither the CSV settings nor the
        /// application setting holds a unit.
        /// </summary>
        public static CalibrationUnit DefaultXYUnit { get; set; } = CalibrationUnit.mm;
        public static CalibrationUnit DefaultZUnit { get; set; } = CalibrationUnit.mm;

        /// <summary>
        /// Combo box indexes map into CalibUnitList.Units, so this one shared list supplies both
        /// the item texts and the unit values.
        /// </summary>
        private static readonly CalibrationUnitList CalibUnitList = new CalibrationUnitList();

        public ID3FileDataLoadParameter CreateD3FileDataLoadParameter(IFileLoadSetting fileLoadSetting)
        {
            // Only the base pixel size is passed at this stage; pitch, units and empty-point
            // handling come later from the dialog.
            return new CsvFileDataLoadParameter
            {
                BasePixelSize = fileLoadSetting.CsvFileBasePixelSize,
            };
        }

        /// <summary>
        /// CSV files are read in two stages (the conditions need the file's data), so the
        /// one-stage parameter carries only the image sizes, as for BIN files.
        /// </summary>
        public IFileLoadParameter CreateFileLoadParameter(IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize)
        {
            return new FileLoadParameterFactory().CreateFileLoadParameter(fileLoadSetting, appSetting, d2ImageSize, d3TextureImageSize);
        }
        
        public ID3ViewerDataCreateParameter CreateD3ViewerDataCreateParameter(ID3FileData fileData, IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize)
        {
            var csv3dSettings = appSetting.Csv3DFileLoadSettings;
            // The CSV setting comes first, then the application setting, then the static default.
            // For example, with CSV XYUnit null and application XYUnit set, the application unit
            // is used; with both null, the static default (mm unless it was changed) is used.
            var defaultXYUnit = DefaultXYUnit;
            if(csv3dSettings.XYUnit.HasValue)
            {
                defaultXYUnit = csv3dSettings.XYUnit.Value;
            }
            else if(appSetting.XYUnit.HasValue)
            {
                defaultXYUnit = appSetting.XYUnit.Value;
            }

            var defaultZUnit = DefaultZUnit;
            if(csv3dSettings.ZUnit.HasValue)
            {
                defaultZUnit = csv3dSettings.ZUnit.Value;
            }
            else if(appSetting.ZUnit.HasValue)
            {
                defaultZUnit = appSetting.ZUnit.Value;
            }

            CsvD3ViewerDataCreateParameter param;
            if (fileData is ID3CsvFileData csvFileData)
            {
                param = SetParameter(csvFileData, fileLoadSetting.CsvFileEmptyValue, appSetting.Csv3DFileLoadSettings, defaultXYUnit, defaultZUnit);
            }
            else
            {
                // Only ID3CsvFileData is accepted, and any other file data throws.
                throw new ArgumentException();
            }
            // Null means the dialog was cancelled; image sizes and invert flags are applied only
            // to a confirmed parameter.
            if (param == null) return null;
            param.D2ImageCreateParam.MaxImageSize = d2ImageSize;
            param.D3TextureImageCreateParam.MaxImageSize = d3TextureImageSize;
            param.InvertY = fileLoadSetting.CsvFileInvertY;
            param.InvertZ = fileLoadSetting.CsvFileInvertZ;
            return param;
        }

        /// <summary>
        /// Runs the dialog and returns null on cancel. A non-NaN emptyValue comes from the file
        /// load setting and overrides the empty-point choice: the controls are disabled, the value
        /// is used as a fixed manual value, and the saved method is left as it was. The settings
        /// object is changed only after OK.
        /// </summary>
        private CsvD3ViewerDataCreateParameter SetParameter(ID3CsvFileData fileData, double emptyValue, Csv3DFileLoadSettings settings, CalibrationUnit defaultXYUnit, CalibrationUnit defaultZUnit)
        {
            var xyzSettings = settings.XyzFileLoadSetting;

            // ダイアログの作成
            using (var form = new CsvFileConditionSettingsForm())
            {
                form.FileTypeName = "CSV";
                SetupUnitComboBox(form.ComboBoxAutoXYUnit, form.ComboBoxManualXYUnit, form.ComboBoxZUnit);
                // Both XY combos start on the same unit. If the unit is missing from the list,
                // IndexOf returns -1 and the combo is left with no selection.
                SelectUnit(form.ComboBoxAutoXYUnit, defaultXYUnit);
                SelectUnit(form.ComboBoxManualXYUnit, defaultXYUnit);
                SelectUnit(form.ComboBoxZUnit, defaultZUnit);

                form.PitchAutoValue = Convert.ToDecimal(fileData.XYCalibration);
                form.PitchAutoImageSize = fileData.ImageSize;
                form.PitchManualValueCommand.DecimalPlaces = -1;
                form.PitchManualValueCommand.Maximum = decimal.MaxValue;
                form.PitchManualValueCommand.Minimum = 0;
                // A stored pitch opens the dialog in Manual mode with that pitch, raised to the
                // minimum of 0 if needed, and shows its image size. NaN opens Auto mode, with the
                // manual box seeded from the file's own calibration and image size.
                if (!double.IsNaN(xyzSettings.Picth))
                {
                    var value = Convert.ToDecimal(xyzSettings.Picth);
                    value = Math.Max(value, form.PitchManualValueCommand.Minimum);
                    form.PitchManualValueCommand.Value = value;
                    var size = fileData.CalculateImageSize(Convert.ToDouble(value));
                    form.PitchManualImageSize = size;
                    form.PitchModeCommand.SelectedValue = CsvFilePitchMode.Manual;
                }
                else
                {
                    form.PitchManualValueCommand.Value = Convert.ToDecimal(fileData.XYCalibration);
                    form.PitchManualImageSize = fileData.ImageSize;
                    form.PitchModeCommand.SelectedValue = CsvFilePitchMode.Auto;
                }
                // Height-only CSV files are forced into Manual mode and the mode choice is locked,
                // whatever was stored.
                if (fileData is CsvHeightFileData)
                {
                    form.PitchModeCommand.SelectedValue = CsvFilePitchMode.Manual;
                    form.PitchModeCommand.Enabled = false;
                }

                form.EmptyLowestValue = Convert.ToDecimal((float)fileData.ZMin);
                form.EmptyManualValueCommand.DecimalPlaces = -1;
                form.EmptyManualValueCommand.Maximum = decimal.MaxValue;
                form.EmptyManualValueCommand.Minimum = decimal.MinValue;

                // There are three cases. A fixed empty value from the load setting shows
                // ManualValue and disables the controls. A file with empty points enables them and
                // restores the saved method, plus its value for ManualValue. A file without empty
                // points shows Interpolated, disabled.
                if (!double.IsNaN(emptyValue))
                {
                    form.EmptyValueMethodCommand.SelectedValue = CsvFileEmptyValueMethod.ManualValue;
                    form.EmptyManualValueCommand.Value = Convert.ToDecimal(emptyValue);
                    form.EmptyValueEnabled = false;
                }
                else if (fileData.HasEmptyPoint)
                {
                    form.EmptyValueEnabled = true;
                    form.EmptyValueMethodCommand.SelectedValue = xyzSettings.EmptyValueMethod;
                    if (xyzSettings.EmptyValueMethod == CsvFileEmptyValueMethod.ManualValue)
                    {
                        form.EmptyManualValueCommand.Value = Convert.ToDecimal(xyzSettings.EmptyManualValue);
                    }
                }
                else
                {
                    form.EmptyValueMethodCommand.SelectedValue = CsvFileEmptyValueMethod.Interpolated;
                    form.EmptyValueEnabled = false;
                }

                // Recomputes the Z calibration shown in the dialog from the current empty-point
                // choice, mapping the dialog's method to HeightDataEmptyValueMethod. A fixed
                // emptyValue always wins and is treated as ManualValue. The action runs once now,
                // so the field is filled before display, and again whenever the method or the
                // manual value changes.
                Action setZCalib = () =>
                {
                    HeightDataEmptyValueMethod method;
                    var manualValue = double.NaN;
                    if (double.IsNaN(emptyValue))
                    {
                        switch(form.EmptyValueMethodCommand.SelectedValue)
                        {
                            case CsvFileEmptyValueMethod.LowestValue:
                                method = HeightDataEmptyValueMethod.LowestValue;
                                break;
                            case CsvFileEmptyValueMethod.ManualValue:
                                method = HeightDataEmptyValueMethod.ManualValue;
                                manualValue = Convert.ToDouble(form.EmptyManualValueCommand.Value);
                                break;
                            default:
                                method = HeightDataEmptyValueMethod.Interpolated;
                                break;
                        }
                    }
                    else
                    {
                        method = HeightDataEmptyValueMethod.ManualValue;
                        manualValue = emptyValue;
                    }
                    var zcalib = fileData.CalculateZCalibration(method, manualValue);

                    form.ZCalibration = Convert.ToDecimal(zcalib);
                };
                setZCalib();

                // The auto and manual XY combos mirror each other, so the unit stays the same
                // whichever pitch mode is picked.
                form.ComboBoxAutoXYUnit.SelectedIndexChanged += (sender, e) => {
                    form.ComboBoxManualXYUnit.SelectedIndex = form.ComboBoxAutoXYUnit.SelectedIndex;
                };
                form.ComboBoxManualXYUnit.SelectedIndexChanged += (sender, e) => {
                    form.ComboBoxAutoXYUnit.SelectedIndex = form.ComboBoxManualXYUnit.SelectedIndex;
                };

                // Editing the manual pitch updates the previewed image size and switches the mode
                // to Manual.
                form.PitchManualValueCommand.Execute += (sender, args) =>
                {
                    form.PitchManualImageSize = fileData.CalculateImageSize(Convert.ToDouble(form.PitchManualValueCommand.Value));
                    form.PitchModeCommand.SelectedValue = CsvFilePitchMode.Manual;
                };

                form.EmptyValueMethodCommand.Execute += (sender, args) =>
                {
                    setZCalib();
                };
                form.EmptyManualValueCommand.Execute += (sender, args) =>
                {
                    setZCalib();
                };

                // OK closes the dialog only by setting DialogResult. If the manual pitch would
                // give an image under 1 pixel in width or height, it focuses the pitch box,
                // selects its text, shows a message and leaves the dialog open. Auto mode is not
                // checked here.
                form.OkCommand.Execute += (sender, e) =>
                {
                    var pitchMode = form.PitchModeCommand.SelectedValue;
                    if (pitchMode == CsvFilePitchMode.Manual)
                    {
                        var size = fileData.CalculateImageSize(Convert.ToDouble(form.PitchManualValueCommand.Value));

                        if (size.Width < 1 || size.Height < 1)
                        {
                            form.PitchManualValueCommand.Focus();
                            form.PitchManualValueCommand.SelectAllText();
                            M3DMessageBox.Show(form, MessageResource.InvalidFileLoadingPitch);
                            return;
                        }
                    }
                    form.DialogResult = DialogResult.OK;
                };

                // ダイアログの表示
                if (form.ShowDialog(Form.ActiveForm) != DialogResult.OK)
                {
                    // On cancel the settings object keeps all its previous values.
                    return null;
                }

                var param = new CsvD3ViewerDataCreateParameter();

                // Auto stores NaN as the pitch, so the next load opens in Auto again, and it
                // passes NaN as the XY calibration. Manual stores and passes the entered pitch.
                // Each case saves the unit from its own combo, and the parameter takes that
                // combo's text.
                switch (form.PitchModeCommand.SelectedValue)
                {
                    case CsvFilePitchMode.Auto:
                        xyzSettings.Picth = double.NaN;
                        settings.XYUnit = GetSelectedUnit(form.ComboBoxAutoXYUnit);
                        param.XYUnit = form.ComboBoxAutoXYUnit.Text;
                        param.XYCalibration = Double.NaN;
                        break;
                    case CsvFilePitchMode.Manual:
                        xyzSettings.Picth = Convert.ToDouble(form.PitchManualValueCommand.Value);
                        settings.XYUnit = GetSelectedUnit(form.ComboBoxManualXYUnit);
                        param.XYUnit = form.ComboBoxManualXYUnit.Text;
                        param.XYCalibration = Convert.ToDouble(form.PitchManualValueCommand.Value);
                        break;
                    default:
                        break;
                }

                // The Z unit is saved and passed the same way in both pitch modes.
                settings.ZUnit = GetSelectedUnit(form.ComboBoxZUnit);
                param.ZUnit = form.ComboBoxZUnit.Text;

                // The saved empty method changes only when no fixed emptyValue applies. The manual
                // value is saved only for ManualValue, so the previous value survives when another
                // method is chosen.
                if (double.IsNaN(emptyValue))
                {
                    xyzSettings.EmptyValueMethod = form.EmptyValueMethodCommand.SelectedValue;
                    switch (form.EmptyValueMethodCommand.SelectedValue)
                    {
                        case CsvFileEmptyValueMethod.LowestValue:
                            param.HeightDataCreateParam.EmptyValueMethod = HeightDataEmptyValueMethod.LowestValue;
                            break;
                        case CsvFileEmptyValueMethod.ManualValue:
                            param.HeightDataCreateParam.EmptyValueMethod = HeightDataEmptyValueMethod.ManualValue;
                            param.HeightDataCreateParam.EmptyManualValue = Convert.ToDouble(form.EmptyManualValueCommand.Value);
                            xyzSettings.EmptyManualValue = param.HeightDataCreateParam.EmptyManualValue;
                            break;
                        default:
                            param.HeightDataCreateParam.EmptyValueMethod = HeightDataEmptyValueMethod.Interpolated;
                            break;
                    }
                }
                else
                {
                    // A fixed emptyValue goes into the parameter as ManualValue and is not saved
                    // to the settings.
                    param.HeightDataCreateParam.EmptyValueMethod = HeightDataEmptyValueMethod.ManualValue;
                    param.HeightDataCreateParam.EmptyManualValue = emptyValue;
                }

                return param;
            }
        }
        
        /// <summary>
        /// Adds every unit string to each combo box in list order, which keeps combo indexes
        /// aligned with CalibUnitList for SelectUnit and GetSelectedUnit.
        /// </summary>
        private static void SetupUnitComboBox(params ComboBox[] comboBoxes)
        {
            var ui = AppProperties.CalibrationUnitDisplayString;
            foreach (string unitString in CalibUnitList.UnitStrings)
            {
                foreach (var comboBox in comboBoxes)
                {
                    comboBox.Items.Add(unitString);
                }
            }
        }

        private static void SelectUnit(ComboBox cmb, CalibrationUnit unit)
        {
            cmb.SelectedIndex = Array.IndexOf(CalibUnitList.Units, unit);
        }
        
        /// <summary>
        /// Expects a selected item, because the index is used directly into CalibUnitList.Units.
        /// </summary>
        private static CalibrationUnit GetSelectedUnit(ComboBox cmb)
        {
            return CalibUnitList.Units[cmb.SelectedIndex];
        }
    }
}
