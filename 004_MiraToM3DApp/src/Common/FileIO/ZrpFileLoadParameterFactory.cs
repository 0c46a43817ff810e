/*
 * Builds ZRP and ZON loading parameters. The loader path comes from the setting or, when that is
 * empty, from a fixed extractor path under Program Files. For the viewer parameter it copies the
 * image-size limits and, only for data with empty points, runs the empty-value part of the shared
 * conditions dialog. After OK the result is saved to ZrpFileLoadSettings, and a cancel returns
 * null.
 */
using System;
using System.Windows.Forms;

using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.FileIO;

namespace MiraTo.M3DApp.Common.FileIO
{
    public class ZrpFileLoadParameterFactory : IFileLoadParameterFactory
    {
        public ID3FileDataLoadParameter CreateD3FileDataLoadParameter(IFileLoadSetting fileLoadSetting)
        {
            var param = new ZrpFileDataLoadParameter();

            string fileExtractorFilePath = fileLoadSetting.ZrpFileLoadApplication;
            // Null and empty both fall back to the fixed path: under Program Files (x86) on a
            // 64-bit OS, otherwise under Program Files.
            if (string.IsNullOrEmpty(fileExtractorFilePath))
            {
                if (D3AppUtility.Is64bitOS)
                    fileExtractorFilePath = @"C:\Program Files (x86)\KEYENCE\VR-3000\ImageFilesExtractor\ImageFilesExtractor.exe";
                else
                    fileExtractorFilePath = @"C:\Program Files\KEYENCE\VR-3000\ImageFilesExtractor\ImageFilesExtractor.exe";
            }
            param.LoaderPath = fileExtractorFilePath;

            return param;
        }

        // Factory
        public IFileLoadParameter CreateFileLoadParameter(IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting, System.Drawing.Size d2ImageSize, int d3TextureImageSize)
        {
            // The one-stage parameter wraps the data-load parameter from
            // CreateD3FileDataLoadParameter, so it carries the same loader path.
            IFileLoadParameter param = new ZrpFileLoadParameter((ZrpFileDataLoadParameter)CreateD3FileDataLoadParameter(fileLoadSetting));
            param.D2ImageSize = d2ImageSize;
            param.D3TextureImageSize = d3TextureImageSize;
            return param;
        }

        public ID3ViewerDataCreateParameter CreateD3ViewerDataCreateParameter(ID3FileData fileData, IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting, System.Drawing.Size d2ImageSize, int d3TextureImageSize)
        {
            // Only ZrpFileData is accepted, and any other file data throws.
            if (!(fileData is ZrpFileData))
            {
                throw new ArgumentException();
            }

            var settings = appSetting.ZrpFileLoadSettings;

            var param = new ZrpD3ViewerDataCreateParameter();
            param.D2ImageCreateParam.MaxImageSize = d2ImageSize;
            param.D3TextureImageCreateParam.MaxImageSize = d3TextureImageSize;

            // Without empty points no dialog appears and HeightDataCreateParam is not set here.
            if (fileData.HasEmptyPoint)
            {
                var heightDataParam = new HeightDataCreateParameter();
                param.HeightDataCreateParam = heightDataParam;
                // The dialog starts from the saved method and value, which are written back only
                // after OK. On cancel the method returns null and the settings keep their values.
                heightDataParam.EmptyValueMethod = settings.EmptyValueMethod;
                heightDataParam.EmptyManualValue = settings.EmptyManualValue;
                if (!SetHeightDataCreateParameter(fileData, heightDataParam))
                {
                    return null;
                }
                settings.EmptyManualValue = heightDataParam.EmptyManualValue;
                settings.EmptyValueMethod = heightDataParam.EmptyValueMethod;
            }
            return param;
        }

        /// <summary>
        /// Shows the dialog with only the empty-value section. It returns false on cancel and
        /// leaves param unchanged; on OK it copies the chosen method into param and returns true.
        /// </summary>
        private static bool SetHeightDataCreateParameter(ID3FileData fileData, HeightDataCreateParameter param)
        {
            // ダイアログの作成
            using (var form = new CsvFileConditionSettingsForm())
            {
                form.FileTypeName = "ZRP / ZON";
                form.EmptyValueConditionVisibleOnly = true;
                form.EmptyManualValueCommand.DecimalPlaces = -1;
                form.EmptyManualValueCommand.Maximum = decimal.MaxValue;
                form.EmptyManualValueCommand.Minimum = decimal.MinValue;
                form.EmptyValueEnabled = true;
                // HeightDataEmptyValueMethod and CsvFileEmptyValueMethod are mapped name for name,
                // both here and after the dialog. The manual value is passed to the form only for
                // ManualValue.
                switch (param.EmptyValueMethod)
                {
                    case HeightDataEmptyValueMethod.Interpolated:
                        form.EmptyValueMethodCommand.SelectedValue = CsvFileEmptyValueMethod.Interpolated;
                        break;
                    case HeightDataEmptyValueMethod.LowestValue:
                        form.EmptyValueMethodCommand.SelectedValue = CsvFileEmptyValueMethod.LowestValue;
                        break;
                    case HeightDataEmptyValueMethod.ManualValue:
                        form.EmptyValueMethodCommand.SelectedValue = CsvFileEmptyValueMethod.ManualValue;
                        form.EmptyManualValueCommand.Value = Convert.ToDecimal(param.EmptyManualValue);
                        break;
                }

                form.EmptyLowestValue = Convert.ToDecimal((float)fileData.ZMin);

                // OK runs no validation here and just closes the dialog.
                form.OkCommand.Execute += (sender, e) =>
                {
                    form.DialogResult = DialogResult.OK;
                };

                // ダイアログの表示
                if (form.ShowDialog(Form.ActiveForm) != DialogResult.OK)
                {
                    return false;
                }

                switch (form.EmptyValueMethodCommand.SelectedValue)
                {
                    case CsvFileEmptyValueMethod.Interpolated:
                        param.EmptyValueMethod = HeightDataEmptyValueMethod.Interpolated;
                        break;
                    case CsvFileEmptyValueMethod.LowestValue:
                        param.EmptyValueMethod = HeightDataEmptyValueMethod.LowestValue;
                        break;
                    // Only ManualValue replaces EmptyManualValue. For the other methods the
                    // previous value is kept, and the caller saves it again.
                    case CsvFileEmptyValueMethod.ManualValue:
                        param.EmptyValueMethod = HeightDataEmptyValueMethod.ManualValue;
                        param.EmptyManualValue = (double)form.EmptyManualValueCommand.Value;
                        break;
                }
                return true;
            }
        }
    }
}
