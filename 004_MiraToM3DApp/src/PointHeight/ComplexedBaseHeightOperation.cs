/*
 * Combines a 3D and a 2D base-height operation so callers see one base height and one base region,
 * whichever view produced them. Initialize stores the document form mode and subscribes to
 * SetBaseHeight only on the operations whose view that mode shows. When either fires, the handler
 * copies the sender's height and rectangle here and re-raises SetBaseHeight with this object as
 * sender. Calibration writes pass through the same mode filter, so they reach only the shown
 * views. Uninitialize reads the mode stored by Initialize, so it detaches the same handlers that
 * were attached. Dispose detaches and disposes both operations.
 */
using System;
using System.Drawing;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.PointHeight
{
    // 2D3操作曲用ベースハイト操作クラス
    internal class ComplexedBaseHeightOperation : IDisposable
    {
        #region コンストラクタ

        // コンストラクタ
        public ComplexedBaseHeightOperation(
            D3BaseHeightOperation d3BaseOperation,
            D2BaseHeightOperation d2BaseOperation)
        {
            // Both operations are kept whatever the mode; which ones are active is decided later
            // from the mode passed to Initialize.
            this.D3Operation = d3BaseOperation;
            this.D2Operation = d2BaseOperation;
        }

        #endregion

        #region プロパティ

        //3D操作クラス
        public D3BaseHeightOperation D3Operation { get; private set; }

        //2D操作クラス
        public D2BaseHeightOperation D2Operation { get; private set; }

        // ベースハイト値
        public int BaseHeight { get; private set; }

        // ベースハイト領域
        public Rectangle BaseRectangle { get; private set; }

        // グラフ用キャリブレーション
        public D3Measurement.Calibration GCalibration
        {
            set
            {
                // D2Opt is null when the stored mode hides the 2D view, so a hidden view never
                // receives the calibration.
                if (this.D2Opt != null)
                {
                    this.D2Opt.GCalibration = value;
                }
                if (this.D3Opt != null)
                {
                    this.D3Opt.GCalibration = value;
                }
            }
        }

        // ドキュメント格納形式
        private D3DocumentFormMode DocumentFormMode { get; set; }

        //3D操作クラス
        private IBaseHeightOperation D3Opt
        {
            // Returns the 3D operation only when the stored mode shows the 3D view, and null
            // otherwise, so callers test for null instead of checking the mode.
            get
            {
                if (!D3DocumentFormModeExtend.IsShowD3(this.DocumentFormMode))
                {
                    return null;
                }
                return this.D3Operation;
            }
        }

        //2D操作クラス
        private IBaseHeightOperation D2Opt
        {
            get
            {
                if (!D3DocumentFormModeExtend.IsShowD2(this.DocumentFormMode))
                {
                    return null;
                }
                return this.D2Operation;
            }
        }

        #endregion

        #region メソッド

        // 初期化
        public void Initialize(D3DocumentFormMode documentFormMode)
        {
            // Stored first because the D3Opt and D2Opt filters and Uninitialize all read this
            // value.
            this.DocumentFormMode = documentFormMode;
            // D3表示
            if (D3DocumentFormModeExtend.IsShowD3(this.DocumentFormMode))
            {
                this.D3Operation.SetBaseHeight += new EventHandler(operation_SetBaseHeight);
            }
            // D2表示
            if (D3DocumentFormModeExtend.IsShowD2(this.DocumentFormMode))
            {
                this.D2Operation.SetBaseHeight += new EventHandler(operation_SetBaseHeight);
            }
        }

        // 終了
        public void Uninitialize()
        {
            // D3表示
            if (D3DocumentFormModeExtend.IsShowD3(this.DocumentFormMode))
            {
                // A new delegate for the same instance method compares equal to the one added in
                // Initialize, so this removes that subscription.
                this.D3Operation.SetBaseHeight -= new EventHandler(operation_SetBaseHeight);
            }
            // D2表示
            if (D3DocumentFormModeExtend.IsShowD2(this.DocumentFormMode))
            {
                this.D2Operation.SetBaseHeight -= new EventHandler(operation_SetBaseHeight);
            }
        }

        // ベースハイト操作によって「SetBaseHeightイベント」が発生した場合に呼ばれる
        private void operation_SetBaseHeight(Object sender, EventArgs e)
        {
            // A direct cast, so a sender that is not an IBaseHeightOperation throws
            // InvalidCastException.
            IBaseHeightOperation operation = (IBaseHeightOperation)sender;
            // The latest event wins: if the 3D operation fires and then the 2D one, BaseHeight and
            // BaseRectangle hold the 2D values.
            this.BaseHeight = operation.BaseHeight;
            this.BaseRectangle = operation.BaseRectangle;
            if (this.SetBaseHeight != null)
            {
                // Re-raised with this object as sender, so subscribers read BaseHeight and
                // BaseRectangle from here and not from the inner operation.
                this.SetBaseHeight(this, e);
            }
        }

        #endregion

        #region イベント

        // ベースハイト設定イベント
        public event EventHandler SetBaseHeight;

        #endregion

        #region IDisposable メンバ

        // 破棄
        public void Dispose()
        {
            // Unsubscribes without checking the mode. Each field is reset to null after disposal,
            // so a repeated Dispose skips operations it has already disposed.
            if (this.D3Operation != null)
            {
                this.D3Operation.SetBaseHeight -= new EventHandler(operation_SetBaseHeight);
                this.D3Operation.Dispose();
                this.D3Operation = null;
            }
            if (this.D2Operation != null)
            {
                this.D2Operation.SetBaseHeight -= new EventHandler(operation_SetBaseHeight);
                this.D2Operation.Dispose();
                this.D2Operation = null;
            }
        }
        #endregion
    }
}
