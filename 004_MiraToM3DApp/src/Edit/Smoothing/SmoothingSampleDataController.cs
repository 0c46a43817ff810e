/*
 * Drives the smoothing dialog with a preview that smooths sample data and shows it in a separate
 * window. Smoothing is applied to the real height data only when the dialog ends with OK.
 * Initialize stores the form and edit controller, saves the view state, starts height-data editing
 * and hooks Preview, OK and Cancel. OK and Cancel only set DialogResult; Uninitialize does the
 * real work, smoothing and recording the edit on OK, then restoring the display mode changed by
 * the first preview and ending height-data editing. SetSetting must be called before any preview,
 * because the preview reads and writes the stored window bounds.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.Smoothing
{
    /// <summary>
    /// 静止平滑化を行うクラス
    /// </summary>
    public class SmoothingSampleDataController : ISmootingController, IEditController
    {
        //-----------------------------------------------------------------------
        // ■フィールド
        //-----------------------------------------------------------------------

        /// <summary>
        /// プレビューフォーム作成工場
        /// </summary>
        private IPreviewFormFactory previewFormFactory;

        /// <summary>
        /// UIのForm
        /// </summary>
        private Form form;

        /// <summary>
        /// ISmoothingForm型に変換しておいたUIのForm
        /// </summary>
        private ISmoothingForm myForm;

        /// <summary>
        /// 編集コントローラ
        /// </summary>
        private DataEditController dataEditController;

        /// <summary>
        /// 外部とのやり取り
        /// </summary>
        private SmoothingCommandController commandController;

        /// <summary>
        /// プレビュー開始時に保存されていた「表示形式」
        /// </summary>
        private DisplayMethods? oldDisplayMethod;

        /// <summary>
        /// モードレス
        /// アクセッサ: ModelessDialog
        /// </summary>
        private bool modelessDialog = false;

        /// <summary>
        /// モードレス
        /// アクセッサ: ModelessDialog
        /// </summary>
        public bool ModelessDialog
        {
            get { return modelessDialog; }
            set { modelessDialog = value; }
        }

        /// <summary>
        /// 位置設定
        /// </summary>
        private SmoothingSetting setting;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SmoothingSampleDataController(IPreviewFormFactory previewFormFactory)
        {
            this.previewFormFactory = previewFormFactory;
        }

        /// <summary>
        /// 起動時に編集モードだったか
        /// </summary>
        public bool IsNeedFreezeDocument
        {
            // Fixed at true, whereas SmoothingRealDataController returns false.
            get { return true; }
        }

        //-----------------------------------------------------------------------
        // ■メソッド
        //-----------------------------------------------------------------------

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="form">UIのForm</param>
        /// <param name="dataEditController">編集コントローラ</param>
        /// <returns>正常に初期化が完了したか</returns>
        public bool Initialize(Form form, DataEditController dataEditController)
        {
            // Only an ISmoothingForm is accepted; any other form, including null, raises
            // ArgumentException.
            if (form is ISmoothingForm)
            {
                //ISmoothingForm型ならオーバーロードしたメソッドを呼び出して初期化する
                return Initialize((ISmoothingForm)form, dataEditController);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// 後処理
        /// </summary>
        public void Uninitialize()
        {
            // Returns when Initialize never stored its state or Uninitialize already ran. After
            // Initialize returned false at BeginEdit, form is set, so this still runs and ends
            // height-data editing.
            if (form == null || dataEditController == null)
            {
                return;
            }

            D3MeasurementDocument doc = dataEditController.Document;
            IDocumentForm docForm = dataEditController.DocForm;

            bool needEdit = false;
            if (form.DialogResult == DialogResult.OK)
            {
                Form owner;
                Form f = docForm.AsForm;
                if (f.IsMdiChild)
                {
                    owner = f.MdiParent;
                }
                else
                {
                    owner = f.Owner;
                }

                SmoothingParameter parms = new SmoothingParameter();
                commandController.SetValueToSettings(parms);
                // Smooths the full height data, not the sample, with the dialog's current values
                // and the document window's owner as the progress dialog's owner.
                if (SmoothingExecutor.Execute(doc.Data, false, parms, owner))
                {
                    Cursor oldCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        // The height data is backed up before the smoothed result is applied.
                        dataEditController.BackupHeightData();

                        //編集開始処理
                        doc.Data.ModelData.BeginUpdate();
                        doc.Data.ModelData.HeightData.ApplySmooth();
                        doc.EditData(new EditingTypeSmoothing());
                        // Set only after ApplySmooth and EditData both succeed; EndEditHeightData
                        // receives it.
                        needEdit = true;
                    }
                    finally
                    {
                        doc.Data.ModelData.HeightData.EndUpdate();
                        doc.Data.ModelData.EndUpdate();
                        Cursor.Current = oldCursor;
                    }
                }
            }
            // Non-null only after a preview switched the view to WireFrame, so the user's mode is
            // restored here.
            if (oldDisplayMethod != null)
            {
                doc.Data.ApplicationData.D3DispMode = (DisplayMethods)oldDisplayMethod;
            }
            // Reached on every path past the guard, with false when the dialog was cancelled or
            // the final smoothing failed.
            dataEditController.Document.EndEditHeightData(needEdit);

            SmoothingCommandSet command = myForm.CommandSet;
            command.PreviewCommand.Execute -= PreviewCommand_Execute;
            command.OKCommand.Execute -= OKCommand_Execute;
            command.CancelCommand.Execute -= CancelCommand_Execute;

            // Clearing the fields makes a second Uninitialize return at the guard and lets
            // Initialize run again.
            form = null;
            myForm = null;
            dataEditController = null;
            if (commandController != null)
            {
                commandController.Dispose();
                commandController = null;
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="form">UIのForm</param>
        /// <param name="dataEditController">編集コントローラ</param>
        /// <returns>正常に初期化が完了したか</returns>
        public bool Initialize(ISmoothingForm form, DataEditController dataEditController)
        {
            // Only one session at a time; a second Initialize before Uninitialize throws.
            if (this.form != null)
            {
                throw new InvalidOperationException();
            }

            if (dataEditController.Document.Data.ModelData.HeightData.SmoothedData == System.IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            // Cleared so a display mode saved in an earlier session is never restored in this one.
            oldDisplayMethod = null;

            myForm = form;
            this.form = (Form)form;
            this.dataEditController = dataEditController;

            D3MeasurementDocument doc = this.dataEditController.Document;

            //編集用データを退避
            this.dataEditController.StoreD3ViewStatus();
            // Paired with EndEditHeightData in Uninitialize.
            doc.BeginEditHeightData();

            IMemorySizeChecker checker = SmoothingExecutor.GetMemorySize();
            // On failure the view state is already stored and height editing has begun; since form
            // is set, Uninitialize still ends that editing.
            if (!EdittingUtility.BeginEdit(doc, false, false, false, checker))
            {
                return false;
            }

            SmoothingCommandSet command = myForm.CommandSet;

            commandController = new SmoothingCommandController(command);
            command.PreviewCommand.Execute += PreviewCommand_Execute;
            command.OKCommand.Execute += OKCommand_Execute;
            command.CancelCommand.Execute += CancelCommand_Execute;

            return true;
        }

        /// <summary>
        /// 画面のパラメータの初期値を設定する
        /// </summary>
        /// <param name="setting">パラメータが記録されているSmoothingSetting型オブジェクト</param>
        public void SetSetting(SmoothingSetting setting)
        {
            this.setting = setting;
        }

        /// <summary>
        /// 「プレビュー」を押したとき
        /// </summary>
        /// <param name="sender">ボタンの押下処理を行ったオブジェクト</param>
        /// <param name="e">ボタンの押下処理に渡されたイベントデータ</param>
        private void PreviewCommand_Execute(Object sender, EventArgs e)
        {
            // The preview smooths through ApplicationData (isSample true), leaving the real height
            // data untouched.
            D3ViewerData data = dataEditController.Document.Data;

            // The mode is saved only at the first preview; later previews would otherwise record
            // WireFrame as the original.
            if( oldDisplayMethod == null )
            {
                oldDisplayMethod = data.ApplicationData.D3DispMode;
                data.ApplicationData.D3DispMode = DisplayMethods.WireFrame;
            }
            // Saved before any change, so the outer finally restores it even when the preview ends
            // early.
            ColorGuideStyle oldColorGuideStyle = data.ApplicationData.ColorGuideStyle;
            try {
                // The sample smoothing and the colour-guide change happen between BeginUpdate and
                // EndUpdate.
                data.ApplicationData.BeginUpdate();
                try
                {
                    SmoothingParameter parms = new SmoothingParameter();
                    commandController.SetValueToSettings(parms);

                    // This dialog owns the progress dialog.
                    bool success = SmoothingExecutor.Execute(data, true, parms, form);
                    form.Refresh();
                    Cursor.Current = Cursors.WaitCursor;
                    if (!success)
                    {
                        // Returning still runs both finally blocks, clearing Smoothing and
                        // restoring the colour guide and cursor; the view stays WireFrame until
                        // Uninitialize.
                        return;
                    }

                    //「カラーガイド」を無効にする
                    data.ApplicationData.ColorGuideStyle = ColorGuideStyle.None;
                }
                finally
                {
                    data.ApplicationData.EndUpdate();
                }

                // The preview form is disposed by the using block once its modal ShowDialog
                // returns.
                using (ID3PreviewForm previewForm = previewFormFactory.Create())
                {
                    previewForm.D3ViewerControl.SetData(data);

                    Form prevForm = (Form)previewForm;
                    // An empty size means no saved bounds, so the form keeps its default start
                    // position. A null setting would throw here.
                    if (!setting.PreviewDialogBounds.Size.IsEmpty)
                    {
                        prevForm.Bounds = setting.PreviewDialogBounds;
                        prevForm.StartPosition = FormStartPosition.Manual;
                    }

                    // On closing, the viewer is detached from the data and the bounds are written
                    // back to setting, so the next preview reopens in the same place.
                    prevForm.FormClosing += delegate (object formClosingSender, FormClosingEventArgs formClosingE)
                    {
                        previewForm.D3ViewerControl.SetData(null);
                        setting.PreviewDialogBounds = prevForm.Bounds;
                    };

                    prevForm.ShowDialog();
                }

                // The dialog and its owner are redrawn after the modal preview closes.
                form.Refresh();
                if (form.Owner != null)
                {
                    form.Owner.Refresh();
                }
            }
            finally
            {
                // Runs on every exit, including failure or an exception, so the Smoothing flag
                // never stays set after a preview.
                data.ApplicationData.Smoothing = false;
                data.ApplicationData.ColorGuideStyle = oldColorGuideStyle;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// 「OK」を押したとき
        /// </summary>
        /// <param name="sender">ボタンの押下処理を行ったオブジェクト</param>
        /// <param name="e">ボタンの押下処理に渡されたイベントデータ</param>
        private void OKCommand_Execute(Object sender, EventArgs e)
        {
            // Only sets DialogResult; Uninitialize reads it to decide whether to smooth the real
            // data.
            form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 「キャンセル」を押したとき
        /// </summary>
        /// <param name="sender">ボタンの押下処理を行ったオブジェクト</param>
        /// <param name="e">ボタンの押下処理に渡されたイベントデータ</param>
        private void CancelCommand_Execute(Object sender, EventArgs e)
        {
            // A Cancel result makes Uninitialize skip smoothing and end height editing with
            // needEdit false.
            form.DialogResult = DialogResult.Cancel;
        }
    }
}
