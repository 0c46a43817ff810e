/*
 * Drives the noise-cut dialog over a measurement document. Initialize starts a height edit and,
 * through a memory checker, creates a working copy of the data, a snapshot picture box, a preview
 * form and a full-size result buffer. It also wires the viewer, two cutter models, the UI
 * controller and the command handlers. Preview runs the cut on the working copy, shows it in a
 * modal preview form while the main viewer is covered by a snapshot, then refills the working copy
 * from the source and rebuilds the cutters. OK and Cancel only set DialogResult. Uninitialize
 * applies the cut to the document when the result is OK, always ends the height edit and releases
 * everything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Viewer.Core.Utility;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Common.ViewerModel;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Win32API;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    public class NoiseCutSampleDataController : INoiseCutController, IEditController
    {
        #region メンバ

        /// <summary>
        /// Editting data ノイズカットの実行に使用する一時データ
        /// </summary>
        private D3ViewerData editingData;

        /// <summary>
        /// Source data ドキュメントの計測値データ
        /// </summary>
        private D3ViewerData srcData;

        /// <summary>
        /// Destination height data ノイズカットの処理結果が書き込まれる
        /// </summary>
        private Dib destHeightData;

        /// <summary>
        /// IPreviewFormを生成するファクトリ
        /// </summary>
        private IPreviewFormFactory previewFormFactory;

        /// <summary>
        /// NoiseCutController用の画面
        /// </summary>
        private Form form;

        /// <summary>
        /// NoiseCutController専用ダイアログ
        /// </summary>
        private INoiseCutForm myForm;

        /// <summary>
        /// このコントローラーを利用するコン
        /// </summary>
        private DataEditController dataEditController;

        /// <summary>
        /// ユーザーインターフェースのコントローラー
        /// </summary>
        private NoiseCutUIController uiController;

        /// <summary>
        /// 上面のマスキングデータを保持するモデル
        /// </summary>
        private D3Cutter upperCutter;

        /// <summary>
        /// 下面のマスキングデータを保持するモデル
        /// </summary>
        private D3Cutter lowerCutter;

        /// <summary>
        /// プレビューフォーム
        /// </summary>
        private ID3PreviewForm previewForm;

        /// <summary>
        /// プレビュー中に画面描画をフリーズするためにD3ViewerCotnrolの上に乗せるピクチャーボックス
        /// </summary>
        private PictureBox freezingPicture;

        /// <summary>
        /// キャンセルされたかどうかを示します
        /// </summary>
        private bool isCancel;

        /// <summary>
        /// D3ViewerControlを操作するクラス
        /// </summary>
        private ID3ViewerControlOperation viewerOperation;

        /// <summary>
        /// ノイズカット処理を実行する専用クラス
        /// </summary>
        private NoiseCutExecutor executor;

        /// <summary>
        /// プレビューのノイズカット処理中かどうか
        /// </summary>
        private bool isExecuting;

        /// <summary>
        /// Backing field for ModelessDialog; false after construction.
        /// </summary>
        private bool modelessDialog;

        /// <summary>
        /// NoiseCut機能の設定情報
        /// </summary>
        private NoiseCutSetting setting;
        #endregion

        #region public プロパティ

        /// <summary>
        /// ノイズカット前にドキュメントを凍結する必要が有無
        /// </summary>
        public bool IsNeedFreezeDocument
        {
            // Always false for this controller.
            get { return false; }
        }

        /// <summary>
        /// 非モーダルダイアログかどうか
        /// </summary>
        public bool ModelessDialog
        {
            get { return this.modelessDialog; }
            set { this.modelessDialog = value; }
        }

        /// <summary>
        /// Zのクリップ（少数データ時に範囲を狭める）を行うかどうか
        /// </summary>
        private bool ZRangeClipping { get; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <see cref="NoiseCutSampleDataController"/>クラスのインスタンスを初期化する
        /// </summary>
        /// <param name="previewFormFactory">プレビューフォームファクトリー</param>
        /// <param name="zRangeClipping">Zのクリップを行うかどうか</param>
        public NoiseCutSampleDataController(IPreviewFormFactory previewFormFactory, bool zRangeClipping = false)
        {
            this.previewFormFactory = previewFormFactory;
            this.modelessDialog = false;
            // Passed to NoiseCutInitializer and checked again when the view is restored after a
            // preview.
            this.ZRangeClipping = zRangeClipping;
        }
        #endregion

        #region INoiseCutController メンバ
        /// <summary>
        /// コントローラを初期化
        /// </summary>
        /// <param name="form">コントローラに渡されるダイアログ</param>
        /// <param name="dataEditController">ドキュメントの処理を行うクラスの参照</param>
        public bool Initialize(System.Windows.Forms.Form form, DataEditController dataEditController)
        {
            // Only forms implementing INoiseCutForm are accepted; any other form raises
            // ArgumentException.
            if (form is INoiseCutForm)
            {
                return this.Initialize((INoiseCutForm)form, dataEditController);
            }
            else
            {
                throw new System.ArgumentException();
            }
        }

        /// <summary>
        /// コントローラの後処理
        /// </summary>
        public void Uninitialize()
        {
            // Nothing was set up if Initialize never assigned these. If Initialize returned false
            // after BeginEdit failed, the form is still set, so this method still runs and ends
            // the edit.
            if (this.form == null || this.dataEditController == null)
            {
                return;
            }

            // Viewer-side resources are released before the final cut, so their memory is free
            // while the full-size cut runs.
            if (null != editingData)
            {
                editingData.Dispose();
                editingData = null;
            }

            if (null != viewerOperation)
            {
                viewerOperation.Dispose();
                viewerOperation = null;
            }

            if (null != previewForm)
            {
                previewForm.Dispose();
                previewForm = null;
            }

            if (null != freezingPicture)
            {
                if (null != freezingPicture.Image)
                {
                    freezingPicture.Image.Dispose();
                    freezingPicture.Image = null;
                }
                freezingPicture.Dispose();
                freezingPicture = null;
            }

            D3MeasurementDocument doc = this.dataEditController.Document;
            bool editHeightSuccess = false;
            // Only an OK result commits a cut; any other result skips straight to
            // EndEditHeightData(false).
            if (form.DialogResult == DialogResult.OK)
            {
                IDocumentForm docForm = this.dataEditController.DocForm;
                //処理中に画面が緑色にならないように、直前の状態でレンダリングする。
                docForm.Render();
                Cursor backupCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Backup is taken before the document's heights are overwritten below.
                    this.dataEditController.BackupHeightData();

                    NoiseCutParameter parameter = new NoiseCutParameter();
                    this.uiController.SetValueToSettings(parameter);

                    // The cut runs on a fresh copy of the document's original heights, 2 bytes per
                    // sample, not on editingData, which the preview changed and resized.
                    Size size = new Size(destHeightData.Width, destHeightData.Height);
                    IntPtr dest = destHeightData.DibBits;
                    IntPtr src = srcData.ModelData.HeightData.DibHeight.DibBits;

                    Kernel32.CopyMemory(dest, src, (size.Width * size.Height) * 2);
                    // Wraps a borrowed Dib, so disposing the wrapper leaves destHeightData intact
                    // for the copy below.
                    using (NoiseCutHeightData data = new NoiseCutHeightData(destHeightData))
                    {
                        editHeightSuccess = executor.Execute(data, parameter);
                    }

                    // A failed or cancelled execution leaves the document's heights untouched.
                    if (editHeightSuccess)
                    {
                        try
                        {
                            // 高さデータを更新したため、ドキュメントを編集状態にする。
                            docForm.D3ViewerControl.SuspendRender();
                            doc.Data.ModelData.BeginUpdate();

                            // Copies the cut result over the document's height buffer, using the
                            // same byte count as the copy in.
                            Kernel32.CopyMemory(doc.Data.ModelData.HeightData.DibHeight.DibBits, destHeightData.DibBits, size.Width * size.Height * 2);

                            int upper = parameter.UpperCutHeight;
                            int lower = parameter.LowerCutHeight;
                            // Records the cut thresholds as the edit applied to the document.
                            doc.EditData(new EditingTypeNoiseCut(upper, lower));
                        }
                        finally
                        {
                            // The finally block ends both updates and resumes rendering even if
                            // the copy or EditData throws.
                            doc.Data.ModelData.HeightData.EndUpdate();
                            doc.Data.ModelData.EndUpdate();
                            docForm.D3ViewerControl.ResumeRender();
                        }
                    }
                }
                finally
                {
                    Cursor.Current = backupCursor;
                }
            }
            // Runs on every path through here, pairing with BeginEditHeightData in Initialize; the
            // flag tells the document whether heights changed.
            doc.EndEditHeightData(editHeightSuccess);

            if (null != uiController)
            {
                // The handler is detached before disposal, so a late threshold event cannot reach
                // a disposed controller.
                uiController.ThresholdChanged -= uiController_ThresholdChanged;
            }
            this.uiController?.Dispose();
            this.uiController = null;

            if (null != upperCutter)
            {
                upperCutter.Dispose();
                upperCutter = null;
            }
            if (null != lowerCutter)
            {
                lowerCutter.Dispose();
                lowerCutter = null;
            }

            if (null != destHeightData)
            {
                destHeightData.Dispose();
                destHeightData = null;
            }

            if (null != executor)
            {
                executor.Dispose();
                executor = null;
            }

            // The document owns srcData, so it is only dropped, not disposed.
            srcData = null;

            if (this.form != null)
            {
                // The handlers attached in Initialize are detached, so the form can be reused with
                // another controller.
                NoiseCutCommandSet commandSet = this.myForm.CommandSet;
                commandSet.PreviewCommand.Execute -= PreviewCommand_Execute;
                commandSet.OKCommand.Execute -= OKCommand_Execute;
                commandSet.CancelCommand.Execute -= CancelCommand_Execute;
                this.form.FormClosing -= Form_FormClosing;

                this.myForm = null;
                this.form = null;
            }
        }

        /// <summary>
        /// コントローラを初期化
        /// </summary>
        /// <param name="form">コントローラに渡されるダイアログ</param>
        /// <param name="dataEditController">ドキュメントの処理を行うクラスの参照</param>
        public bool Initialize(INoiseCutForm form, DataEditController dataEditController)
        {
            // A second Initialize without Uninitialize in between is rejected.
            if (this.form != null)
            {
                throw new System.InvalidOperationException();
            }
            this.form = (System.Windows.Forms.Form)form;
            this.myForm = form;
            this.dataEditController = dataEditController;

            D3MeasurementDocument doc = this.dataEditController.Document;
            this.dataEditController.StoreD3ViewStatus();

            // Must be paired with EndEditHeightData, which Uninitialize calls.
            doc.BeginEditHeightData();
            Calibration calibration = doc.GCalibration;

            this.srcData = doc.Data;

            // Created before GetMemorySize, which asks the executor for its memory checker.
            this.executor = new NoiseCutExecutor();

            // 編集用データを作成。ノイズカット実行に必要な分のメモリがあって初めて作成するため、IMemorySizeChecker経由で行う。
            IMemorySizeChecker memorySizeChecker = this.GetMemorySize(this.srcData.ModelData.ImageSize);
            // During the memory check the wrapper calls AllocMemory, which creates editingData and
            // the other buffers. A false result leaves the begun edit, form and executor in place
            // for Uninitialize to release.
            if (EdittingUtility.BeginEdit(doc, false, false, false, memorySizeChecker) == false)
            {
                return false;
            }

            NoiseCutInitializer initializer = new NoiseCutInitializer(this.ZRangeClipping);

            D3ViewerControl d3Control = this.myForm.D3Control;
            // editingData exists here only because AllocMemory ran during BeginEdit.
            initializer.InitializeEditingData(editingData);

            // Data is set only when it differs, to avoid rebinding the viewer to the same object.
            if (d3Control.D3ViewerData != editingData)
            {
                d3Control.SetData(this.editingData);
            }

            // Any earlier operation object is disposed before a new one is created and attached.
            if (this.viewerOperation != null)
            {
                this.viewerOperation.Dispose();
            }
            this.viewerOperation = M3DFactory.Instance.CreateD3ViewerControlOperation(d3Control);
            d3Control.SetOperation(viewerOperation);

            D3ViewController.ShowDefault(d3Control);

            // Both cutters draw over the same data in the viewer's front model list; the preview's
            // finally disposes and recreates them.
            this.upperCutter = new D3Cutter(d3Control.Renderer, this.editingData);
            d3Control.Renderer.FrontModels.Add(this.upperCutter);

            this.lowerCutter = new D3Cutter(d3Control.Renderer, this.editingData);
            d3Control.Renderer.FrontModels.Add(this.lowerCutter);

            initializer.InitializeForm(this.myForm, editingData, calibration);

            NoiseCutCommandSet commandSet = this.myForm.CommandSet;
            // The UI controller receives the cutters, so slider changes move their planes.
            this.uiController = new NoiseCutUIController(
                commandSet,
                this.myForm.ThresholdSlider,
                this.upperCutter,
                this.lowerCutter,
                calibration,
                doc.Data.ApplicationData.DecimalDigits
                );
            // Every subscription here is removed in Uninitialize.
            this.uiController.ThresholdChanged += uiController_ThresholdChanged;
            commandSet.PreviewCommand.Execute += PreviewCommand_Execute;
            commandSet.OKCommand.Execute += OKCommand_Execute;
            commandSet.CancelCommand.Execute += CancelCommand_Execute;
            this.form.FormClosing += Form_FormClosing;

            return true;
        }

        /// <summary>
        /// The preview reads and writes PreviewDialogBounds on this object, so it must be set
        /// before the first preview runs.
        /// </summary>
        public void SetSetting(NoiseCutSetting setting)
        {
            this.setting = setting;
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        public void Cancel()
        {
            #region ガード処理
            // Repeated calls do nothing once cancelled; the flag is never reset in this class.
            if (this.isCancel)
            {
                return;
            }
            if (this.form == null)
            {
                return;
            }
            #endregion

            // Also read at the end of a preview, to close the dialog once the preview has unwound.
            this.isCancel = true;

            Form form = this.form;

            // While the dialog is visible, the work is posted to its UI thread with BeginInvoke,
            // so it runs after the current message handling.
            if (form.Visible)
            {
                // プレビュー中
                form.BeginInvoke(
                    new MethodInvoker(() =>
                    {
                        // pForm is null when no preview form exists; the null check before
                        // pForm.Visible covers that case.
                        var pForm = (Form)this.previewForm;
                        // Taken only while the preview cut is running.
                        if (this.executor != null && this.isExecuting)
                        {
                            // 処理中だったらキャンセル
                            this.executor.Cancel();
                            return;
                        }
                        // Setting DialogResult ends the preview's ShowDialog. The preview's
                        // finally then sees isCancel and cancels the main dialog.
                        if (null != this.previewForm && pForm.Visible)
                        {
                            // 処理中じゃない場合はプレビューフォームを閉じる
                            // ダイアログたちの呼び出し元はNoiseCutControllerではないため、自分で閉じない
                            pForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            return;
                        }

                        //上記以外の場合は、ノイズカットフォームを閉じる
                        //（コントローラーとしては、キャンセルの指示が来ているので、処理を続ける必要はない）
                        form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }));
            }
            else
            {
                // プレビュー中ではない場合はノイズカット中
                if (this.executor != null)
                {
                    // The dialog is hidden during the final cut in Uninitialize, so the executor
                    // is cancelled directly.
                    this.executor.Cancel();
                }
            }
        }
        #endregion

        #region //プライベート メソッド

        /// <summary>
        /// 必要なメモリのチェックを行う
        /// </summary>
        /// <param name="imageSize">計測データサイズ</param>
        /// <returns>メモリチェックを行うインスタンス</returns>
        private IMemorySizeChecker GetMemorySize(Size imageSize)
        {
            // Wraps the executor's checker so the buffers are created only after its memory
            // reservation succeeds.
            return new MemorySizeChecker(this.executor.CreateMemorySizeChecker(imageSize), AllocMemory);
        }

        /// <summary>
        /// メモリを確保する処理。
        /// メモリチェックで<see cref="GetMemorySize"/>のActionを経由して呼ばれる。
        /// </summary>
        private void AllocMemory()
        {
            // Each allocation is guarded by a null check, so repeated calls create only what is
            // still missing.
            if (null == editingData)
            {
                editingData = EdittingUtility.CreateEdittingData(srcData);
            }

            // プレビュー中に表示を止める用のピクチャーボックス
            if (null == this.freezingPicture)
            {
                this.freezingPicture = new PictureBox();
                // Snapshot bitmap sized to the viewer as it is now; the preview resizes it if the
                // viewer changes.
                this.freezingPicture.Image = new System.Drawing.Bitmap(this.myForm.D3Control.Width, this.myForm.D3Control.Height);
            }

            if (null == this.previewForm)
            {
                this.previewForm = this.previewFormFactory.Create();
            }

            if (null == this.destHeightData)
            {
                // Full-size 16-bit buffer for the final cut in Uninitialize.
                this.destHeightData = new Dib(this.srcData.ModelData.ImageSize, ImageTypes.Gray16);
            }
        }

        private void PreviewCommand_Execute(object sender, System.EventArgs e)
        {
            #region ガード処理
            // Each preview disposes the form in its finally, so a new one is created for every
            // preview.
            if (null == this.previewForm)
            {
                this.previewForm = this.previewFormFactory.Create();
            }
            #endregion

            //プレビューに必要なノイズカットパラメータを作成。
            NoiseCutParameter parameter = new NoiseCutParameter();
            // Reads the current slider thresholds into the parameters.
            this.uiController.SetValueToSettings(parameter);

            #region 元の状態を保持
            D3ViewerControl d3Control = this.myForm.D3Control;

            //Zのアスペクト比は元に戻す。
            double backupRatioZ = this.editingData.ApplicationData.D3RatioZ;

            //元のModelViewを保持する。
            ModelView mv = new ModelView();
            // The view is saved so the finally can restore it after the data is detached and
            // reattached.
            d3Control.ModelView.CopyTo(mv);
            #endregion

            try
            {
                #region 現画面の一時退避（ピクチャボックスで隠す）
                // Normally AllocMemory already created this; the null check covers the case where
                // it did not.
                if (null == this.freezingPicture)
                {
                    freezingPicture = new PictureBox();
                    freezingPicture.Image = null;
                }

                // The snapshot bitmap must match the control size. A control with zero width or
                // height gets no bitmap, and the cover is shown blank.
                if (null == freezingPicture.Image)
                {
                    //形状が違う場合だけ、その後の処理でResizeメソッドを使って合わせる。
                    //最初からHierarchy.Size([720 x 713]) != HeightData.Size([719 x 713])はあり得る。

                    if ((0 < d3Control.Width) && (0 < d3Control.Height))
                    {
                        freezingPicture.Image = new System.Drawing.Bitmap(d3Control.Width, d3Control.Height);
                    }
                }
                else
                {
                    if (0 >= d3Control.Width || 0 >= d3Control.Height)
                    {
                        freezingPicture.Image.Dispose();
                        freezingPicture.Image = null;
                    }
                    else if (freezingPicture.Image.Size != d3Control.Size)
                    {
                        freezingPicture.Image.Dispose();
                        freezingPicture.Image = new System.Drawing.Bitmap(d3Control.Width, d3Control.Height);
                    }
                }

                if (null != freezingPicture.Image)
                {
                    // Captures the current rendering so the cover shows an unchanged picture while
                    // the data is detached.
                    d3Control.DrawImage((Bitmap)freezingPicture.Image, new System.Drawing.Point(0, 0), d3Control.DisplayRectangle);
                }

                //描画エリア全体を覆うように。
                freezingPicture.Size = d3Control.Size;
                freezingPicture.Location = d3Control.Location;
                // Placed on top of the viewer in the same parent, at the same position and size.
                d3Control.Parent.Controls.Add(freezingPicture);
                freezingPicture.BringToFront();

                //上下のモデルをレンダラから外して、プレビュー中にD3描画が変わらないように。
                d3Control.Renderer.FrontModels.Remove(this.upperCutter);
                // Cutters and data are detached (next line) so the viewer does not draw
                // editingData while the executor rewrites it.
                d3Control.Renderer.FrontModels.Remove(this.lowerCutter);
                //レンダラの参照、及び編集中のデータの参照を一度外す。
                d3Control.SetData(null);
                #endregion

                //ノイズカットを実行
                using (NoiseCutHeightData data = new NoiseCutHeightData(this.editingData.ModelData.HeightData.DibHeight))
                {
                    bool executed;
                    // isExecuting is true only around Execute, so Cancel can tell a running cut,
                    // which it stops, from an open preview, which it closes.
                    this.isExecuting = true;
                    try
                    {
                        executed = this.executor.Execute(data, parameter);
                    }
                    finally
                    {
                        this.isExecuting = false;
                    }
                    // On a failed or cancelled cut, the outer finally still restores the viewer
                    // and honours isCancel.
                    if (!executed)
                    {
                        return;
                    }
                }

                //プレビュー画面のD3描画用の設定。Axesの文字を消したり、AxesをBoxで囲ったりするといった、
                //余計な処理を行わないためにEditing用のデータであるeditingDataを弄る。
                #region プレビュー画面のD3描画用の設定
                DisplayMethods backupD3DispMode = this.editingData.ApplicationData.D3DispMode;
                // These display settings are changed only for the preview and restored in the
                // inner finally.
                bool backupD3AxesHideText = this.editingData.ApplicationData.D3AxesHideText;
                bool backupAxesNumberAutoMove = this.editingData.ApplicationData.AxesNumberAutoMove;

                // Narrows the Z range to the cut data for the preview view.
                D3ViewerUtility.ClipZAxisRange(this.editingData);

                this.editingData.ApplicationData.D3DispMode = DisplayMethods.Hide;
                this.editingData.ApplicationData.D3AxesHideText = false;
                this.editingData.ApplicationData.AxesNumberAutoMove = AppProperties.M3DConfig.D3ViewConfig.IsAxesNumberAutoMove;
                #endregion

                try
                {
                    #region プレビュー画面を表示
                    D3ViewerControl previewD3Control = previewForm.D3ViewerControl;
                    using (ID3ViewerControlOperation operation = M3DFactory.Instance.CreateD3ViewerControlOperation(previewD3Control))
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        //プレビュー画面で利用する、コントロールの操作クラスも生成して登録する。
                        previewD3Control.SetOperation(operation);

                        //プレビュー画面にノイズカットが適応された「編集中データ」を表示。
                        previewD3Control.SetData(this.editingData);

                        D3ViewController.ShowDefault(previewD3Control);

                        Form prevForm = (Form)this.previewForm;
                        // An empty saved size means no preview bounds were stored yet, so the form
                        // keeps its default placement.
                        if (!this.setting.PreviewDialogBounds.Size.IsEmpty)
                        {
                            prevForm.Bounds = this.setting.PreviewDialogBounds;
                            prevForm.StartPosition = FormStartPosition.Manual;
                        }

                        // On close, the preview viewer is detached from editingData and its bounds
                        // are saved for the next preview.
                        prevForm.FormClosing += (sender2, e2) =>
                        {
                            //プレビュー画面のデータを切る。
                            previewD3Control.SetData(null);

                            this.setting.PreviewDialogBounds = prevForm.Bounds;
                        };

                        //ダイアログを表示。
                        Cursor.Current = Cursors.Default;
                        // Modal: this line blocks until the preview is closed, by the user or by
                        // Cancel.
                        prevForm.ShowDialog(this.form);
                    }
                    #endregion
                }
                finally
                {
                    #region プレビュー用D3描画の設定を戻す
                    this.editingData.ApplicationData.D3DispMode = backupD3DispMode;
                    this.editingData.ApplicationData.D3AxesHideText = backupD3AxesHideText;
                    this.editingData.ApplicationData.AxesNumberAutoMove = backupAxesNumberAutoMove;
                    #endregion
                }
            }
            finally
            {
                //プレビューフォームは提供側が Dispose していないかもしれないので、この場で処理。
                if (null != this.previewForm)
                {
                    // Disposed here in case the form's provider does not dispose it.
                    this.previewForm.Dispose();
                    this.previewForm = null;
                }

                #region ピクチャボックスでふさいていたD3描画の復帰。
                Cursor.Current = Cursors.WaitCursor;
                // Resize refills editingData from the document's unmodified heights, undoing the
                // preview cut so the dialog again shows the original shape.
                try
                {
                    //Resizeもここで一気に（デバッグしやすさの都合で）。
                    D3Utility.Resize(this.srcData.ModelData.HeightData.DibHeight, this.editingData.ModelData.HeightData.DibHeight);

                    // Without Z-range clipping the Z clip set for the preview is switched off.
                    if (this.ZRangeClipping)
                    {
                        D3ViewerUtility.ClipZAxisRange(this.editingData);
                    }
                    else
                    {
                        this.editingData.ApplicationData.ClippingData.ClipZ = false;
                    }

                    // Rendering is held off while data, cutters and view are rebuilt, and resumed
                    // in the finally.
                    d3Control.SuspendRender();

                    //謎の更新漏れを防止するためにここで再描画。
                    form.Refresh();

                    //レンダラに編集中のデータを設定。
                    d3Control.SetData(this.editingData);

                    //破棄を忘れていたので復活。
                    this.upperCutter.Dispose();
                    // The old cutters refer to the renderer state before detaching, so new ones
                    // are built on the restored data and handed to the UI controller.
                    this.upperCutter = new D3Cutter(d3Control.Renderer, this.editingData);
                    d3Control.Renderer.FrontModels.Add(this.upperCutter);

                    this.lowerCutter.Dispose();
                    this.lowerCutter = new D3Cutter(d3Control.Renderer, this.editingData);
                    d3Control.Renderer.FrontModels.Add(this.lowerCutter);

                    this.uiController.SetCutter(this.upperCutter, this.lowerCutter);

                    //元のModelViewに書き戻す。
                    mv.CopyTo(d3Control.ModelView);

                    //Zのアスペクト比は一時的にしか変えていないので戻す。
                    this.editingData.ApplicationData.D3RatioZ = backupRatioZ;
                }
                finally
                {
                    // Runs even if restoring fails, so the viewer is never left suspended and
                    // covered.
                    d3Control.ResumeRender();

                    //ピクチャボックスをD3Controlの後ろに戻し（Hideもありだが）、削除。
                    d3Control.BringToFront();
                    d3Control.Parent.Controls.Remove(freezingPicture);

                    Cursor.Current = Cursors.Default;
                }

                // A Cancel that arrived during the preview closes the dialog only after the viewer
                // has been restored.
                if (this.isCancel)
                {
                    this.form.DialogResult = DialogResult.Cancel;
                }
                #endregion
            }
        }

        private void OKCommand_Execute(object sender, System.EventArgs e)
        {
            //ノイズカット非モーダルダイアログ(NoiseCutForm)が開いている状態で、M3D本体の各コマンドが実行された時に
            //この処理が走るようにするため、プレビューボタンを押したときのように、ここでは最終的なノイズカット処理を
            //実行せず、単にOKボタン（DialogResult.OK）を押た状態にし、ECBで最終的なノイズカット処理を行う。
            this.form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Uninitialize reads this result; any result other than OK skips the commit.
        /// </summary>
        private void CancelCommand_Execute(object sender, System.EventArgs e)
        {
            this.form.DialogResult = DialogResult.Cancel;
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 非モーダル表示中、ノイズカットダイアログが閉じられた時の処理。
            // EBCに戻った時点で編集モードが終了するかもしれないので、プレビュー用のデータを切りたい。
            this.myForm.D3Control.SetData(null);
        }

        private void uiController_ThresholdChanged(object sender, EventArgs e)
        {
            // Re-renders so the cutter planes follow the new threshold.
            myForm.D3Control.Render();
        }
        #endregion

        /// <summary>
        /// Chains an extra action after a memory reservation; the result is true only if both the
        /// reservation and the action succeed.
        /// </summary>
        private class MemorySizeChecker : IMemorySizeChecker
        {
            public delegate void Action();

            private IMemorySizeChecker checker;
            private Action action;

            public MemorySizeChecker(IMemorySizeChecker checker, Action action)
            {
                this.checker = checker;
                this.action = action;
            }

            public bool AllocMemory()
            {
                // The action runs only after the inner reservation succeeds.
                if (!checker.AllocMemory())
                {
                    return false;
                }

                try
                {
                    // Any exception from the action is turned into a false result instead of
                    // propagating.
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
                // Only the inner reservation is released; objects created by the action stay in
                // place.
                checker.FreeMemory();
            }
        }
    }
}
