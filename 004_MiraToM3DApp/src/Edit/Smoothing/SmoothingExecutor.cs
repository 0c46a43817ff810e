/*
 * Runs smoothing on a background worker while a modal progress form is shown, and returns whether
 * the run reported success. The form's Shown event starts the worker. DoWork calls one of two
 * smoothing routines and sends progress through ReportProgress; ProgressChanged updates the form.
 * RunWorkerCompleted sets the form's DialogResult, which ends the modal dialog. The form's
 * Canceled event sets a CancelRequest that the smoothing routine receives. GetMemorySize returns a
 * checker that reports memory as always available and frees nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.Smoothing
{
    /// <summary>
    /// 平滑化を実行するクラス
    /// </summary>
    static class SmoothingExecutor
    {
        /// <summary>
        /// バックアップおよびサンプルデータ用バッファのメモリサイズ算出
        /// </summary>
        /// <returns>メモリサイズ取得インタフェース</returns>
        public static IMemorySizeChecker GetMemorySize()
        {
            // A new checker is built on each call; it reports allocation success without checking
            // anything.
            return new MemorySizeChecker();
        }

        /// <summary>
        /// 平滑化処理の実行
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="isSample">サンプルデータを用いて平滑化を行うかどうか</param>
        /// <returns>OKボタンが押されたか</returns>
        public static bool Execute(D3ViewerData data, bool isSample, SmoothingParameter parameter, Form ownerForm)
        {
            // Captured by the completion handler; it stays false unless that handler runs and
            // reads a true result.
            bool result = false;
            //-----------------------------------------------------------
            // 進捗ダイアログを表示して平滑化処理を行う
            //-----------------------------------------------------------
            using (BackgroundWorker backgroundWorker = new BackgroundWorker())
            using( IProgressForm progressForm = M3DFactory.Instance.CreateProgressForm() )
            {
                // The parameter values are copied into locals before the worker starts, so changes
                // to the parameter object during the run do not reach DoWork.
                MiraTo.M3DUI.Edit.SmoothingDimensional dimensional = parameter.Dimensional;
                SmoothingMethods method = parameter.Method;
                int points = parameter.Points;

                Form form = (Form)progressForm;
                CancelRequest cancelRequest = new CancelRequest();

                // Required, because BackgroundWorker.ReportProgress throws
                // InvalidOperationException when progress reporting is off.
                backgroundWorker.WorkerReportsProgress = true;

                backgroundWorker.DoWork +=
                    delegate(object sender2, DoWorkEventArgs e2)
                    {
                        // Runs on the worker thread; ReportProgress passes the percentage to
                        // ProgressChanged on the thread that started the worker.
                        Action<int> progressReceiver = delegate(int _p)
                        {
                            backgroundWorker.ReportProgress(_p);
                        };

                        /******************************************************/
                        /**  XからYの取得により取得した高さデータの値を  ***/
                        /**  もとにして、データを次元により差を変える  ***/
                        /******************************************************/
                        SmoothingDimensionals dimen = SmoothingDimensionals.DimensionalXY;
                        // One smooths along X when width is at least height, else along Y.
                        // Example: 640×480 gives X, 480×640 gives Y. Two smooths along both.
                        if (dimensional == SmoothingDimensional.One)
                        {
                            if (data.ModelData.ImageWidth >= data.ModelData.ImageHeight)
                            {
                                dimen = SmoothingDimensionals.DimensionalX;
                            }
                            else
                            {
                                dimen = SmoothingDimensionals.DimensionalY;
                            }
                        }
                        // In sample mode the settings are stored on ApplicationData and its Smooth
                        // is called. Otherwise the height data's MakeSmoothedData receives them as
                        // arguments. Either result must be a bool, because the completion handler
                        // casts it.
                        if (isSample)
                        {
                            data.ApplicationData.SmoothingMethod = method;
                            data.ApplicationData.SmoothingDimensional = dimen;
                            data.ApplicationData.SmoothingPoint = points;
                            e2.Result = data.ApplicationData.Smooth(progressReceiver, cancelRequest);
                        }
                        else
                        {
                            e2.Result = data.ModelData.HeightData.MakeSmoothedData(method, dimen, points, progressReceiver, cancelRequest);
                        }

                    };
                backgroundWorker.ProgressChanged +=
                    delegate(object sender2, ProgressChangedEventArgs e2)
                    {
                        progressForm.Progress = e2.ProgressPercentage;
                    };
                backgroundWorker.RunWorkerCompleted +=
                     delegate(object sender2, RunWorkerCompletedEventArgs e2)
                     {
                         // This cast needs DoWork to have stored a bool in Result.
                         result = (bool)e2.Result;
                         if (result)
                         {
                             // Setting DialogResult on a modally shown form closes it, so
                             // ShowDialog returns and both using blocks dispose the worker and the
                             // form.
                             form.DialogResult = DialogResult.OK;
                         }
                         else
                         {
                             form.DialogResult = DialogResult.Cancel;
                         }
                     };
                progressForm.Canceled +=
                     delegate(object sender2, EventArgs e2)
                     {
                         // Only raises the request. The smoothing routine decides when to stop,
                         // and its false result then leads to DialogResult.Cancel.
                         cancelRequest.Cancel();
                     };
                form.Shown +=
                    delegate(object sender2, EventArgs e2)
                    {
                        // The worker starts only once the dialog is visible and is started from
                        // the UI thread, so progress and completion handlers run on that thread
                        // and completion cannot come before the dialog is shown.
                        backgroundWorker.RunWorkerAsync();
                    };

                // With no owner, WinForms uses its default owner for the modal dialog.
                if (ownerForm != null)
                {
                    form.ShowDialog(ownerForm);
                }
                else
                {
                    form.ShowDialog();
                }
            }
            return result;
        }

        /// <summary>
        /// 標準のメモリサイズ取得インタフェース
        /// </summary>
        private class MemorySizeChecker : IMemorySizeChecker
        {
            /// <summary>
            /// メモリ領域が確保可能か
            /// </summary>
            /// <returns></returns>
            public bool AllocMemory()
            {
                // No allocation is attempted, so BeginEdit callers never fail on memory through
                // this checker.
                return true;
            }

            /// <summary>
            /// メモリ領域を解放
            /// </summary>
            public void FreeMemory()
            {
            }
        }
    }
}
