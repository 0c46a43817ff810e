/*
 * Drives the smoothing dialog against the real height data, applying smoothing as an undoable
 * filter through a MultipleEditHelper. Initialize must be called once, with an ISmoothingForm and
 * height data whose smoothed buffer exists. It begins an edit, builds a SmoothingCommandController
 * and subscribes to Preview, OK, Cancel and FormClosing. Preview and OK both go through DoFilter,
 * which undoes any earlier filter, runs SmoothingExecutor with the dialog's current values and
 * records the result with its parameters. OK skips the rerun when the settings match the last
 * record. Closing with any result except OK cancels the edit, and Uninitialize ends the edit and
 * removes every subscription.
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
    public class SmoothingRealDataController : ISmootingController, IEditController
    {
        //-----------------------------------------------------------------------
        // ■フィールド
        //-----------------------------------------------------------------------

        /// <summary>
        /// UIコントローラ
        /// </summary>
        private Form form;

        /// <summary>
        /// UIコントローラ
        /// </summary>
        private ISmoothingForm myForm;

        /// <summary>
        /// 編集コントローラ
        /// </summary>
        private MultipleEditHelper dataEditController;

        /// <summary>
        /// 外部とのやり取り
        /// </summary>
        private SmoothingCommandController commandController;

        /// <summary>
        /// モードレス
        /// アクセッサ: ModelessDialog
        /// </summary>
        private bool modelessDialog = true;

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
        /// コンストラクタ
        /// </summary>
		public SmoothingRealDataController()
        {
        }

        /// <summary>
        /// 起動時に編集モードだったか
        /// </summary>
        public bool IsNeedFreezeDocument
        {
            // Fixed at false, whereas SmoothingSampleDataController returns true.
            get { return false; }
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
        /// 初期化処理
        /// </summary>
        /// <param name="form">UIのForm</param>
        /// <param name="dataEditController">編集コントローラ</param>
        /// <returns>正常に初期化が完了したか</returns>
        public bool Initialize(ISmoothingForm form, DataEditController dataEditController)
        {
            // The form is set only after a successful start, so a second Initialize without
            // Uninitialize throws, while a retry after a false return is allowed.
            if (this.form != null)
            {
                throw new InvalidOperationException();
            }

            // A zero smoothed-buffer pointer is rejected before any state changes.
            if (dataEditController.Document.Data.ModelData.HeightData.SmoothedData == System.IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            this.dataEditController = new MultipleEditHelper(dataEditController);

            //バックアップ用メモリの確保を行う
            if( !this.dataEditController.BeginEdit(SmoothingExecutor.GetMemorySize(), false, false, false) )
            {
                return false;
            }

            myForm = form;
            this.form = (Form)form;

            SmoothingCommandSet command = myForm.CommandSet;

            commandController = new SmoothingCommandController(command);
            command.PreviewCommand.Execute += PreviewCommand_Execute;
            command.OKCommand.Execute += OKCommand_Execute;
            command.CancelCommand.Execute += CancelCommand_Execute;

            // This handler is what cancels the edit when the dialog closes with any result except
            // OK.
            this.form.FormClosing += form_FormClosing;

            return true;
        }

        /// <summary>
        /// 画面のパラメータの初期値を設定する
        /// </summary>
        /// <param name="setting">パラメータが記録されているSmoothingSetting型オブジェクト</param>
        public void SetSetting(SmoothingSetting setting)
        {
        }

        /// <summary>
        /// 後処理
        /// </summary>
        public void Uninitialize()
        {
            // Each step is guarded, so Uninitialize also works after Initialize returned false or
            // after an earlier Uninitialize.
            if (dataEditController != null)
            {
                dataEditController.EndEdit();
                dataEditController = null;
            }
            if (form != null)
            {
                // myForm and form are set together in Initialize, so checking form covers myForm
                // as well.
                SmoothingCommandSet command = myForm.CommandSet;
                command.PreviewCommand.Execute -= PreviewCommand_Execute;
                command.OKCommand.Execute -= OKCommand_Execute;
                command.CancelCommand.Execute -= CancelCommand_Execute;

                form.FormClosing -= form_FormClosing;

                form = null;
                myForm = null;
            }
            if (commandController != null)
            {
                commandController.Dispose();
                commandController = null;
            }
        }

        /// <summary>
        /// 「プレビュー」を押したとき
        /// </summary>
        /// <param name="sender">ボタンの押下処理を行ったオブジェクト</param>
        /// <param name="e">ボタンの押下処理に渡されたイベントデータ</param>
        private void PreviewCommand_Execute(Object sender, EventArgs e)
        {
            try
            {
                // DoFilter's result is ignored here; a failed or cancelled preview simply leaves
                // the dialog open.
                DoFilter();
            }
            finally
            {
                // Queued with BeginInvoke so it runs after the current event has finished; the
                // owner is activated first and then this dialog is raised above it.
                form.BeginInvoke(new MethodInvoker(delegate
                {
                    form.Owner.Activate();
                    form.BringToFront();
                }));
            }
        }

        /// <summary>
        /// 「OK」を押したとき
        /// </summary>
        /// <param name="sender">ボタンの押下処理を行ったオブジェクト</param>
        /// <param name="e">ボタンの押下処理に渡されたイベントデータ</param>
        private void OKCommand_Execute(Object sender, EventArgs e)
        {
            bool success = false;
            // No recorded filter means nothing was previewed yet, so OK has to run smoothing now.
            if (dataEditController.FilterEditingType == null)
            {
                success = DoFilter();
            }
            else
            {
                // The Tag cast relies on DoFilter having stored a SmoothingParameter in the last
                // EditingTypeSmoothing record.
                EditingTypeSmoothing lastEditSetting = dataEditController.FilterEditingType.GetLastEditingType<EditingTypeSmoothing>();
                SmoothingParameter nowSetting = new SmoothingParameter();
                commandController.SetValueToSettings(nowSetting);

                //前回と設定が変わっていれば平滑化をやり直す
                SmoothingParameter lastSetting = (SmoothingParameter)lastEditSetting.Tag;
                // Example: a preview with 5 points followed by OK with 7 points differs in Points
                // and reruns; the same three values are accepted without rerunning.
                if (lastSetting.Method != nowSetting.Method ||
                    lastSetting.Dimensional != nowSetting.Dimensional ||
                    lastSetting.Points != nowSetting.Points)
                {
                    success = DoFilter();
                }
                else
                {
                    success = true;
                }
            }

            if (!success)
            {
                // On failure, including cancelling the progress dialog, the dialog stays open and
                // the edit continues.
                return;
            }

            // DialogResult is set before Close so form_FormClosing sees OK and keeps the edit.
            form.DialogResult = DialogResult.OK;
            form.Close();
        }

        /// <summary>
        /// 「キャンセル」を押したとき
        /// </summary>
        /// <param name="sender">ボタンの押下処理を行ったオブジェクト</param>
        /// <param name="e">ボタンの押下処理に渡されたイベントデータ</param>
        private void CancelCommand_Execute(Object sender, EventArgs e)
        {
            // Closing with Cancel makes form_FormClosing cancel the edit.
            form.DialogResult = DialogResult.Cancel;
            form.Close();
        }

        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close except through OK, whatever DialogResult it leaves, discards the edit.
            if (form.DialogResult != DialogResult.OK)
            {
                dataEditController.CancelEdit();
            }
        }

        /// <summary>
        /// 平滑化をかける
        /// </summary>
        private bool DoFilter()
        {
            // The wait cursor is restored to Default in finally, whether smoothing succeeds, fails
            // or throws.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            try
            {
                D3MeasurementDocument doc = dataEditController.Document;

                Form owner;
                // This local shadows the dialog field and refers to the document window. The
                // progress dialog's owner is its MDI parent, or else its own owner, which may be
                // null.
                Form form = dataEditController.DocForm.AsForm;
                if (form.IsMdiChild)
                {
                    owner = form.MdiParent;
                }
                else
                {
                    owner = form.Owner;
                }

                //以前に平滑化をかけていたら元に戻す
                bool haveLastOperation = false;
                // The earlier filter is undone first, so each run smooths the data as it was
                // before the last filter.
                if (dataEditController.FilterEditingType != null)
                {
                    dataEditController.UndoFilter(false);
                    haveLastOperation = true;
                }

                //平滑化の実行
                SmoothingParameter parms = new SmoothingParameter();
                commandController.SetValueToSettings(parms);

                // isSample is false, so the full height data is smoothed. On success the result is
                // applied between BeginFilter and EndFilter, and the parameters go into the
                // record's Tag for OK's comparison.
                if (SmoothingExecutor.Execute(doc.Data, false, parms, owner))
                {
                    dataEditController.BeginFilter();
                    doc.Data.ModelData.HeightData.ApplySmooth();

                    RestorableEditingType type = new EditingTypeSmoothing();
                    type.Tag = parms;
                    dataEditController.EndFilter(type, null, false);
                    return true;
                }
                else
                {
                    // On failure the filter is cancelled, and EndUpdate is called only when an
                    // earlier filter was undone above.
                    dataEditController.CancelFilter();
                    if (haveLastOperation)
                    {
                        doc.Data.EndUpdate();
                    }
                    return false;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
