/*
 * Merges a 3D and a 2D point-height operation so callers get one cursor height and one CursorMoved
 * event. Initialize stores the document form mode, subscribes to CursorMoved on the operations
 * that mode shows, clears the cursor value, and only then sets the initialized flag. Until that
 * flag is set, and for hidden views, the D3Opt and D2Opt accessors return null, so calibration and
 * coordinate writes made before Initialize or after Uninitialize are dropped. When a sub-operation
 * moves its cursor, its height is copied here and the event is re-raised with this object as
 * sender.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.PointHeight
{
    // 2D3統合された曲面高さ操作クラス
    internal class ComplexedPointHeightOperation : IDisposable
    {
        #region コンストラクタ

        // コンストラクタ
        public ComplexedPointHeightOperation(D3PointHeightOperation d3Operation, D2PointHeightOperation d2Operation)
        {
            // Ownership passes to this object: Dispose detaches and disposes both operations.
            this.D3Operation = d3Operation;
            this.D2Operation = d2Operation;
        }

        #endregion

        #region プロパティ

        // 3D操作クラス
        public D3PointHeightOperation D3Operation { get; private set; }

        // 2D操作クラス
        public D2PointHeightOperation D2Operation { get; private set; }

        // XYキャリブレーション
        public Calibration XYCalibration
        {
            set
            {
                if (this.D2Opt != null)
                {
                    this.D2Opt.XYCalibration = value;
                }
                if (this.D3Opt != null)
                {
                    this.D3Opt.XYCalibration = value;
                }
            }
        }

        // XY座標
        public ImageCoordinateData XYCoordinate
        {
            // Like the calibrations, this reaches only operations that are initialized and shown.
            // A value set before Initialize is not stored here and is not replayed later.
            set
            {
                if (this.D2Opt != null)
                {
                    this.D2Opt.XYCoordinate = value;
                }
                if (this.D3Opt != null)
                {
                    this.D3Opt.XYCoordinate = value;
                }
            }
        }

        // グラフ用キャリブレーション
        public Calibration GCalibration
        {
            set
            {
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

        // カーソルの位置の曲面高さ値
        public PointHeightResult CursorPointHeight { get; private set; }

        // ドキュメント格納形式
        private D3DocumentFormMode DocumentFormMode { get; set; }

        // 3D操作クラス
        private IPointHeightOperation D3Opt
        {
            get
            {
                // Null unless Initialize has run and the stored mode shows the 3D view; every
                // forwarding setter relies on this to skip inactive operations.
                return this.Initialized && D3DocumentFormModeExtend.IsShowD3(this.DocumentFormMode) ? this.D3Operation : null;
            }
        }

        // 2D操作クラス
        private IPointHeightOperation D2Opt
        {
            get
            {
                return this.Initialized && D3DocumentFormModeExtend.IsShowD2(this.DocumentFormMode) ? this.D2Operation : null;
            }
        }

        // 初期化フラグ
        private bool Initialized { get; set; }

        #endregion

        #region メソッド

        // 初期化
        public void Initialize(D3DocumentFormMode documentFormMode)
        {
            this.DocumentFormMode = documentFormMode;
            // D3表示
            if (D3DocumentFormModeExtend.IsShowD3(this.DocumentFormMode))
            {
                this.D3Operation.CursorMoved += new EventHandler(Operation_CursorMoved);
            }
            // D2表示
            if (D3DocumentFormModeExtend.IsShowD2(this.DocumentFormMode))
            {
                this.D2Operation.CursorMoved += new EventHandler(Operation_CursorMoved);
            }
            // Cleared so a height from an earlier session is not reported before the first cursor
            // move.
            this.CursorPointHeight = null;

            // Set last, so the forwarding setters stay inert until the mode and subscriptions are
            // in place.
            this.Initialized = true;
        }

        // 終了
        public void Uninitialize()
        {
            // Cleared first, so the setters stop forwarding before the handlers are detached. The
            // mode is left unchanged so that the same subscriptions are removed.
            this.Initialized = false;
            this.CursorPointHeight = null;

            // D3表示
            if (D3DocumentFormModeExtend.IsShowD3(this.DocumentFormMode))
            {
                this.D3Operation.CursorMoved -= new EventHandler(Operation_CursorMoved);
            }
            // D2表示
            if (D3DocumentFormModeExtend.IsShowD2(this.DocumentFormMode))
            {
                this.D2Operation.CursorMoved -= new EventHandler(Operation_CursorMoved);
            }
        }

        // カーソルが移動した場合に呼ばれる
        private void Operation_CursorMoved(Object sender, EventArgs e)
        {
            // The sender is one of the subscribed operations, and its CursorPointHeight is the
            // height at its latest cursor position.
            IPointHeightOperation operation = sender as IPointHeightOperation;
            this.CursorPointHeight = operation.CursorPointHeight;
            if (this.CursorMoved != null)
            {
                // Re-raised with this object as sender, so listeners read CursorPointHeight from
                // here.
                this.CursorMoved(this, e);
            }
        }
        #endregion

        #region イベント

        // マウスカーソル移動
        public event EventHandler CursorMoved;

        #endregion

        #region IDisposable メンバ

        // 終了処理
        public void Dispose()
        {
            // Detaches the cursor handler whatever the mode, then disposes each operation and
            // clears its reference, so a repeated Dispose skips it.
            if (this.D3Operation != null)
            {
                this.D3Operation.CursorMoved -= new EventHandler(Operation_CursorMoved);
                this.D3Operation.Dispose();
                this.D3Operation = null;
            }
            if (this.D2Operation != null)
            {
                this.D2Operation.CursorMoved -= new EventHandler(Operation_CursorMoved);
                this.D2Operation.Dispose();
                this.D2Operation = null;
            }
        }

        #endregion
    }
}
