/*
 * Runs the noise cut edit on a document's real height data and ties together the dialog, the 3D
 * viewer, two cutter planes and the undoable edit session. Initialize opens an edit through a
 * MultipleEditHelper, and the memory check passed to BeginEdit allocates a working copy of the
 * data for the viewer and a 16-bit height buffer. It then attaches the cutters to the viewer and
 * hands them to a NoiseCutUIController, which keeps them in step with the threshold controls.
 * Preview and OK run DoFilter, which cuts a copy of the document heights and writes the result
 * back as one restorable filter step. Cancel or any close other than OK cancels the edit, and
 * Uninitialize releases everything Initialize created.
 */
using System;
using MiraTo.M3DUI;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Win32API;
using System.Drawing;
using MiraTo.M3DUI.Edit;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Viewer.Core;
using System.Windows.Forms;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Common.ViewerModel;
using MiraTo.M3DApp.Special;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    public class NoiseCutRealDataController : INoiseCutController, IEditController
    {
        #region フィールド

        /// <summary>
        /// Working copy of the document data that the viewer shows. It is created only in
        /// AllocMemory and disposed in Uninitialize.
        /// </summary>
        private D3ViewerData editingData;
        /// <summary>
        /// Gray16 buffer the size of the image. DoFilter copies the document heights into it, lets
        /// the executor cut them in place, and copies them back only if the cut succeeds.
        /// </summary>
        private Dib destHeightData;

        private Form form;
        private INoiseCutForm myForm;
        /// <summary>
        /// Wraps the DataEditController given to Initialize. Every edit, filter, undo and cancel
        /// call goes through this object, and it is null again after Uninitialize.
        /// </summary>
        private MultipleEditHelper dataEditController;
        private NoiseCutUIController uiController;
        private D3Cutter upperCutter;
        private D3Cutter lowerCutter;

        private ID3ViewerControlOperation viewerOperation;
        private NoiseCutExecutor executor;
        /// <summary>
        /// Starts as true. The setter only stores the flag; nothing in this class reads it.
        /// </summary>
        private bool modelessDialog = true;

        #endregion // フィールド

        #region コンストラクタ

        /// <summary>
        /// The flag is kept for Initialize, which passes it to NoiseCutInitializer.
        /// </summary>
        public NoiseCutRealDataController(bool zRangeClipping = false)
        {
            ZRangeClipping = zRangeClipping;
        }

        #endregion // コンストラクタ

        #region プロパティ

        public bool IsNeedFreezeDocument => false;

        public bool ModelessDialog
        {
            get
            {
                return modelessDialog;
            }
            set
            {
                modelessDialog = value;
            }
        }

        private bool ZRangeClipping { get; }

        #endregion // プロパティ

        #region INoiseCutController実装

        /// <summary>
        /// The form has to implement INoiseCutForm; any other form raises ArgumentException before
        /// any state is touched.
        /// </summary>
        public bool Initialize(Form form, DataEditController dataEditController)
        {
            if (form is INoiseCutForm)
            {
                return Initialize((INoiseCutForm)form, dataEditController);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Each member is null-checked and then cleared, so a second call, or a call after
        /// Initialize returned false, releases only what exists. Removing a handler that was never
        /// added has no effect in C#.
        /// </summary>
        public void Uninitialize()
        {
            if (dataEditController != null)
            {
                dataEditController.EndEdit();
                dataEditController = null;
            }
            if (executor != null)
            {
                executor.Dispose();
                executor = null;
            }

            if (destHeightData != null)
            {
                destHeightData.Dispose();
                destHeightData = null;
            }
            if (uiController != null)
            {
                // The handler is removed before disposal, so no later ThresholdChanged can
                // re-render a viewer whose data is being released.
                uiController.ThresholdChanged -= uiController_ThresholdChanged;
                uiController.Dispose();
                uiController = null;
            }

            if (upperCutter != null)
            {
                upperCutter.Dispose();
                upperCutter = null;
            }
            if (lowerCutter != null)
            {
                lowerCutter.Dispose();
                lowerCutter = null;
            }

            // form and myForm are always set together in Initialize, so this check also covers
            // myForm.
            if (form != null)
            {
                var cmdSet = myForm.CommandSet;
                cmdSet.PreviewCommand.Execute -= PreviewCommand_Execute;
                cmdSet.OKCommand.Execute -= OKCommand_Execute;
                cmdSet.CancelCommand.Execute -= CancelCommand_Execute;
                form.FormClosing -= form_FormClosing;
                myForm = null;
                form = null;
            }

            if (editingData != null)
            {
                editingData.Dispose();
                editingData = null;
            }
        }

        #endregion // INoiseCutController実装

        #region public メソッド

        /// <summary>
        /// Throws InvalidOperationException while a form is still attached, so Uninitialize must
        /// run before this controller can be initialized again. If BeginEdit refuses, it returns
        /// false after setting the form, helper and executor but before the viewer, cutters or
        /// handlers are set up.
        /// </summary>
        public bool Initialize(INoiseCutForm form, DataEditController dataEditController)
        {
            if (this.form != null)
            {
                throw new InvalidOperationException();
            }

            myForm = form;
            this.form = (Form)form;
            this.dataEditController = new MultipleEditHelper(dataEditController);
            D3MeasurementDocument document = this.dataEditController.Document;
            Calibration gCalibration = document.GCalibration;

            // The executor has to exist before the next line, because GetMemorySize asks it for
            // the memory checker of the image size.
            executor = new NoiseCutExecutor();

            // editingData and destHeightData are created only by AllocMemory, which runs through
            // the MemorySizeChecker passed here. They are not built anywhere else.
            bool didEdit = this.dataEditController.BeginEdit(GetMemorySize(document.Data.ModelData.ImageSize), false, false, false);
            if (!didEdit)
            {
                return false;
            }

            NoiseCutInitializer initializer = new NoiseCutInitializer(ZRangeClipping);
            D3ViewerControl viewer = myForm.D3Control;

            initializer.InitializeEditingData(editingData);
            if (viewer.D3ViewerData != editingData)
            {
                viewer.SetData(editingData);
            }
            // Uninitialize never clears viewerOperation, so when the controller is initialized
            // again, the operation left from the previous session is disposed here.
            if (viewerOperation != null)
            {
                ((IDisposable)viewerOperation).Dispose();
            }
            this.viewerOperation = M3DFactory.Instance.CreateD3ViewerControlOperation(viewer);
            viewer.SetOperation(viewerOperation);
            D3ViewController.ShowDefault(viewer);

            // Both cutters use the same renderer and working data and are drawn as front models.
            // The UI controller sets their heights and colours from the slider.
            this.upperCutter = new D3Cutter(viewer.Renderer, editingData);
            viewer.Renderer.FrontModels.Add(this.upperCutter);
            this.lowerCutter = new D3Cutter(viewer.Renderer, editingData);
            viewer.Renderer.FrontModels.Add(this.lowerCutter);
            initializer.InitializeForm(myForm, editingData, gCalibration);

            var cmdSet = myForm.CommandSet;
            // The UI controller gets the slider, the two cutters and the calibration. Its
            // ThresholdChanged only asks the viewer to redraw the moved cutters.
            this.uiController = new NoiseCutUIController(cmdSet, myForm.ThresholdSlider, upperCutter, lowerCutter, gCalibration, document.Data.ApplicationData.DecimalDigits);
            this.uiController.ThresholdChanged += uiController_ThresholdChanged;

            cmdSet.PreviewCommand.Execute += PreviewCommand_Execute;
            cmdSet.OKCommand.Execute += OKCommand_Execute;
            cmdSet.CancelCommand.Execute += CancelCommand_Execute;
            this.form.FormClosing += form_FormClosing;

            return true;
        }

        public void SetSetting(NoiseCutSetting setting)
        {
        }

        #endregion // public メソッド

        #region private メソッド

        /// <summary>
        /// Wraps the executor's checker so that a successful reservation also allocates this
        /// controller's own buffers.
        /// </summary>
        private IMemorySizeChecker GetMemorySize(Size imageSize)
        {
            return new MemorySizeChecker(executor.CreateMemorySizeChecker(imageSize), AllocMemory);
        }
        /// <summary>
        /// Only missing buffers are created, so a repeated call keeps the existing working data and
        /// height buffer.
        /// </summary>
        private void AllocMemory()
        {
            D3MeasurementDocument document = dataEditController.Document;

            if (editingData == null)
            {
                editingData = EdittingUtility.CreateEdittingData(document.Data);
            }
            if (destHeightData == null)
            {
                destHeightData = new Dib(document.Data.ModelData.ImageSize, ImageTypes.Gray16);
            }
        }

        /// <summary>
        /// The reactivation is posted with BeginInvoke, so it runs after this handler returns, even
        /// when DoFilter throws.
        /// </summary>
        private void PreviewCommand_Execute(object sender, EventArgs e)
        {
            try
            {
                DoFilter();
            }
            finally
            {
                form.BeginInvoke((MethodInvoker)(() => {
                    form.Owner.Activate();
                    form.BringToFront();
                }));
            }
        }

        /// <summary>
        /// With no earlier filter the cut always runs. Otherwise it runs again only if the current
        /// settings differ from the NoiseCutParameter stored as the Tag of the last step.
        /// </summary>
        private void OKCommand_Execute(object sender, EventArgs e)
        {
            bool ret = false;
            if (dataEditController.FilterEditingType == null)
            {
                ret = DoFilter();
            }
            else
            {
                // 前回の変更から設定が変わっていなければ、何もせず閉じる
                EditingTypeNoiseCut lastEditingType = dataEditController.FilterEditingType.GetLastEditingType<EditingTypeNoiseCut>();
                NoiseCutParameter settings = new NoiseCutParameter {
                };
                uiController.SetValueToSettings(settings);
                NoiseCutParameter setting = (NoiseCutParameter)lastEditingType.Tag;
                // Algorithm and height count only when that side is enabled now. For example, if
                // upper stays enabled and its height moves from 100 to 120, the cut reruns; if
                // upper stays disabled, a different upper height is ignored.
                if (setting.Target != settings.Target ||
                    setting.DoCutUpper != settings.DoCutUpper || (settings.DoCutUpper && (setting.UpperAlgorithm != settings.UpperAlgorithm || setting.UpperCutHeight != settings.UpperCutHeight)) ||
                    setting.DoCutLower != settings.DoCutLower || (settings.DoCutLower && (setting.LowerAlgorithm != settings.LowerAlgorithm || setting.LowerCutHeight != settings.LowerCutHeight)))
                {
                    ret = DoFilter();
                }
                else
                {
                    ret = true;
                }
            }
            // If the cut fails, the dialog stays open and the edit stays active.
            if (ret)
            {
                form.DialogResult = System.Windows.Forms.DialogResult.OK;
                form.Close();
            }
        }
        private void CancelCommand_Execute(object sender, EventArgs e)
        {
            form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            form.Close();
        }

        /// <summary>
        /// Any close without an OK result cancels the edit, whether it comes from the Cancel button
        /// or from closing the window. The viewer is detached from the working data in every case.
        /// </summary>
        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (form.DialogResult != DialogResult.OK)
            {
                dataEditController.CancelEdit();
            }
            myForm.D3Control.SetData(null);
        }

        private void uiController_ThresholdChanged(object sender, EventArgs e)
        {
            myForm.D3Control.Render();
        }

        /// <summary>
        /// Returns true only when the executor succeeds and the result is committed as a filter
        /// step. The wait cursor is restored in every case.
        /// </summary>
        private bool DoFilter()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // 前に他に適用されていたのを戻す場合はここで
                D3MeasurementDocument document = dataEditController.Document;
                Form _form = dataEditController.DocForm.AsForm;
                Form parentForm = _form.IsMdiChild ? _form.MdiParent : _form.Owner;

                bool isUndoDataLocked = false;
                // Undoes the previous noise cut first, so the new cut always starts from the
                // unfiltered heights. The flag records that EndUpdate is needed if this attempt
                // fails.
                if (dataEditController.FilterEditingType != null)
                {
                    dataEditController.UndoFilter(false);
                    isUndoDataLocked = true;
                }

                NoiseCutParameter settings = new NoiseCutParameter {
                };
                uiController.SetValueToSettings(settings);

                Size size = new Size(destHeightData.Width, destHeightData.Height);
                IntPtr dstBits = destHeightData.DibBits;
                IntPtr srcBits = document.Data.ModelData.HeightData.DibHeight.DibBits;
                // Two bytes per Gray16 pixel; a 640×480 image copies 614400 bytes.
                Kernel32.CopyMemory(dstBits, srcBits, size.Width * size.Height * 2);
                bool ret = false;
                // The executor only works on the copy, so a failed run leaves the document heights
                // as they were.
                using (var data = new NoiseCutHeightData(destHeightData))
                {
                    ret = executor.Execute(data, settings);
                }
                if (ret)
                {
                    dataEditController.BeginFilter();
                    // The document is overwritten only between BeginFilter and EndFilter, so the
                    // change is recorded as one filter step.
                    Kernel32.CopyMemory(document.Data.ModelData.HeightData.DibHeight.DibBits, destHeightData.DibBits, size.Width * size.Height * 2);
                    int upperCutHeight = settings.UpperCutHeight;
                    int lowerCutHeight = settings.LowerCutHeight;

                    // Tag carries the full settings, which OKCommand_Execute later compares to
                    // decide whether to filter again.
                    var editingType = (RestorableEditingType)new EditingTypeNoiseCut(upperCutHeight, lowerCutHeight)
                    {
                        Tag = settings,
                    };
                    dataEditController.EndFilter(editingType, null, false);
                    return true;
                }
                else
                {
                    dataEditController.CancelFilter();
                    if (isUndoDataLocked)
                    {
                        document.Data.EndUpdate();
                    }
                    return false;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
#endregion // private メソッド

#region MemorySizeChecker本体

        /// <summary>
        /// Joins an inner memory check with a callback: the callback runs only after the inner
        /// reservation succeeds.
        /// </summary>
        private class MemorySizeChecker : IMemorySizeChecker
        {
            IMemorySizeChecker checker;
            Action action;

            public MemorySizeChecker(IMemorySizeChecker checker, Action action)
            {
                this.checker = checker;
                this.action = action;
            }

            #region IMemorySizeChecker実装

            /// <summary>
            /// Returns false if the inner check fails, or if the callback throws; the exception is
            /// swallowed and reported only as false.
            /// </summary>
            public bool AllocMemory()
            {
                if (!checker.AllocMemory())
                {
                    return false;
                }

                try
                {
                    action();
                }
                catch
                {
                    return false;
                }

                return true;
            }

            public void FreeMemory()
            {
                checker.FreeMemory();
            }

            #endregion // IMemorySizeChecker実装

            /// <summary>
            /// This nested delegate hides System.Action inside the class; AllocMemory converts to
            /// it as a method group.
            /// </summary>
            public delegate void Action();
        }

        #endregion MemorySizeChecker本体
    }
}
