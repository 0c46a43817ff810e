/*
 * Runs the modeless optical-cut filter dialog as an edit session over the current measurement
 * document. Initialize wraps the data edit controller in a MultipleEditHelper and starts an edit
 * whose memory check restores the height raw data. It then hooks the dialog's Undo, OK, Cancel and
 * closing events and builds four filter controllers, which share one settings object and report
 * back through DoFilter. Each DoFilter runs one filter between BeginFilter and either
 * CancelFilter, for a rejected result, or EndFilter, with the editing type and, for height edits,
 * a new calibration. Closing without OK calls CancelEdit, and Uninitialize releases raw data, ends
 * the edit and unhooks everything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using Logging;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Edit.OptoComb;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断フィルタ編集コントローラ
    /// </summary>
    internal class OptoCombFilterController : IEditController
    {
        /// <summary>
        /// Built in Initialize and set back to null in Uninitialize, so it is null outside a
        /// session.
        /// </summary>
        private List<IOptoCombFilterController> filters;

        /// <summary>フィルタ設定</summary>
        private OptoCombFilterSettings optoCombFilterSettings;

        /// <summary>編集ダイアログ</summary>
        private OptoCombFilterForm form;

        /// <summary>編集用データコントローラ</summary>
        private MultipleEditHelper dataEditController;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public OptoCombFilterController()
        {
        }

        /// <summary>
        /// 編集時、ドキュメントの操作を影響するかどうか
        /// </summary>
        public bool IsNeedFreezeDocument
        {
            get { return false; }
        }

        /// <summary>
        /// モードレスダイアログ判定フラグ
        /// </summary>
        public bool ModelessDialog
        {
            get { return true; }
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="_form">編集ダイアログ</param>
        /// <param name="dataEditController">編集用データコントローラ</param>
        /// <returns>編集ダイアログ結果（OK:true、NG:false）</returns>
        public bool Initialize(Form _form, DataEditController dataEditController)
        {
            // Only an OptoCombFilterForm is accepted; any other form throws ArgumentException
            // before any state changes.
            if (!(_form is OptoCombFilterForm))
            {
                throw new ArgumentException();
            }
            // A non-null form means a session is already open, so a second Initialize without
            // Uninitialize in between throws.
            if (this.form != null)
            {
                throw new InvalidOperationException();
            }

            this.dataEditController = new MultipleEditHelper(dataEditController);
            // BeginEdit is given a MemorySizeChecker around AllocMemory, which restores the height
            // raw data; if the edit cannot start, false is returned before any dialog event is
            // hooked.
            if (!this.dataEditController.BeginEdit(new MemorySizeChecker(AllocMemory), false, true, false))
            {
                return false;
            }

            this.form = (OptoCombFilterForm)_form;
            this.form.Commands.UndoCommand.Execute += UndoCommand_Execute;
            this.form.Commands.OKCommand.Execute += OKCommand_Execute;
            this.form.Commands.CancelCommand.Execute += CancelCommand_Execute;
            this.form.FormClosing += form_FormClosing;

            D3ViewerData data = this.dataEditController.Document.Data;

            // Every filter controller receives the same settings object set by SetSetting, so
            // SetSetting must run before Initialize; the Gaussian controller reads it in its
            // constructor.
            filters = new List<IOptoCombFilterController>();

            // フィルタ作成
            filters.Add(new OptoCombGaussianFilerController(data, optoCombFilterSettings, this.form.Commands.GausianCommand));
            filters.Add(new OptoCombInvalidValueRemovalFilterController(data, optoCombFilterSettings, this.form.Commands.InvalidValueRemovalCommand));
            filters.Add(new OptoCombPartialDeviationFilerController(data, optoCombFilterSettings, this.form.Commands.PartialDeviationCommand));
            filters.Add(new OptoCombReflectionIntensityRangeFilterController(data, optoCombFilterSettings, this.form.Commands.ReflectionIntensityRangeCommand));

            // All four filters report through filter_DoFilter, so the apply, cancel and undo
            // handling below is common to them.
            foreach(IOptoCombFilterController filter in filters)
            {
                filter.DoFilter += filter_DoFilter;
            }            

            return true;
        }

        /// <summary>
        /// 編集終了処理
        /// </summary>
        public void Uninitialize()
        {
            // Null when Initialize was never called or threw before creating the helper.
            if (dataEditController != null)
            {
                // The live height data is cast directly, so a model whose height data is not
                // BinFormatHeightData throws InvalidCastException here.
                D3MeasurementDocument document = dataEditController.Document;

                // ドキュメントで2D-ModelのRawDataが復元している可能性があるため解放する
                ((BinFormatHeightData)(document.Data.ModelData.HeightData)).ReleaseRawData();
                // The backup may be null or of another type; its raw data is released only when it
                // is BinFormatHeightData.
                BinFormatHeightData heightData = document.GetBackupHeightData() as BinFormatHeightData;
                if (heightData != null)
                {
                    heightData.ReleaseRawData();
                }

                // For a dialog closed without OK, CancelEdit has already run in form_FormClosing
                // before this EndEdit.
                dataEditController.EndEdit();
            }

            // Setting form back to null clears the guard in Initialize, so this controller can
            // start another session.
            if (form != null)
            {
                form.Commands.UndoCommand.Execute -= UndoCommand_Execute;
                form.Commands.OKCommand.Execute -= OKCommand_Execute;
                form.Commands.CancelCommand.Execute -= CancelCommand_Execute;
                form.FormClosing -= form_FormClosing;
                form = null;
            }

            if (filters != null)
            {
                // Detaches this controller from each filter before the list is dropped.
                foreach (IOptoCombFilterController filter in filters)
                {
                    filter.DoFilter -= filter_DoFilter;
                }

                filters.Clear();
                filters = null;
            }
        }

        /// <summary>
        /// 光切断フィルタ設定を格納
        /// </summary>
        /// <param name="setting">光切断フィルタ設定</param>
        public void SetSetting(OptoCombFilterSettings setting)
        {
            // Stores the reference, not a copy, so each filter run writes its values back into the
            // caller's object.
            optoCombFilterSettings = setting;
        }

        #region イベント ハンドラー

        /// <summary>
        /// メモリを確保がエラーのチェック
        /// </summary>
        private class MemorySizeChecker : IMemorySizeChecker
        {
            /// <summary>
            /// Inside this class, Action refers to this nested delegate type, which hides
            /// System.Action.
            /// </summary>
            public delegate void Action();
            private Action allocMemory;

            public MemorySizeChecker(Action allocMemory)
            {
                this.allocMemory = allocMemory;
            }

            /// <summary>
            /// Returns true when the delegate completes; an exception of any type is caught and
            /// turned into false instead of propagating.
            /// </summary>
            public bool AllocMemory()
            {
                try
                {
                    allocMemory();
                }
                catch
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Nothing is freed here; the restored raw data is released in Uninitialize instead.
            /// </summary>
            public void FreeMemory()
            {
            }
        }

        /// <summary>
        /// メモリの確保を行う
        /// </summary>
        private void AllocMemory()
        {
            ((BinFormatHeightData)(dataEditController.Document.Data.ModelData.HeightData)).RestoreRawData();
        }

        /// <summary>
        /// フィルタを実行する
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント引数</param>
        private void filter_DoFilter(object sender, OptoCombFilterEventArgs e)
        {
            // The wait cursor covers the native filter call, and finally restores Default on every
            // path, including the early return on a rejected result.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Opens one filter step on the helper; the rejected path closes it with
                // CancelFilter and the accepted path with EndFilter.
                dataEditController.BeginFilter();
                
                D3MeasurementDocument document = dataEditController.Document;

                // The filter changes the live height and brightness buffers in place, and the
                // object it returns only has meaning to the same filter's JudgeResult.
                object result = e.Filter.Do(
                    (BinFormatHeightData)(document.Data.ModelData.HeightData), 
                    (BinFormatBrightnessData)(document.Data.ModelData.DibBrightness), 
                    e.FilterParameter);
                TraceLog.WriteLine("OptoCombFilter Type={0} Result={1}", e.FilterType, result);

                // Each filter decides what success means: the Gaussian filter accepts only 0, and
                // the other three accept any value of 0 or more.
                if (!e.Filter.JudgeResult(result))
                {
                    M3DMessageBox.Show(MessageResource.FilterFailed, MessageResource.Error);
                    dataEditController.CancelFilter();
                    return;
                }

                // The flags come from the filter. Gaussian and invalid-value removal mark both
                // height and light data as edited, while partial deviation and reflection range
                // mark only light data.
                EditingTypeOptoCombFilter editingType = new EditingTypeOptoCombFilter(
                    e.FilterType,
                    e.Filter.IsEditHeightData,
                    false,
                    e.Filter.IsEditLightData,
                    false);

                MiraTo.D3Measurement.Calibration calibration = null;
                // A calibration is built only when heights changed, from the height data's current
                // calibration and minimum in micrometers; light-only filters pass null.
                if (e.Filter.IsEditHeightData)
                {
                    BinFormatHeightData heightData = document.Data.ModelData.HeightData as BinFormatHeightData;
                    calibration = new MiraTo.D3Measurement.Calibration(
                        heightData.DataCalibration, heightData.DataMinValue, MiraTo.D3Measurement.CalibrationUnit.Micrometer);
                }
                dataEditController.EndFilter(editingType, calibration, true);
            }
            finally
            {
                UpdateFormControlEnable();
                Cursor.Current = Cursors.Default;
                // BeginInvoke defers this until the current message has been handled, then
                // activates the owner and brings this dialog back in front of it.
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    form.Owner.Activate();
                    form.BringToFront();
                }));
            }
        }

        /// <summary>
        /// 編集を取り消します
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント引数</param>
        private void UndoCommand_Execute(object sender, EventArgs e)
        {
            // Undoes the last filter step, then refreshes the Undo button, which is disabled once
            // no undo data remains.
            dataEditController.UndoFilter(true);
            UpdateFormControlEnable();
        }

        /// <summary>
        /// 編集結果を確定します
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント引数</param>
        private void OKCommand_Execute(object sender, EventArgs e)
        {
            // Setting OK before Close is what makes form_FormClosing keep the edit instead of
            // cancelling it.
            form.DialogResult = DialogResult.OK;
            form.Close();
        }

        /// <summary>
        /// 編集をキャンセルします
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント引数</param>
        private void CancelCommand_Execute(object sender, EventArgs e)
        {
            // Any result other than OK, this one included, makes form_FormClosing call CancelEdit.
            form.DialogResult = DialogResult.Cancel;
            form.Close();
        }

        /// <summary>
        /// ダイアログを閉じる時のイベント
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント引数</param>
        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close without DialogResult.OK calls CancelEdit, whether it comes from the Cancel
            // command or from another close path.
            if (form.DialogResult != DialogResult.OK)
            {
                dataEditController.CancelEdit();
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// コントロールのEnable状態を更新
        /// </summary>
        private void UpdateFormControlEnable()
        {
            // Undo is enabled exactly while the helper holds filter undo data.
            form.Commands.UndoCommand.Enabled = dataEditController.HasFilterUndoData;
        }

        #endregion
    }
}
