/*
 * Holds an XY clipping rectangle and a Z depth range for the 3D viewer, each with on/off flags. It
 * raises XYChange or ZChange so listeners can react when the clipping changes. Setters,
 * SetXYClipping, SetZClipping and the reset methods write fields and raise the matching event
 * directly. Copy(pSrc) works differently: it snapshots the old state, overwrites every field, then
 * compares the snapshot with the new state to decide which events to raise. Coordinates are stored
 * in whatever order they are given; MinX/MaxX and their Y and Z counterparts put them in order,
 * and Copy compares those ordered bounds.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core {
    /// <summary>
    /// 3Dビュワーのクリッピングデータを管理するクラスです。
    /// </summary>
    /// <version version="1.0.0">
    /// <history>
    /// <item date="2007-02-19">
    /// プロジェクトリニューアル。旧クラスを新Ver1.0.0対応にリニューアル。
    /// </item>
    /// </history>
    /// </version>
    public class D3ViewerClippingData : ICloneable, IDisposable {
        /// <summary>XYClip イベント</summary>
        public event EventHandler XYChange;

        /// <summary>Zクリップ イベント</summary>
        public event EventHandler ZChange;

        /// <summary>X, Yのクリップ</summary>
        bool m_clipX;
        /// <summary>
        /// m_clipX and m_clipY are set and cleared together by SetXYClipping and ResetXYClipping,
        /// but the ClipX and ClipY properties can set them separately, and Copy checks each one on
        /// its own.
        /// </summary>
        bool m_clipY;

        /// <summary>Zのクリップ</summary>
        bool m_clipZ;

        /// <summary>X座標１</summary>
        int m_x1;

        /// <summary>X座標２</summary>
        int m_x2;

        /// <summary>Y座標１</summary>
        int m_y1;

        /// <summary>Y座標２</summary>
        int m_y2;

        /// <summary>Z座標１</summary>
        int m_z1;

        /// <summary>Z座標２</summary>
        int m_z2;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public D3ViewerClippingData() {
            //クリッピング初期化
            this.m_clipX = false;
            // All flags start off and all bounds start at zero, so MinX through MaxZ return 0
            // until set; the constructor raises no events.
            this.m_clipY = false;
            this.m_clipZ = false;
            this.m_x1 = 0;
            this.m_x2 = 0;
            this.m_y1 = 0;
            this.m_y2 = 0;
            this.m_z1 = 0;
            this.m_z2 = 0;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        private void Destruct() {
        }


        /// <summary>
        /// オブジェクトの複製を行います。
        /// </summary>
        /// <returns>新しいインスタンス</returns>
        public virtual object Clone() {
            // Goes through the private static Copy rather than the public one, so no XYChange or
            // ZChange fires, and the clone starts with no event subscribers.
            D3ViewerClippingData c = new D3ViewerClippingData();
            D3ViewerClippingData.Copy(this, c);
            return c;
        }

        /// <summary>
        /// クリッピング情報 ソースからコピー先へ
        /// </summary>
        /// <param name="pSrc">コピー元</param>
        /// <param name="pDest">コピー先</param>
        private static void Copy(D3ViewerClippingData pSrc, D3ViewerClippingData pDest) {
            // Copies only the flags and raw coordinates; the event handler lists of pDest are left
            // as they were.
            pDest.m_clipX = pSrc.m_clipX;
            pDest.m_clipY = pSrc.m_clipY;
            pDest.m_clipZ = pSrc.m_clipZ;

            pDest.m_x1 = pSrc.m_x1;
            pDest.m_x2 = pSrc.m_x2;
            pDest.m_y1 = pSrc.m_y1;
            pDest.m_y2 = pSrc.m_y2;
            pDest.m_z1 = pSrc.m_z1;
            pDest.m_z2 = pSrc.m_z2;
        }

        /// <summary>
        /// クリッピング情報をコピーします。
        /// </summary>
        /// <param name="pSrc">コピー元</param>
        public void Copy(D3ViewerClippingData pSrc) {
            // The old state is captured before anything is overwritten, because the change checks
            // below need both the old and the new values.
            D3ViewerClippingData pOld = new D3ViewerClippingData();
            D3ViewerClippingData.Copy(this, pOld);

            // コピー
            D3ViewerClippingData.Copy(pSrc, this);

            // XY クリップが変更された場合はイベントを発生させます
            if((pOld.m_clipX != this.m_clipX) || (pOld.m_clipY != this.m_clipY)) {
                // Turning X or Y clipping on or off counts as an XY change whatever the
                // coordinates are.
                this.XYChange?.Invoke(this, EventArgs.Empty);
            }
            else {
                // With the flags unchanged, bounds matter only on an axis where clipping was
                // active, and a change in order alone does not count. For example, old X1=10, X2=2
                // and new X1=2, X2=10 both give MinX 2 and MaxX 10, so no event fires. When
                // neither axis clips, changed coordinates raise nothing.
                if(pOld.m_clipX && (pOld.MinX != this.MinX || pOld.MaxX != this.MaxX)) {
                    this.XYChange?.Invoke(this, EventArgs.Empty);
                }
                else if(pOld.m_clipY) {
                    // Reached only when the X check raised no event, so at most one XYChange is
                    // raised per call.
                    if(pOld.MinY != this.MinY || pOld.MaxY != this.MaxY) {
                        this.XYChange?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            // Z クリップが変更された場合はイベントを発生させます
            if(pOld.m_clipZ != this.m_clipZ) {
                // Z follows the same scheme: a toggled flag always raises ZChange, and changed
                // bounds raise it only while Z clipping was on.
                this.ZChange?.Invoke(this, EventArgs.Empty);
            }
            else {
                if(pOld.m_clipZ) {
                    if(pOld.MinZ != this.MinZ || pOld.MaxZ != this.MaxZ) {
                        this.ZChange?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }


        /// <summary>
        /// XY平面クリッピングの領域を指定します
        /// </summary>
        /// <param name="point1">表示領域その１</param>
        /// <param name="point2">表示領域その２</param>
        public void SetXYClipping(Point point1, Point point2) {
            // point1 and point2 may be any two opposite corners, since the Min/Max properties put
            // them in order. Both X and Y clipping are switched on, and XYChange is raised once,
            // after all fields are written.
            this.m_x1 = point1.X;
            this.m_y1 = point1.Y;
            this.m_x2 = point2.X;
            this.m_y2 = point2.Y;
            this.m_clipX = true;
            this.m_clipY = true;
            this.XYChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// XY平面クリッピングを解除します
        /// </summary>
        public void ResetXYClipping() {
            // The coordinates are kept, so setting ClipX and ClipY back to true restores the
            // previous rectangle. XYChange fires even if clipping was already off.
            this.m_clipX = false;
            this.m_clipY = false;
            this.XYChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Z平面クリッピングの領域を指定します
        /// </summary>
        /// <param name="z1">深さ方向の最初の座標</param>
        /// <param name="z2">深さ方向の２つ目の座標</param>
        public void SetZClipping(int z1, int z2) {
            // z1 and z2 may be given in either order; MinZ and MaxZ put them in order.
            this.m_z1 = z1;
            this.m_z2 = z2;
            this.m_clipZ = true;
            this.ZChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Z平面クリッピングを解除します
        /// </summary>
        public void ResetZClipping() {
            // Unlike ResetXYClipping, this raises ZChange only when Z clipping was actually on; Z1
            // and Z2 are kept.
            if(this.m_clipZ) {
                this.m_clipZ = false;
                this.ZChange?.Invoke(this, EventArgs.Empty);
            }
        }

        #region プロパティ
        /// <summary>X座標クリッピングの有効状態を参照/設定します。</summary>
        public bool ClipX {
            // Each setter below raises its event on every assignment, even when the value is
            // unchanged, and does not check the value against the other bound.
            get { return this.m_clipX; }
            set {
                this.m_clipX = value;
                this.XYChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Y座標クリッピングの有効状態を参照/設定します。</summary>
        public bool ClipY {
            get { return this.m_clipY; }
            set {
                this.m_clipY = value;
                this.XYChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Z座標クリッピングの有効状態を参照/設定します。</summary>
        public bool ClipZ {
            get { return this.m_clipZ; }
            set {
                this.m_clipZ = value;
                this.ZChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>X座標クリッピングの開始位置を参照/設定します。</summary>
        public int X1 {
            get { return this.m_x1; }
            set {
                this.m_x1 = value;
                this.XYChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>X座標クリッピングの終端位置を参照/設定します。</summary>
        public int X2 {
            get { return this.m_x2; }
            set {
                this.m_x2 = value;
                this.XYChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Y座標クリッピングの開始位置を参照/設定します。</summary>
        public int Y1 {
            get { return this.m_y1; }
            set {
                this.m_y1 = value;
                this.XYChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Y座標クリッピングの終端位置を参照/設定します。</summary>
        public int Y2 {
            get { return this.m_y2; }
            set {
                this.m_y2 = value;
                this.XYChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Z座標クリッピングの開始位置を参照/設定します。</summary>
        public int Z1 {
            get { return this.m_z1; }
            set {
                this.m_z1 = value;
                this.ZChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Z座標クリッピングの終端位置を参照/設定します。</summary>
        public int Z2 {
            get { return this.m_z2; }
            set {
                this.m_z2 = value;
                this.ZChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Xクリッピング中の最小X座標</summary>
        public int MinX {
            // Computed on every read from the raw pair, so the result holds even when X1 > X2; for
            // example, X1=50, X2=20 gives MinX 20 and MaxX 50.
            get { return Math.Min(this.m_x1, this.m_x2); }
        }

        /// <summary>Xクリッピング中の最大X座標</summary>
        public int MaxX {
            get { return Math.Max(this.m_x1, this.m_x2); }
        }

        /// <summary>Yクリッピング中の最小Y座標</summary>
        public int MinY {
            get { return Math.Min(this.m_y1, this.m_y2); }
        }

        /// <summary>Yクリッピング中の最大Y座標</summary>
        public int MaxY {
            get { return Math.Max(this.m_y1, this.m_y2); }
        }

        /// <summary>Zクリッピング中の最小Z座標</summary>
        public int MinZ {
            get { return Math.Min(this.m_z1, this.m_z2); }
        }

        /// <summary>Zクリッピング中の最大Z座標</summary>
        public int MaxZ {
            get { return Math.Max(this.m_z1, this.m_z2); }
        }
        #endregion


        #region dispose
        /// <summary>
        /// オブジェクトを破棄します。
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            // Destruct runs only when disposing is true, which the public Dispose passes.
            if(disposing) {
                // リソースの開放
                this.Destruct();
            }
        }

        /// <summary>
        /// IDisposable インターフェースメソッド
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
