/*
 * Runs the level-correction dialog for real measurement data. It wires the dialog's commands to a
 * multi-edit session on the document, lets the user pick three base points on a 2D viewer, and
 * applies the correction as a previewable filter. The call order is Initialize, which starts the
 * edit and subscribes handlers, then Preview/OK/Cancel while the dialog is open, then FormClosing,
 * which cancels the edit unless the result is OK, and finally Uninitialize. Uninitialize ends the
 * edit, writes settings back on OK, removes backups this session created without using them, and
 * unsubscribes and disposes everything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
    internal class LevelCorrectionRealDataController : ILevelCorrectionController, IEditController
    {
        /// <summary>
        /// The three-point base area needs exactly this many points before Preview and OK are
        /// enabled.
        /// </summary>
        private const int MaxPointCount = 3;

        private bool modelessDialog;
        private LevelCorrectionSetting settings;
        private MeasurementResultLabelSetting labelSettings;
        private Form form;
        private ILevelCorrectionForm myForm;
        private MultipleEditHelper dataEditController;
        private LevelCorrectionCommandController commandController;
        private D2LevelCorrectionOperation operation;
        /// <summary>
        /// These flags record whether each backup already existed before this session, so
        /// Uninitialize removes only backups created during it.
        /// </summary>
        private bool hasTextureBackup;
        private bool hasBrightnessDataBackup;
        private bool hasMaskDataBackup;

        public LevelCorrectionRealDataController()
        {
            // The dialog is modeless by default; callers may change this through ModelessDialog.
            modelessDialog = true;
        }

        #region ILevelCorrectionController メンバ

        public bool IsNeedFreezeDocument
        {
            get { return false; }
        }

        public bool ModelessDialog
        {
            get { return modelessDialog; }
            set { modelessDialog = value; }
        }

        public void SetSetting(LevelCorrectionSetting setting, MeasurementResultLabelSetting labelSetting)
        {
            this.settings = setting;
            this.labelSettings = labelSetting;
        }

        #endregion

        #region IEditController メンバ

        /// <summary>
        /// Only forms that implement ILevelCorrectionForm are accepted; any other form throws
        /// ArgumentException.
        /// </summary>
        public bool Initialize(Form form, DataEditController dataEditController)
        {
            var form1 = form as ILevelCorrectionForm;
            if (form1 != null)
            {
                return Initialize(form1, dataEditController);
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Settings are copied back only on OK. Indexing points 0 to 2 relies on OK being enabled
        /// only once the operation holds MaxPointCount points.
        /// </summary>
        public void Uninitialize()
        {
            if (this.form != null && this.form.DialogResult == DialogResult.OK)
            {
                commandController.SetValueToSettings(settings);
                if (settings.BaseAreaMethod == LevelCorrectionBaseAreaMethod.Points3)
                {
                    var points = operation.Points;
                    settings.Point1 = points[0];
                    settings.Point2 = points[1];
                    settings.Point3 = points[2];
                }
            }

            if (dataEditController != null)
            {
                // The mode handler is removed before the edit ends, so the viewer is no longer
                // updated once the session is closing.
                dataEditController.DocForm.ModeChanged -= DocForm_ModeChanged;

                dataEditController.EndEdit();

                D3MeasurementDocument document = dataEditController.Document;
                var ret = dataEditController.FilterEditingType;
                // A backup is cleared only when the final filter did not edit that data and the
                // backup did not exist before Initialize. Backups present earlier are kept.
                if (ret == null || !ret.TextureEdited)
                {
                    if (!hasTextureBackup)
                    {
                        if (document.HasBackupTextureData)
                        {
                            document.ClearBackupTexture();
                        }
                    }
                }
                if (ret == null || !ret.BrightnessDataEdited)
                {
                    if (!hasBrightnessDataBackup)
                    {
                        if (document.HasBackupBrightnessData)
                        {
                            document.ClearBackupBrightnessData();
                        }
                    }
                }
                if (ret == null || !ret.MaskDataEdited)
                {
                    if (!hasMaskDataBackup)
                    {
                        if (document.HasBackupMaskData)
                        {
                            document.ClearBackupMaskData();
                        }
                    }
                }

                dataEditController = null;
            }

            // This unsubscribes every handler attached in Initialize, including the optional
            // BaseAreaCommand handler.
            if (form != null)
            {
                var commandSet = myForm.CommandSet;
                commandSet.PeekSizeCommand.Execute -= PeekSizeCommand_Execute;
                commandSet.ResetCommand.Execute -= ResetCommand_Execute;
                if (commandSet.BaseAreaCommand != null)
                {
                    commandSet.BaseAreaCommand.Execute -= BaseAreaCommand_Execute;
                }
                commandSet.PreviewCommand.Execute -= PreviewCommand_Execute;
                commandSet.OKCommand.Execute -= OKCommand_Execute;
                commandSet.CancelCommand.Execute -= CancelCommand_Execute;
                form.FormClosing -= form_FormClosing;
                form.Load -= form_Load;
                myForm = null;
                form = null;
            }

            if (commandController != null)
            {
                commandController.Dispose();
                commandController = null;
            }

            if (operation != null)
            {
                operation.Dispose();
                operation = null;
            }
        }

        #endregion

        /// <summary>
        /// Only one session per instance is allowed. Returns false without subscribing any handlers
        /// when BeginEdit refuses, for example when the memory size check fails.
        /// </summary>
        public bool Initialize(ILevelCorrectionForm form, DataEditController dataEditController)
        {
            if (this.form != null)
            {
                throw new InvalidOperationException();
            }

            this.dataEditController = new MultipleEditHelper(dataEditController);
            var document = this.dataEditController.Document;

            // These flags must be captured before BeginEdit, which may create backups.
            hasTextureBackup = document.HasBackupTextureData;
            hasBrightnessDataBackup = document.HasBackupBrightnessData;
            hasMaskDataBackup = document.HasBackupMaskData;

            var sizeChecker = CreateMemorySizeChecker();

            // The texture and brightness flags depend on whether those images exist; the size
            // checker is based on the same image size and attachments.
            if (!this.dataEditController.BeginEdit(sizeChecker
                , document.Data.ModelData.DibTexture != null
                , document.Data.ModelData.DibBrightness != null
                , true))
            {
                return false;
            }

            this.form = (Form)form;
            myForm = form;

            var commandSet = myForm.CommandSet;
            commandController = new LevelCorrectionCommandController(commandSet, settings);
            commandSet.PeekSizeCommand.Execute += PeekSizeCommand_Execute;
            commandSet.ResetCommand.Execute += ResetCommand_Execute;
            if (commandSet.BaseAreaCommand != null)
            {
                commandSet.BaseAreaCommand.Execute += BaseAreaCommand_Execute;
            }
            commandSet.PreviewCommand.Execute += PreviewCommand_Execute;
            commandSet.OKCommand.Execute += OKCommand_Execute;
            commandSet.CancelCommand.Execute += CancelCommand_Execute;
            this.form.FormClosing += form_FormClosing;
            this.form.Load += form_Load;

            // Saved points are clamped to the current image. Points with a negative coordinate are
            // dropped, so fewer than three may be passed on.
            var points = new Point[] { settings.Point1, settings.Point2, settings.Point3 };
            points = AdjustPoints(document, points);

            operation = new D2LevelCorrectionOperation(myForm.D2ViewerControl, null, MaxPointCount, this.labelSettings, false);
            operation.GCalibration = this.dataEditController.Document.GCalibration;
            operation.SetInitValue(commandController.PeekSize, points);
            operation.PointsChanged += new EventHandler(operation_PointsChanged);

            // The 2D viewer's 3D display follows the document form's mode; DocForm_ModeChanged
            // keeps it in sync afterwards.
            myForm.D2ViewerControl.InnerControl.DisplayD3Image = this.dataEditController.DocForm.Mode.IsShowD3();

            myForm.D2ViewerControl.InnerControl.SetData(this.dataEditController.Document.Data);

            UpdateFormControlEnable();

            this.dataEditController.DocForm.ModeChanged += DocForm_ModeChanged;

            return true;
        }

        private void DocForm_ModeChanged(object sender, EventArgs e)
        {
            myForm.D2ViewerControl.InnerControl.DisplayD3Image = dataEditController.DocForm.Mode.IsShowD3();
        }

        private IMemorySizeChecker CreateMemorySizeChecker()
        {
            D3ViewerModelData data = dataEditController.Document.Data.ModelData;
            int width = data.ImageWidth;
            int height = data.ImageHeight;
            bool hasAttatchImages = (data.DibTexture != null || data.DibBrightness != null);
            bool hasMaskData = (data.MaskData != null);
            return FlattenBackgroundXyz.GetMemorySize(width, height, hasAttatchImages, hasMaskData);
        }

        /// <summary>
        /// Switching the base area enables point picking only for Points3. Any preview is undone,
        /// or the viewer is simply redrawn if no preview exists, so stale results aren't shown.
        /// </summary>
        private void BaseAreaCommand_Execute(object sender, EventArgs e)
        {
            LevelCorrectionBaseAreaMethod method = myForm.CommandSet.BaseAreaCommand.SelectedValue;
            SetPointOperationEnable(method == LevelCorrectionBaseAreaMethod.Points3);
            if (dataEditController.FilterEditingType != null)
            {
                dataEditController.UndoFilter(true);
            }
            else
            {
                myForm.D2ViewerControl.Render();
            }
            UpdateFormControlEnable();
        }

        private void PeekSizeCommand_Execute(object sender, EventArgs e)
        {
            operation.PeekSize = commandController.PeekSize;
        }

        /// <summary>
        /// In both branches an existing preview is undone. Only Points3 also clears the picked
        /// points and re-evaluates the button states, since the point count changed.
        /// </summary>
        private void ResetCommand_Execute(object sender, EventArgs e)
        {
            if (commandController.BaseAreaMethod == LevelCorrectionBaseAreaMethod.Points3)
            {
                // 3点の座標をリセットする。
                operation.ResetPoints();
                if (dataEditController.FilterEditingType != null)
                {
                    dataEditController.UndoFilter(true);
                }
                UpdateFormControlEnable();
            }
            else
            {
                if (dataEditController.FilterEditingType != null)
                {
                    dataEditController.UndoFilter(true);
                }
            }
        }

        private void PreviewCommand_Execute(object sender, EventArgs e)
        {
            try
            {
                DoFilter();
            }
            finally
            {
                // BeginInvoke defers this until the current event has finished, then reactivates
                // the owner and brings the dialog back to the front, whether or not DoFilter
                // threw.
                form.BeginInvoke(new MethodInvoker(
                    delegate()
                    {
                        form.Owner.Activate();
                        form.BringToFront();
                    }));
            }
        }

        /// <returns>成功なら true、失敗なら false。</returns>
        private bool DoFilter()
        {
            // Any earlier preview is undone first, so each run starts from the unfiltered data
            // instead of stacking corrections.
            if (dataEditController.FilterEditingType != null)
            {
                dataEditController.UndoFilter(false);
            }

            // A fresh settings object is built from the current UI. The dialog's stored settings
            // are only updated in Uninitialize after OK.
            var settings = new LevelCorrectionSetting();
            commandController.SetValueToSettings(settings);
            if (settings.BaseAreaMethod == LevelCorrectionBaseAreaMethod.Points3)
            {
                var points = operation.Points;
                settings.Point1 = points[0];
                settings.Point2 = points[1];
                settings.Point3 = points[2];
            }

            D3MeasurementDocument document = dataEditController.Document;
            var docForm = dataEditController.DocForm;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                LevelCorrectionExecutor executor;
                if (settings.BaseAreaMethod == LevelCorrectionBaseAreaMethod.WholeArea)
                {
                    executor = new LevelCorrectionExecutor(document.Data, document.Calibration, document.GCalibration
                        , settings.LevelCorrectionXyz);
                }
                else
                {
                    executor = new LevelCorrectionExecutor(document.Data, document.Calibration, document.GCalibration
                        , settings.PeekSize, settings.Point1, settings.Point2, settings.Point3
                        , settings.LevelCorrectionXyz);
                }

                // When the executor reports that it can't run, no filter is begun and false is
                // returned, which keeps OK from closing the dialog.
                bool ret = executor.IsExecutable();
                if (ret)
                {
                    dataEditController.BeginFilter();

                    int baseHeight;
                    Calibration clb;
                    executor.Execute(out baseHeight, out clb);

                    RestorableEditingType type;
                    // XYZ correction also marks texture, brightness (when present) and mask as
                    // edited; the non-XYZ path edits only heights.
                    if (settings.LevelCorrectionXyz)
                    {
                        type = new EditingTypeLevelCorrection(true
                            , document.Data.ModelData.DibTexture != null
                            , document.Data.ModelData.DibBrightness != null, true);
                    }
                    else
                    {
                        type = new EditingTypeLevelCorrection(true, false, false, false);
                    }
                    // The settings are kept on the editing type so OKCommand_Execute can compare
                    // them with the UI and skip re-running an identical preview.
                    type.Tag = settings;

                    // When the executor returns a new calibration, the base height is folded into
                    // it as its third argument; otherwise the base height is set directly on the
                    // document.
                    if (clb != null)
                    {
                        if (settings.IsBaseHeightSet)
                        {
                            clb = new Calibration(clb.Slope, clb.Unit, baseHeight);
                        }
                    }
                    else
                    {
                        if (settings.IsBaseHeightSet)
                        {
                            document.SetBaseHeight(baseHeight);
                        }
                    }

                    if (settings.LevelCorrectionXyz)
                    {
                        document.Data.ApplicationData.BeginUpdate();
                        try
                        {
                            // The selected resolution is saved and reassigned around the reset.
                            // The update block ends without raising events.
                            ResolutionIndex setting = document.D3Resolution;
                            document.ResetD3ViewResolution();
                            document.D3Resolution = setting;
                        }
                        finally
                        {
                            document.Data.ApplicationData.EndUpdateNoEvent();
                        }
                    }

                    dataEditController.EndFilter(type, clb, settings.LevelCorrectionXyz);
                }

                return ret;
            }
            finally
            {
                // Button states and the cursor are restored even when the executor throws.
                UpdateFormControlEnable();
                Cursor.Current = Cursors.Default;
            }
        }

        private void OKCommand_Execute(object sender, EventArgs e)
        {
            bool ret = false;
            // Without a preview, OK runs the filter first. With a preview, it runs again only if
            // the settings have changed since that preview.
            if (dataEditController.FilterEditingType == null)
            {
                ret = DoFilter();
            }
            else
            {
                var editingType = dataEditController.FilterEditingType.GetLastEditingType<EditingTypeLevelCorrection>();

                var settings = new LevelCorrectionSetting();
                commandController.SetValueToSettings(settings);

                var lastSettings = (LevelCorrectionSetting)editingType.Tag;
                bool reexecute = false;
                if (lastSettings.IsBaseHeightSet != settings.IsBaseHeightSet
                    || lastSettings.LevelCorrectionXyz != settings.LevelCorrectionXyz
                    || lastSettings.BaseAreaMethod != settings.BaseAreaMethod)
                {
                    reexecute = true;
                }
                else if (settings.BaseAreaMethod == LevelCorrectionBaseAreaMethod.Points3)
                {
                    if (lastSettings.PeekSize != settings.PeekSize)
                    {
                        reexecute = true;
                    }
                    else
                    {
                        var points = new List<Point>();
                        points.AddRange(operation.Points);
                        // Points are compared as a set, ignoring order. For example, a last
                        // preview with (1,1),(2,2),(3,3) and current points (3,3),(1,1),(2,2) does
                        // not trigger a re-run.
                        if (!points.Contains(lastSettings.Point1))
                            reexecute = true;
                        else if (!points.Contains(lastSettings.Point2))
                            reexecute = true;
                        else if (!points.Contains(lastSettings.Point3))
                            reexecute = true;
                    }
                }

                if (reexecute)
                {
                    ret = DoFilter();
                }
                else
                {
                    ret = true;
                }
            }

            // A failed filter leaves the dialog open so the user can adjust the settings.
            if (!ret)
            {
                return;
            }

            form.DialogResult = DialogResult.OK;
            form.Close();
        }

        private void CancelCommand_Execute(object sender, EventArgs e)
        {
            form.DialogResult = DialogResult.Cancel;
            form.Close();
        }

        private void form_Load(object sender, EventArgs e)
        {
            // Without a base-area selector, point picking is always on. When the stored method
            // already matches the selector, the handler is called directly so the point operation
            // and button states are still applied.
            var commponent = myForm.CommandSet.BaseAreaCommand;
            if (commponent == null)
            {
                SetPointOperationEnable(true);
            }
            else
            {
                if (commponent.SelectedValue != settings.BaseAreaMethod)
                {
                    commponent.SelectedValue = settings.BaseAreaMethod;
                }
                else
                {
                    BaseAreaCommand_Execute(null, EventArgs.Empty);
                }
            }
        }

        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The viewer is detached from the document data before the edit is cancelled or later
            // ended.
            myForm.D2ViewerControl.InnerControl.SetData((D3ViewerData)null);

            SetPointOperationEnable(false);

            if (form.DialogResult != DialogResult.OK)
            {
                dataEditController.CancelEdit();
            }
        }

        private void operation_PointsChanged(object sender, EventArgs e)
        {
            UpdateFormControlEnable();
        }

        private void UpdateFormControlEnable()
        {
            var commandSet = myForm.CommandSet;

            // method is null when the form has no base-area selector, so that case falls into the
            // point branch and needs all three points.
            LevelCorrectionBaseAreaMethod? method = commandSet.BaseAreaCommand?.SelectedValue ?? null;
            if (method == LevelCorrectionBaseAreaMethod.WholeArea)
            {
                commandSet.PreviewCommand.Enabled = true;
                commandSet.OKCommand.Enabled = true;
            }
            else
            {
                // For example, with two points picked, Preview and OK stay disabled until a third
                // point is added.
                if (operation.PointCount >= MaxPointCount)
                {
                    commandSet.PreviewCommand.Enabled = true;
                    commandSet.OKCommand.Enabled = true;
                }
                else
                {
                    commandSet.PreviewCommand.Enabled = false;
                    commandSet.OKCommand.Enabled = false;
                }
            }

            var form3 = form as ILevelCorrectionFormWithBaseArea;
            if (form3 != null)
            {
                // A null method gives false here, so the 3D point option is enabled only for an
                // explicit Points3 selection.
                form3.BaseArea3DPointOptionEnable = method == LevelCorrectionBaseAreaMethod.Points3;
            }
        }

        /// <summary>
        /// The operation is installed on the viewer only if it isn't already active, and removed
        /// only if it is still the current one, so another operation is not detached.
        /// </summary>
        private void SetPointOperationEnable(bool enable)
        {
            if (enable)
            {
                if (myForm.D2ViewerControl.Operation != operation)
                {
                    myForm.D2ViewerControl.SetOperation(operation);
                }
                operation.Initialize();
            }
            else
            {
                if (myForm.D2ViewerControl.Operation == operation)
                {
                    myForm.D2ViewerControl.SetOperation((ID2ViewerControlOperation)null);
                }
                operation.Uninitialize();
            }
        }

        private static Point[] AdjustPoints(D3MeasurementDocument document, Point[] src)
        {
            Size size = document.Data.ModelData.ImageSize;

            var points = new List<Point>();
            points.AddRange(src);
            // The loop runs backwards so RemoveAt doesn't shift entries that haven't been visited
            // yet.
            for (int i = points.Count - 1; i >= 0; i--)
            {
                Point pt = points[i];
                if (pt.X < 0 || pt.Y < 0)
                {
                    points.RemoveAt(i);
                }
                else
                {
                    // For example, in a 640x480 image (700,500) becomes (639,479), while (700,-1)
                    // has already been removed.
                    pt.X = Math.Min(Math.Max(pt.X, 0), size.Width - 1);
                    pt.Y = Math.Min(Math.Max(pt.Y, 0), size.Height - 1);
                    points[i] = pt;
                }
            }

            return points.ToArray();
        }
    }
}
