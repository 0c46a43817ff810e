/*
 * Builds a reduced-resolution copy of a measurement's viewer data for editing screens, and decides
 * whether a height-data edit may start given the memory available. CreateEdittingData shrinks
 * images larger than 1,920,000 pixels while keeping their aspect ratio. It resizes the height data
 * and each texture, brightness and mask layer that is present, recomputes the calibration so the
 * physical extent is kept, and copies selected display, light and axis settings. BeginEdit passes
 * a memory checker to EditingHeightDataPreparator, taking its first-time or repeat path by whether
 * the document already holds backup height data. It turns the outcome into true or false after any
 * message to the user, then disposes the preparator and restores the cursor on every exit.
 */
using System;

using MiraTo.D3Viewer.Core;
using System.Drawing;
using MiraTo.D3Viewer.Core.Utility;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common.Forms;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.M3DProperties;
using System.Runtime.InteropServices;

namespace MiraTo.M3DApp.Edit
{
    /// <summary>
    /// 編集データ
    /// </summary>
    public static class EdittingUtility
    {
        /// <summary>
        /// 編集時の画素数
        /// </summary>
        private const int EdittingPixels = 1920000;

        /// <summary>
        /// 編集データを作成する。
        /// </summary>
        /// <param name="_original">元のデータ</param>
        /// <returns>編集データ</returns>
        public static D3ViewerData CreateEdittingData(D3ViewerData _original)
        {
            //編集時のサイズを求める
            Size editSize;
            double editCalibration;
            // The cap compares the total pixel count, not width or height separately, so only
            // images above 1,920,000 pixels are reduced; smaller ones keep their size and
            // calibration unchanged.
            int pixelCount = _original.ModelData.ImageWidth * _original.ModelData.ImageHeight;
            if (pixelCount > EdittingPixels)
            {
                double ratio = EdittingPixels / (double)pixelCount;
                // Both sides are scaled by the square root so the area shrinks by the ratio while
                // the aspect ratio is kept. Example: 3000x2000 is 6,000,000 pixels, ratio 0.32,
                // square root about 0.5657, giving 1697x1131 after HalfAdjust to zero decimals.
                ratio = Math.Sqrt(ratio);
                int editWidth = (int)(MathUtility.HalfAdjust(_original.ModelData.ImageWidth * ratio, 0));
                int editHeight = (int)(MathUtility.HalfAdjust(_original.ModelData.ImageHeight * ratio, 0));
                
                //校正値を作成する
                double widthAxes = (_original.ModelData.ImageWidth - 1) * _original.ModelData.Calibration;
                // The physical span runs from the first to the last pixel, hence the minus one;
                // with calibration 1.0 the example spans 2999 by 1999.
                double heightAxes = (_original.ModelData.ImageHeight - 1) * _original.ModelData.Calibration;
                editSize = new Size(editWidth, editHeight);
                // Each axis gets the spacing that stretches the same span over the new pixel
                // count: 2999/1696 is about 1.7683 and 1999/1130 about 1.7690.
                double xCalibration = (widthAxes) / (editWidth - 1);
                double yCalibration = (heightAxes) / (editHeight - 1);
                // Only one calibration value is stored, so the two axis values, which differ
                // slightly because each size was rounded on its own, are averaged; the example
                // gives about 1.7687.
                editCalibration = (xCalibration + yCalibration) / 2;
            }
            else
            {
                //そのままのサイズ/校正値
                editSize = _original.ModelData.ImageSize;
                editCalibration = _original.ModelData.Calibration;
            }

            //画像データを作成する
            Dib texture = null;
            // Texture and brightness are optional layers, resized only when present; otherwise
            // null goes to the constructor below.
            if (_original.ModelData.DibTexture != null)
            {
                texture = D3Utility.Resize(_original.ModelData.DibTexture, editSize);
            }
            IBrightnessData brightnessData = null;
            if (_original.ModelData.DibBrightness != null)
            {
                brightnessData = _original.ModelData.DibBrightness.GetResizeData(editSize);
            }

            //編集データを作成する
            D3ViewerData editData = new D3ViewerData(editSize, texture, brightnessData, editSize, 0, true);
            //白黒画像と輝度データは手動でサイズを変える。
            editData.ModelData.HeightData = _original.ModelData.HeightData.GetResizeData(editSize);
            // The height data is always resized, while the mask is resized only when the original
            // has one.
            if (_original.ModelData.MaskData != null)
            {
                editData.ModelData.MaskData = _original.ModelData.MaskData.Resize(editSize);
            }

            // The recomputed calibration matches the resized pixels; the unit, G calibration, G
            // unit and offset are copied unchanged from the original.
            editData.ModelData.Calibration = editCalibration;
            editData.ModelData.CalibrationUnit = _original.ModelData.CalibrationUnit;
            editData.ModelData.GCalibration = _original.ModelData.GCalibration;
            editData.ModelData.GCalibrationUnit = _original.ModelData.GCalibrationUnit;
            editData.ModelData.Offset = _original.ModelData.Offset;

            // A null display string stays unset; otherwise the edit data receives the result of
            // Clone rather than the original object.
            if (_original.ModelData.CalibrationUnitDisplayString != null)
            {
                editData.ModelData.CalibrationUnitDisplayString =
                    (ICalibrationUnitDisplayString)_original.ModelData.CalibrationUnitDisplayString.Clone();
            }

            //DataベースのApplicationDataのプロパティチェンジイベントを補足できないので手動でコピーする。

            //表示系
            editData.ApplicationData.Font = _original.ApplicationData.Font;
            editData.ApplicationData.DecimalDigits = _original.ApplicationData.DecimalDigits;
            editData.ApplicationData.D3DispMode = _original.ApplicationData.D3DispMode;
            editData.ApplicationData.PseudoColor = _original.ApplicationData.PseudoColor;
            editData.ApplicationData.TextureSurfaceBlendRatio = _original.ApplicationData.TextureSurfaceBlendRatio;
            editData.ApplicationData.D3RatioZ = _original.ApplicationData.D3RatioZ;
            editData.ApplicationData.D2DispMode = _original.ApplicationData.D2DispMode;
            // View resolution is cloned, unlike the other display values, which are assigned
            // directly.
            editData.ApplicationData.D3ViewResolution = _original.ApplicationData.D3ViewResolution.Clone();
            editData.ApplicationData.BackgroundColor = _original.ApplicationData.BackgroundColor;
            editData.ApplicationData.D2BackgroundColor = _original.ApplicationData.D2BackgroundColor;
            editData.ApplicationData.ScaleColor = _original.ApplicationData.ScaleColor;
            editData.ApplicationData.ScaleLineWidth = _original.ApplicationData.ScaleLineWidth;
            // This flag is taken from the application configuration, not from the original data.
            editData.ApplicationData.AxesNumberAutoMove = AppProperties.M3DConfig.D3ViewConfig.IsAxesNumberAutoMove;
            //それ以外デフォルト
            editData.ApplicationData.D3DispArrow = false;
            editData.ApplicationData.D3AxesHideText = false;
            editData.ApplicationData.D3DispAxes = true;
            editData.ApplicationData.D3DispScaleLine = true;

            //光源情報
            editData.ApplicationData.LightData.Enabled = _original.ApplicationData.LightData.Enabled;
            // The light is copied field by field, enabled state and X, Y, Z position, instead of
            // assigning the light object.
            editData.ApplicationData.LightData.X = _original.ApplicationData.LightData.X;
            editData.ApplicationData.LightData.Y = _original.ApplicationData.LightData.Y;
            editData.ApplicationData.LightData.Z = _original.ApplicationData.LightData.Z;

            //座標系
            editData.ApplicationData.XYAxesOrigin = _original.ApplicationData.XYAxesOrigin;
            editData.ApplicationData.XAxisOffset = _original.ApplicationData.XAxisOffset;
            editData.ApplicationData.YAxisOffset = _original.ApplicationData.YAxisOffset;

            // Called once every property has been set, as the last step before returning;
            // XYOriginController, the caller here, disposes the returned data in its finally
            // block.
            editData.EndUpdate();

            return editData;
        }

        /// <summary>
        /// Overload taking a byte count, wrapped in a MemorySizeChecker; zero or a negative count
        /// means no reservation is attempted.
        /// </summary>
        public static bool BeginEdit(D3MeasurementDocument document, bool needBackupTexture, bool needBackupBrightnessData, bool needBackupMaskData, int memorySize)
        {
            return BeginEdit(document, needBackupTexture, needBackupBrightnessData, needBackupMaskData, new MemorySizeChecker(memorySize));
        }

        /// <summary>
        /// Reserves one block of unmanaged memory of the given size on AllocMemory and holds it
        /// until FreeMemory; when these are called is decided by the preparator that receives it.
        /// </summary>
        class MemorySizeChecker : IMemorySizeChecker
        {
            public MemorySizeChecker(int memorySize)
            {
                this.memorySize = memorySize;
            }

            private int memorySize;
            private IntPtr memory = IntPtr.Zero;

            public bool AllocMemory()
            {
                // A non-positive size needs no reservation and counts as success.
                if (memorySize <= 0)
                {
                    return true;
                }
                else if (MemoryCapacityChecker.HasFreeCapacity(memorySize))
                {
                    // Free capacity is checked first; AllocHGlobal can still throw
                    // OutOfMemoryException, which is caught and reported as false.
                    try
                    {
                        memory = Marshal.AllocHGlobal(memorySize);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            public void FreeMemory()
            {
                // Resetting the handle to IntPtr.Zero makes a second FreeMemory call do nothing,
                // so the block is released only once.
                if (memory != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(memory);
                    memory = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// 編集を開始する。
        /// </summary>
        /// <param name="document">編集を行うドキュメント</param>
        /// <param name="needBackupTexture">テクスチャを編集するのかどうか</param>
        /// <param name="needBackupBrightnessData">輝度値を編集するのかどうか</param>
        /// <param name="needBackupMaskData">マスクを編集するのかどうか</param>
        /// <param name="memorySize">編集時に必要なメモリサイズ</param>
        /// <returns>編集開始に成功したならばtrueを返す。</returns>
        public static bool BeginEdit(D3MeasurementDocument document, bool needBackupTexture, bool needBackupBrightnessData, bool needBackupMaskData, IMemorySizeChecker memorySize)
        {
            //カーソルを待機中にする
            Cursor currentCursor = Cursor.Current;
            // The previous cursor is saved so the finally block can restore it on every return or
            // exception.
            Cursor.Current = Cursors.WaitCursor;

            EditingHeightDataPreparator preparator = null;
            try
            {
                //初めて編集を開始するならば新たに高さ編集以外のデータのバックアップを作成し、
                //2回目以降ならば既存のバックアップデータを使う
                preparator = new EditingHeightDataPreparator(document);
                EditingHeightDataPreparator.Results result;
                // Without existing backup height data the preparator builds fresh backups;
                // otherwise it reuses the existing ones. Both paths get the same checker and the
                // same three flags.
                if (!document.HasBackupHeightData)
                {
                    result = preparator.Begin(memorySize, needBackupTexture, needBackupBrightnessData, needBackupMaskData);
                }
                else
                {
                    result = preparator.BeginHasBackupData(memorySize, needBackupTexture, needBackupBrightnessData, needBackupMaskData);
                }

                switch (result)
                {
                    case EditingHeightDataPreparator.Results.AvailableMemory:
                        //メモリーが再確保できたならば
                        return true;
                    // Not enough memory for the edit at all: the user is told and editing does not
                    // start.
                    case EditingHeightDataPreparator.Results.Unavailable:
                        //メモリーが確保できなかったならば
                        M3DMessageBox.Show(MessageResource.MemoryInsufficient, AppProperties.M3DConfig.ApplicationTitle);
                        return false;
                    // Only the memory for re-taking the other data could not be had: Yes lets
                    // editing continue anyway, while No runs the preparator's Cancel before
                    // returning false.
                    case EditingHeightDataPreparator.Results.UnavailableBackupMemory:
                        //編集前に取り直すデータのメモリを取得できなかったならば
                        DialogResult answer = M3DMessageBox.Show(MessageResource.BackupDataMemoryInsufficient,
                            MessageResource.Confirm, MessageBoxButtons.YesNo);
                        if (answer == DialogResult.Yes)
                        {
                            return true;
                        }
                        else
                        {
                            preparator.Cancel();
                            return false;
                        }
                    // Any other result value is treated as a programming error.
                    default:
                        throw new InvalidOperationException();
                }
            }
            finally
            {
                // The preparator is disposed on every outcome, success included, so it never
                // outlives this call.
                if (preparator != null)
                {
                    preparator.Dispose();
                    preparator = null;
                }

                //カーソルを元に戻す
                Cursor.Current = currentCursor;
            }
        }
    }
}
