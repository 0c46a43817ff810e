/*
 * Builds the load and viewer-creation parameters for binary D3 files. File-data and file-load
 * parameters are passed straight to a general FileLoadParameterFactory, and only the
 * viewer-creation parameter is built here. When the bin file carries log data, the method returns
 * a plain D3ViewerDataCreateParameter that holds only the image size limits. Otherwise a modal
 * condition-settings dialog lets the user set the X and Y calibration and the origin, starting
 * from the defaults of a new BinD3ViewerDataCreateParameter. If the dialog is cancelled the method
 * returns null, so callers must treat null as an aborted load.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.FileIO;

namespace MiraTo.M3DApp.Common.FileIO
{
	/// <summary>
	/// D3ファイル読み込み用パラメータのFactory
	/// </summary>
	public class BinFileLoadParameterFactory : IFileLoadParameterFactory
	{
		#region 非公開フィールド定義

		/// <summary>
		/// D3ファイル・画像ファイル読込用パラメータFactory
		/// </summary>
		private FileLoadParameterFactory baseFactory = new FileLoadParameterFactory();

		#endregion

		#region ID3FileDataLoadParameterFactory メソッド

		/// <summary>
		/// ID3FileDataLoadParameterを作成します。
		/// </summary>
		/// <param name="fileLoadSetting">ファイル読込み用モデル</param>
		/// <returns>D3ファイル読込み用パラメータ</returns>
		public ID3FileDataLoadParameter CreateD3FileDataLoadParameter(IFileLoadSetting fileLoadSetting)
		{
			return baseFactory.CreateD3FileDataLoadParameter(fileLoadSetting);
		}

		/// <summary>
		/// ID3ViewerDataCreateParameterを作成します。
		/// </summary>
		/// <param name="fileData">D3ファイルデータ</param>
		/// <param name="fileLoadSetting">ファイル読込み用モデル</param>
		/// <param name="appSetting">画像読込み用アプリケーション設定</param>
		/// <param name="d2ImageSize">2D画像サイズの最大値</param>
		/// <param name="d3TextureImageSize">3D画像サイズの最大値</param>
		/// <returns>D3ビューワ作成用パラメータ</returns>
		public ID3ViewerDataCreateParameter CreateD3ViewerDataCreateParameter(ID3FileData fileData, IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize)
		{
			// Because the cast uses as, any fileData that is not a BinFileData, including null,
			// becomes null here and is rejected with an ArgumentException.
			BinFileData binFileData = fileData as BinFileData;
			if (binFileData == null)
			{
				throw new ArgumentException();
			}

			// 背圧測定データファイルの場合は条件設定画面を開かない
			if (binFileData.LogData != null)
			{
				// The nested object initializers set MaxImageSize on the parameter objects the new
				// instance already holds, rather than replacing those objects.
				return new D3ViewerDataCreateParameter { D2ImageCreateParam = { MaxImageSize = d2ImageSize }, D3TextureImageCreateParam = { MaxImageSize = d3TextureImageSize } };
			}

			// The dialog is filled from this fresh parameter, so its default calibration and
			// origin are the first values the user sees.
			BinD3ViewerDataCreateParameter param = new BinD3ViewerDataCreateParameter();
			param.D2ImageCreateParam.MaxImageSize = d2ImageSize;
			param.D3TextureImageCreateParam.MaxImageSize = d3TextureImageSize;

			// The using block disposes the form on every exit, including the early return when the
			// user cancels.
			using (BinFileConditionSettingsForm f = new BinFileConditionSettingsForm())
			{
				f.CalibratinUnit = binFileData.XYUnit;

				// Both calibration inputs allow three decimals between 0.001 and 999.999, so a
				// calibration of zero or below cannot be entered.
				f.XCalibrationValueCommand.DecimalPlaces = 3;
				f.XCalibrationValueCommand.Value = Convert.ToDecimal(param.XCalibration);
				f.XCalibrationValueCommand.Minimum = 0.001m;
				f.XCalibrationValueCommand.Maximum = 999.999m;
				f.YCalibrationValueCommand.DecimalPlaces = 3;
				f.YCalibrationValueCommand.Value = Convert.ToDecimal(param.YCalibration);
				f.YCalibrationValueCommand.Minimum = 0.001m;
				f.YCalibrationValueCommand.Maximum = 999.999m;
				f.OriginCommand.SelectedValue = param.Origin;

				// Form.ActiveForm is null when no application window is active, and the dialog
				// then opens without an owner.
				DialogResult ret = f.ShowDialog(Form.ActiveForm);
				if (ret != DialogResult.OK)
				{
					// Null tells the caller that the user cancelled and no calibration was chosen.
					return null;
				}

				// Values are read back only after OK, and the decimal-to-float cast stores each
				// one as the nearest float, so 999.999 may not be exact.
				param.XCalibration = (float)f.XCalibrationValueCommand.Value;
				param.YCalibration = (float)f.YCalibrationValueCommand.Value;
				param.Origin = f.OriginCommand.SelectedValue;
			}

			return param;
		}

		/// <summary>
		/// IFileLoadParameterを作成します。
		/// </summary>
		/// <param name="fileLoadSetting">ファイル読込み用モデル</param>
		/// <param name="appSetting">画像読込み用アプリケーション設定</param>
		/// <param name="d2ImageSize">2D画像サイズの最大値</param>
		/// <param name="d3TextureImageSize">3D画像サイズの最大値</param>
		/// <returns>D3ファイル読込み用パラメータ</returns>
		public IFileLoadParameter CreateFileLoadParameter(IFileLoadSetting fileLoadSetting, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize)
		{
			return baseFactory.CreateFileLoadParameter(fileLoadSetting, appSetting, d2ImageSize, d3TextureImageSize);
		}

		#endregion
	}
}
