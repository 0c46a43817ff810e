/*
 * Lets the user pick a model point with a left click in a D3ViewerControl, while passing all mouse
 * input to a view operation that rotates and moves the view. It also shows a hover mark and
 * forwards moves to annotations. MouseDown records the press point unless the view is still
 * rotating. MouseMove decides whether the gesture has become a drag and places the point mark.
 * MouseUp turns a left release without a drag into a pick, stores it in Point and raises Pointed.
 * The mark is in the renderer's BackModels only between Initialize and Uninitialize, tracked by
 * the initialized flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Common.ViewerModel;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Special;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    internal class D3PointOperation : ID3ViewerControlOperation
    {
        /// <summary>
        /// Pixel distance on either axis beyond which a press becomes a drag; from (100,100), a
        /// move to (106,100) is a drag but (105,105) is not, because the test is strictly greater
        /// than 5.
        /// </summary>
        private const int DragThreshold = 5;

        private D3ViewerControl d3Control;
        private D3ViewerControlRenderer renderer;
        private ID3PointMark pointMark;
        private Point3 point;
        private ID3ViewOperation d3Operation;
        private ID3AnnotationOperation annotationOperation;

        private Point startPoint = System.Drawing.Point.Empty;
        private bool dragging = false;
        /// <summary>
        /// Set when a button is pressed while the view is still rotating; the next MouseUp only
        /// clears it, so that press and release stop the rotation without counting as a pick.
        /// </summary>
        private bool cancelContinueRotating = false;
        private bool maskEnable = false;

        /// <summary>
        /// True only between Initialize and Uninitialize; the PointMark setter uses it to decide
        /// whether the mark must also be swapped in BackModels.
        /// </summary>
        private bool initialized = false;

        public D3PointOperation(D3ViewerControl _d3Control, D3ViewerControlRenderer _renderer, ID3AnnotationOperation _annotationOperation, ID3PointMark _pointMark)
        {
            this.d3Control = _d3Control;
            this.renderer = _renderer;
            this.pointMark = _pointMark;
            this.d3Operation = M3DFactory.Instance.CreateD3ViewOperation(_d3Control);
            this.annotationOperation = _annotationOperation;
        }

        #region Dispose
        public void Dispose()
        {
            if (this.pointMark != null)
            {
                d3Control.Renderer.BackModels.Remove(this.pointMark);
                this.pointMark = null;
            }
            this.d3Control = null;
            this.d3Operation.Dispose();
            this.d3Operation = null;
            this.annotationOperation = null;
            Pointed = null;
        }
        #endregion

        #region イベント
        public event EventHandler Pointed;
        #endregion

        #region プロパティ

        /// <summary>
        /// ドラッグ中かどうか
        /// </summary>
        public bool IsInRotation
        {
            get
            {
                return d3Operation.IsInRotation;
            }
        }

        /// <summary>
        /// ポイントした座標
        /// </summary>
        public Point3 Point
        {
            get
            {
                return point;
            }
        }

        /// <summary>
        /// 死角部分無効化フラグ
        /// </summary>
        public bool MaskEnable
        {
            get { return this.maskEnable; }
            set { this.maskEnable = value; }
        }

        /// <summary>
        /// ポイントを指し示す表示用モデル
        /// </summary>
        public ID3PointMark PointMark
        {
            set
            {
                // Before Initialize the mark is only stored, and Initialize adds it later; after
                // Uninitialize the old mark has already been removed, so only the field changes.
                if (this.initialized)
                {
                    if (this.pointMark != null)
                    {
                        this.d3Control.Renderer.BackModels.Remove(this.pointMark);
                    }
                    if (value != null)
                    {
                        this.d3Control.Renderer.BackModels.Add(value);
                    }
                }

                this.pointMark = value;
            }
        }
        #endregion

        #region ID3ViewerControlOperation メソッド
        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        public void Initialize()
        {
            this.d3Operation.Initialize();
            if (this.annotationOperation != null)
            {
                this.annotationOperation.Initialize();
            }
            if (this.pointMark != null)
            {
                d3Control.Renderer.BackModels.Add(this.pointMark);
            }

            this.initialized = true;
        }

        /// <summary>
        /// 終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            this.initialized = false;

            this.d3Operation.Uninitialize();
            if (this.annotationOperation != null)
            {
                this.annotationOperation.Uninitialize();
            }
            if (this.pointMark != null)
            {
                d3Control.Renderer.BackModels.Remove(this.pointMark);
            }
        }
        #endregion
        #region IMouseOperation メソッド
        /// <summary>
        /// D3Viewerコントロールのマウスボタンが押された際に実行します。
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // A press during rotation does not start a new gesture: startPoint and dragging keep
            // their values and the press is flagged as a cancel.
            if (!d3Operation.IsInRotation)
            {
                startPoint = new Point(e.X, e.Y);
                dragging = false;
            }
            else
            {
                cancelContinueRotating = true;
            }
            d3Operation.MouseDown(sender, e);

        }

        /// <summary>
        /// D3Viewerコントロールのマウスボタンが放された際に実行します。
        /// </summary>
        public void MouseUp(object sender, MouseEventArgs e)
        {
            // The view operation's mouse-up is split around the pick logic: BeginMouseUp runs
            // first, and its MouseUp runs after the pick has been decided.
            d3Operation.BeginMouseUp(sender, e);

            bool pointClick = false;
            if (!this.cancelContinueRotating)
            {
                if (!dragging && e.Button == MouseButtons.Left) //移動していなくて左クリックだったら
                {
                    pointClick = true;
                    //現在位置からポイントを決める   
                    point = D3ViewerUtility.GetModelPosition(new Point(e.X, e.Y), d3Control);

                    if (Pointed != null)
                    {
                        Pointed(this, EventArgs.Empty);
                    }
                }
                startPoint = System.Drawing.Point.Empty;
                dragging = false;
            }
            else
            {
                this.cancelContinueRotating = false;
            }

            //クリックの場合は移動モードを抑止
            bool backup = d3Operation.RotationEnabled;
            // For a pick click, rotation is switched off only for the view operation's MouseUp, so
            // the click does not start a move; finally restores the saved setting even if MouseUp
            // throws.
            try
            {
                if (pointClick)
                {
                    d3Operation.RotationEnabled = false;
                }
                d3Operation.MouseUp(sender, e);
            }
            finally
            {
                d3Operation.RotationEnabled = backup;
            }
        }

        /// <summary>
        /// D3Viewerコントロールのマウスが動いた際に実行します。
        /// </summary>
        public void MouseMove(object sender, MouseEventArgs e)
        {
            // GDI描画はデバイスロスト問題があるため抑制する
            object lockObj = null;

            try
            {
                // During a drag or rotation the mark and the annotations are hidden rather than
                // updated, and rendering is suspended only if one of them actually changes, using
                // a single token.
                if (dragging || d3Operation.IsInRotation)
                {
                    if (this.pointMark != null && this.pointMark.Enabled) // GDII描画更新
                    {
                        lockObj = SuspendRender();
                        this.pointMark.Enabled = false;
                    }

                    if (this.annotationOperation != null && this.annotationOperation.Enabled)
                    {
                        if (lockObj == null)
                        {
                            lockObj = SuspendRender();
                        }

                        this.annotationOperation.Enabled = false;
                    }
                }
                else
                {
                    lockObj = SuspendRender();

                    // Point.Empty is the 'no press' marker, so a press exactly at (0,0) is treated
                    // the same as no press and never becomes a drag.
                    if (!startPoint.IsEmpty)
                    {
                        if (!dragging)
                        {   //マウス開始地点から一定以上動いていたら
                            if (Math.Abs(e.X - startPoint.X) > DragThreshold || Math.Abs(e.Y - startPoint.Y) > DragThreshold)
                            {
                                dragging = true;
                            }
                        }

                    }

                    if (this.pointMark != null)
                    {
                        Point3 point = D3ViewerUtility.GetModelPosition(new Point(e.X, e.Y), d3Control);
                        // Only the X and Y of the model position are used; they are what the
                        // clipping and validity checks below take.
                        Point pt = new Point(point.X, point.Y);

                        // The mark is shown only inside the clipping area and only if it passes
                        // one check chosen by MaskEnable: IsValidData when true, IsValidPoint when
                        // false. Otherwise it is hidden.
                        if (D3ViewerUtility.IsPointInClippingArea(d3Control.D3ViewerData, pt)
                            && ((this.MaskEnable && D3ViewerUtility.IsValidData(d3Control.D3ViewerData, pt)
                            || !this.MaskEnable && D3ViewerUtility.IsValidPoint(d3Control.D3ViewerData, pt))))
                        {
                            this.pointMark.SetPoint(pt);
                            this.pointMark.Enabled = true;
                        }
                        else
                        {
                            this.pointMark.Enabled = false;
                        }
                    }

                    if (this.annotationOperation != null)
                    {
                        this.annotationOperation.MouseMove(sender, e);
                    }
                }

                // The view operation sees every move, dragging or not, after the mark and
                // annotations have been updated.
                d3Operation.MouseMove(sender, e);
            }
            finally
            {
                if (lockObj != null)
                {
                    ResumRender(lockObj);
                }
            }
        }

        /// <summary>
        /// D3Viewerコントロールのマウスホイールが回転した際に実行します。
        /// </summary>
        public void MouseWheel(object sender, MouseEventArgs e)
        {
            d3Operation.MouseWheel(sender, e);
        }

        #endregion
        #region プライベート メソッド

        /// <summary>
        /// Each call makes a new object as its token, so the matching ResumRender must receive that
        /// same object.
        /// </summary>
        private object SuspendRender()
        {
            object lockObj = new object();

            if (this.renderer != null)
            {
                this.renderer.SuspendRender(lockObj);
            }
            return lockObj;
        }

        /// <summary>
        /// With no renderer nothing was suspended, so the control is rendered directly to show the
        /// changes to the mark and annotations.
        /// </summary>
        private void ResumRender(object lockObj)
        {
            if (this.renderer != null)
            {
                this.renderer.ResumeRender(lockObj);
            }
            else
            {
                this.d3Control.Render();
            }
        }
        #endregion
    }
}
