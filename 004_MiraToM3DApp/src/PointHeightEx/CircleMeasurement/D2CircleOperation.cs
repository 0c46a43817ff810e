/*
 * Lets the user place up to three cross markers on the 2D image with the mouse, and keeps a circle
 * and its centre marker fitted to them for a point-height measurement. The markers, circle and
 * centre drawer are created once in the constructor, added to the viewer's model manager by
 * Initialize and removed by Uninitialize, and Dispose calls Uninitialize while still initialized.
 * The mouse handlers add, drag and clear markers. Every position goes through GetValidMousePoint,
 * which applies the view bounds, snapping and the mask. Every change goes through UpdateCircle,
 * which rebuilds the circle and raises CircleChanged. Each mouse handler suspends rendering with a
 * fresh token and resumes it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.M3DApp.PointHeightEx.CircleMeasurement;
using MiraTo.D3Viewer.Core;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.D2View;
using MiraTo.D2Model.Drawing;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.ControlOperation;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    class D2CircleOperation : ID2PointHeightExOperation
    {
        // Pointer が要素間近傍内なら true  
        private static bool IsNear(Point a, Point b)
        {
            // Compares the squared screen distance with Near squared, so no square root is needed;
            // an offset of (3,4) gives 25 and counts as near, while (4,4) gives 32 and does not.
            int d = (a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y);
            return d <= Near * Near;
        }
        /// <summary>
        /// Pick radius, in screen pixels, for grabbing a placed marker through IsNear.
        /// </summary>
        private const int Near = 5;

        private D2ViewerCtrl d2Control;
        private ID2ViewerControlRenderer renderer;
        private D2MagnifyOperation magnifyOperation;
        private MeasurementResultTextOperation resultTextOperation;
        private HeightMeasurementPointSnapping operationSnapping;

        private D2CrossD element0;
        private D2CrossD element1;
        private D2CrossD element2;
        /// <summary>
        /// The three markers in fixed slot order. A marker counts as placed only while Enabled, and
        /// a new point fills the first disabled slot.
        /// </summary>
        private D2CrossD[] elements;
        private D2Circle circle;
        private D2HeightMeasurementPosDrawer center;
        /// <summary>
        /// The marker being dragged, from a left press near it until the next mouse up; null while
        /// no drag is in progress.
        /// </summary>
        private D2CrossD moveElement;

        /// <summary>
        /// Kept from SetDrawingSetting so that SetFigureSize can rescale widths and sizes when the
        /// application scale changes; while null, SetFigureSize leaves the figures as they are.
        /// </summary>
        private LineDrawingSetting circleDrawing;
        private PointDrawingSetting elementDrawing;


        

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public D2CircleOperation(D2ViewerCtrl _d2Control, ID2ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation,
            ResultCollection _results)
        {
            this.d2Control = _d2Control;
            this.renderer = _renderer;
            this.resultTextOperation = _resultTextOperation;
            this.magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(_d2Control);
            this.circle = new D2Circle();
            this.element0 = new D2CrossD();
            this.element1 = new D2CrossD();
            this.element2 = new D2CrossD();
            this.elements = new D2CrossD[] { element0, element1, element2 };
            this.center = new D2HeightMeasurementPosDrawer();

            // The circle drawer stays enabled but holds an empty circle, and the markers and
            // centre start hidden, so nothing shows until points are placed.
            circle.Circle = Circle.Empty;
            circle.Enabled = true;
            foreach (D2CrossD c in elements) c.Enabled = false;
            center.Enabled = false;

            operationSnapping = new HeightMeasurementPointSnapping(d2Control, renderer, _results);
        }


        #region IDisposable メンバー


        public void Dispose()
        {
            // Uninitialize is skipped when Initialize never ran or was already undone, so models
            // and handlers are not removed twice.
            if (initaialized) Uninitialize();
            magnifyOperation.Dispose(); magnifyOperation = null;
        }


        #endregion


        #region 公開プロパティ

        /// <summary>
        /// 要素を変更したら発生
        /// </summary>
        public event EventHandler CircleChanged;


        // モデル座標系の点
        public PointD[] Elements
        {
            // Returns only the placed markers, in slot order, so its length, 0 to 3, is the number
            // of points set.
            get
            {
                List<PointD> l = new List<PointD>();
                foreach (D2CrossD c in elements)
                    if( c.Enabled) l.Add( c.Point);
                return l.ToArray();
            }
        }


        /// <summary>
        /// Empty while fewer than three points are available, counting the hover preview.
        /// </summary>
        public Circle Circle { get { return circle.Circle; } }
        

        // スナッピング
        public bool Snapping
        {
            get { return operationSnapping.Enabled; }
            set { operationSnapping.Enabled = value; }
        }

        public bool CenterVisible
        {
            // Write-only; the next UpdateCircle call overrides it, because that call shows or
            // hides the centre depending on whether a circle exists.
            set { center.Enabled = value; }
        }

        #endregion

        /// <summary>
        /// The image-pixel area where points may lie: the application's view bounds while clipping
        /// is on, otherwise the whole image. Width and height are reduced by one so that Right and
        /// Bottom equal the last pixel index, which matches the inclusive checks in
        /// GetValidMousePoint; a 640x480 image allows X from 0 to 639 and Y from 0 to 479.
        /// </summary>
        private Rectangle ValidBounds
        {
            get
            {
                D3ViewerData d3Data = d2Control.InnerControl.D3ViewerData;
                if (d2Control.Clipping) return d3Data.ApplicationData.ViewBounds;
                return new Rectangle(0, 0, d3Data.ModelData.ImageWidth - 1, d3Data.ModelData.ImageHeight - 1);
            }
        }



        #region ID2PointHeightExOperation メンバー

        public void Initialize()
        {
            // Figures are sized before they are added, so they appear already scaled for the
            // current application scale.
            SetFigureSize();

            foreach (D2CrossD c in elements)
                d2Control.InnerControl.D2ModelManager.Add(c);
            d2Control.InnerControl.D2ModelManager.Add(circle);
            d2Control.InnerControl.D2ModelManager.Add(center);

            // Drops any drag left over from an earlier session.
            this.moveElement = null;

            resultTextOperation.Initialize(renderer);
            operationSnapping.Initialize();

            // Rescales line widths and marker sizes whenever the application scale changes;
            // Uninitialize detaches this handler.
            M3DApplicationScale.Changed += new EventHandler(AutoFontSize_Changed);

            initaialized = true;
        }
        private bool initaialized = false;

        public void Uninitialize()
        {
            // Removing with a new delegate instance works because delegate equality compares the
            // target and the method.
            M3DApplicationScale.Changed -= new EventHandler(AutoFontSize_Changed);

            operationSnapping.Uninitialize();

            foreach (D2CrossD c in elements)
                d2Control.InnerControl.D2ModelManager.Remove(c);
            d2Control.InnerControl.D2ModelManager.Remove(circle);
            d2Control.InnerControl.D2ModelManager.Remove(center);

            // After the result text is released, any handler left by CancelContextMenu is detached
            // from the parent form's menu, so a right press whose menu never opened cannot
            // suppress a later one.
            resultTextOperation.Uninitialize();

            // ポップアップメニューをキャンセルする。
            if (d2Control.ParentForm.ContextMenuStrip != null)
                d2Control.ParentForm.ContextMenuStrip.Opening -= new System.ComponentModel.CancelEventHandler(d2ControlContextMenu_Opening);

            initaialized = false;
        }

        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // A fresh token suspends rendering for this event; the finally block resumes with the
            // same token, even on early returns.
            object suspend = SuspendRender();
            try
            {
                // 結果テキスト上の操作なら無視する。
                if (resultTextOperation.MouseDown(sender, e))
                {
                    return;
                }
                // 拡大鏡操作 
                magnifyOperation.MouseDownOnModel(sender, e);

                // Left button: grab a placed marker if the pointer is within Near pixels of it,
                // otherwise add a point.
                if ((e.Button & MouseButtons.Left) != 0)
                {
                    // 要素の移動
                    foreach (D2CrossD c in elements)
                    {
                        if( c.Enabled)
                            if (IsNear(d2Control.InnerControl.ModelToScreen(c.Point.Round()), e.Location))
                            {
                                // When several markers are within reach, the first in slot order
                                // wins; the drag continues in MouseMoveOnModel and ends in
                                // MouseUpOnModel.
                                this.moveElement = c;
                                return;
                            }
                    }
                    // Null when the pointer is outside the valid bounds or the mask, and then no
                    // point is added.
                    PointD? pt = GetValidMousePoint(e);

                    // 要素の追加
                    if (pt == null) 
                        return;
                    // All three slots are filled, so further clicks do nothing until the points
                    // are cleared.
                    if (Elements.Length >= elements.Length) 
                        return;
                    foreach (D2CrossD c in elements)
                    {
                        if (!c.Enabled)
                        {
                            c.Point = pt.Value;
                            c.Enabled = true;
                            // Rebuilds the circle with the new marker included and raises
                            // CircleChanged.
                            UpdateCircle(pt);
                            break;
                        }
                    }
                }
                else
                {
                    // A right press with any marker placed only arms the context-menu suppression;
                    // the markers are cleared on the matching mouse up.
                    if ((e.Button & MouseButtons.Right) != 0)
                    {

                        // 要素のクリア
                        foreach (D2CrossD c in elements)
                        {
                            if (c.Enabled)
                            {
                                CancelContextMenu();
                                break;
                            }
                        }
                    }
                    
                }
            }
            finally
            {
                ResumRender(suspend);
            }
        }


        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            object suspend = SuspendRender();
            try
            {
                // A magnifier drag takes the mouse up first, so releasing it never moves or clears
                // markers.
                if (magnifyOperation.IsDragging) { magnifyOperation.MouseUpOnModel(sender, e); return; }

                if (resultTextOperation.MouseUp(sender, e)) return;

                // Ends a marker drag. The marker takes the release position when it is valid, and
                // otherwise stays where MouseMoveOnModel last left it.
                if (this.moveElement != null)
                {
                    PointD? pt = GetValidMousePoint(e);
                    if( pt.HasValue)
                        this.moveElement.Point = pt.Value;
                    this.moveElement = null;
                    UpdateCircle(pt);
                    return;
                }
                else
                {

                    // A right release clears every marker when at least one is placed; the menu
                    // was already suppressed on mouse down.
                    if ((e.Button & MouseButtons.Right) != 0)
                    {
                        // 要素のクリア
                        foreach (D2CrossD c in elements)
                        {
                            if (c.Enabled)
                            {
                                ClearElements();
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                ResumRender(suspend);
            }
        }


        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            object suspend = SuspendRender();
            try
            {
                // During a drag the marker follows each valid position, while invalid positions
                // leave it in place; the move cursor is kept either way.
                if (this.moveElement != null)
                {
                    PointD? pt = GetValidMousePoint(e);
                    if (pt.HasValue)
                    {
                        moveElement.Point = pt.Value;
                        UpdateCircle( pt);
                    }
                    d2Control.InnerControl.Cursor = Cursors.SizeAll;
                    return;
                }

                // Result-text and magnifier handling run only when no marker is being dragged.
                if (resultTextOperation.MouseMove(sender, e)) return;
                // 拡大鏡の移動
                magnifyOperation.MouseMoveOnModel(sender, e);
                // While the magnifier drags, the suspension taken for this event is cancelled; the
                // finally block still passes the same token to ResumRender.
                if (magnifyOperation.IsDragging) { CancelSuspendRender(suspend); return; }


                // Hover with no button held: show the move cursor over a marker and the default
                // cursor elsewhere. With exactly two markers the circle is previewed; with zero,
                // one or three markers the pointer only runs snapping, so its target can be shown.
                if (e.Button == MouseButtons.None)
                {
                    int setCount = 0;
                    foreach (D2CrossD c in elements)
                    {
                        if (c.Enabled)
                        {
                            // 要素の移動中はカーソルを変える
                            Point screenP = d2Control.InnerControl.ModelToScreen(c.Point.Round());
                            if (IsNear(screenP, e.Location))
                            {
                                d2Control.InnerControl.Cursor = Cursors.SizeAll;
                                return;
                            }
                            // Reaches the number of placed markers only when the loop ends without
                            // finding a marker under the pointer.
                            setCount++;
                        }
                    }
                    d2Control.InnerControl.Cursor = Cursors.Default;

                    // 要素が２つセットされたら
                    // スナップを有効にした上でカーソル位置に仮の点を描く
                    if (setCount >= 2 && setCount < elements.Length)
                    {
                        // The pointer position, snapped when snapping hits, becomes the third
                        // point, so the circle previews live; an invalid position gives null, and
                        // the preview circle disappears.
                        PointD? pt = GetValidMousePoint(e);
                        UpdateCircle(pt);
                    }
                    else 
                        operationSnapping.Snap(e.Location);
                }
            }
            finally
            {
                ResumRender(suspend);
            }
        }


        /// <summary>
        /// Wheel input drives only the magnifier and leaves the markers unchanged.
        /// </summary>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            // 拡大鏡操作 
            magnifyOperation.MouseWheelOnModel(sender, e);
        }


        public void MouseEnterOnModel(object sender, EventArgs e)
        {
        }


        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// 入力値をクリアして、デフォルト状態にします。
        /// </summary>
        public void ClearElements()
        {
            // Hides every marker, then recomputes with no preview point, which empties the circle,
            // hides the centre and raises CircleChanged.
            foreach (D2CrossD c in elements)
                c.Enabled = false;
            UpdateCircle(null);
        }


        public void SetDrawingSetting(LineDrawingSetting _circleDrawing, PointDrawingSetting _elementDrawing, PointDrawingSetting _centerDrawing)
        {
            this.circleDrawing = _circleDrawing;
            this.elementDrawing = _elementDrawing;

            this.circle.Color = _circleDrawing.Color;

            foreach (D2CrossD c in this.elements)
                c.Color = _elementDrawing.Color;
            center.SetDrawing(_centerDrawing);

            // Applies the scaled widths and sizes now that both settings are stored.
            SetFigureSize();
            // The snapping target is drawn two units larger than the centre marker, and the
            // increase is made on the clone rather than on _centerDrawing.
            PointDrawingSetting s = _centerDrawing.Clone();
            s.Size += 2;
            operationSnapping.TargetPointDrawingSetting = s;
        }


        public void UpdateCircle()
        {
            // Recomputes only when a circle already exists, and without a preview point. The
            // recompute also clears every marker if any marker now lies outside the bounds or the
            // mask.
            if (!circle.Circle.IsEmpty) UpdateCircle(null);
        }


        /// <summary>
        /// 描画を抑止する
        /// </summary>
        private object SuspendRender()
        {
            // A new object serves as the token that ties this suspension to its resume or cancel.
            object lockObj = new object();
            if (renderer != null)renderer.SuspendRender( lockObj);
            return lockObj;
        }


        /// <summary>
        /// 描画抑止を解除する
        /// </summary>
        private void ResumRender( object lockObj)
        {
            // Without a renderer nothing was suspended, so the control is rendered directly.
            if (renderer != null) renderer.ResumeRender(lockObj);
            else d2Control.Render();

        }


        /// <summary>
        /// 描画抑止をキャンセルする
        /// </summary>
        private void CancelSuspendRender(object lockObj)
        {
            if (renderer != null) renderer.CancelSuspend(lockObj);
        }


        /// <summary>
        /// マウスポインタの位置情報に補正をかける
        /// </summary>
        private PointD? GetValidMousePoint(D2MouseEventArgs e)
        {
            // 2D 画像の表示が変更状態（転置とか回転とか）
            Rectangle validBounds = ValidBounds;
            // The raw image coordinates are checked against the inclusive bounds first, so a point
            // right of Right or below Bottom is rejected before snapping runs.
            int imageX = e.ImageX, imageY = e.ImageY;
            if (imageX < validBounds.Left || imageX > validBounds.Right ||
                imageY < validBounds.Top || imageY > validBounds.Bottom)
                return null;

            // スナッピング
            operationSnapping.Snap(e.Location );
            PointD p;
            // A snapped point can lie outside the bounds, so it is checked again; without a snap,
            // the raw pixel becomes the point.
            if (operationSnapping.IsSnapping)
            {
                p = operationSnapping.SnappingPointD;
                if (p.X < validBounds.Left || p.X > validBounds.Right ||
                    p.Y < validBounds.Top || p.Y > validBounds.Bottom)
                    return null;
            }
            else
                p = new PointD(imageX, imageY);

            // 2D 形状がパウチしたマスクの外側
            D3ViewerData d3data = d2Control.InnerControl.D3ViewerData;
            // With a mask present, the point is kept only where the mask is set at its truncated
            // pixel; for example, (12.7, 30.2) is looked up at (12, 30).
            if (d3data.ModelData.MaskData != null)
                if (!d3data.ModelData.MaskData.GetValue((int)p.X, (int)p.Y)) return null;

    
            return p;
        }


        void AutoFontSize_Changed(object sender, EventArgs e)
        {
            SetFigureSize();
        }



        /// <summary>
        /// Rebuilds the circle from the placed markers plus an optional preview point, and moves
        /// the centre marker to the circle's centre.
        /// </summary>
        private void UpdateCircle(PointD? mousePoint)
        {
            try
            {
                // 値の更新
                List<PointD> l = new List<PointD>();

                foreach (D2CrossD c in elements)
                {
                    if (c.Enabled)
                    {
                        // クリッピング状態がかわったりしたケース
                        Rectangle validBounds = ValidBounds;
                        if (!c.Point.Contained(validBounds) )
                        {
                            ClearElements();
                            return;
                        }
                        D3ViewerData d3Data = d2Control.InnerControl.D3ViewerData;
                        if (d3Data.ModelData.MaskData != null)
                        {
                            if (!d3Data.ModelData.MaskData.GetValue((int)c.Point.X, (int)c.Point.Y))
                            {
                                ClearElements();
                                return;
                            }
                        }
                        l.Add(new PointD(c.Point.X, c.Point.Y));
                    }
                }

                // The preview point is added only when exactly two markers are placed, giving
                // three points; when all three markers are placed, the mouse point is ignored.
                if (l.Count >= 2 && l.Count < elements.Length && mousePoint.HasValue)
                     l.Add(new PointD(mousePoint.Value.X, mousePoint.Value.Y));

                // Fewer than three points gives an empty circle, which also hides the centre
                // marker below.
                if(l.Count < 3)
                    circle.Circle = Circle.Empty;
                else
                    circle.Circle = new Circle(l.ToArray());

                // 中心位置の計算
                if (!circle.Circle.IsEmpty)
                {
                    center.Point = circle.Circle.Center;
                    center.Enabled = true;
                }
                else center.Enabled = false;
            }
            finally
            {
                // Raised in finally, so listeners hear of every call, including the early returns
                // through ClearElements, whose nested call raises it as well.
                if (CircleChanged != null) CircleChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// ポップアップメニューをキャンセルする。
        /// </summary>
        private void CancelContextMenu()
        {
            // Subscribes a one-shot handler; the menu itself is affected only when it next tries
            // to open.
            if (d2Control.ParentForm.ContextMenuStrip != null)
                d2Control.ParentForm.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(d2ControlContextMenu_Opening);
        }


        void d2ControlContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip menu = (ContextMenuStrip)sender;
            // The handler detaches itself before cancelling, so only the next opening of the menu
            // is suppressed.
            menu.Opening -= new System.ComponentModel.CancelEventHandler(d2ControlContextMenu_Opening);
            e.Cancel = true;
        }


        /// <summary>
        /// Turns the stored setting values into on-screen sizes through the current application
        /// scale; each cross gets a square size built from the single Size value.
        /// </summary>
        private void SetFigureSize()
        {
            if (circleDrawing != null)
                circle.Width = M3DApplicationScale.GetLineDrawingWidthF(circleDrawing.Width);
            if (elementDrawing != null)
                foreach (D2CrossD c in elements)
                {
                    c.Size = M3DApplicationScale.GetFigureDrawingSize(new Size(elementDrawing.Size, elementDrawing.Size));
                    c.Width = M3DApplicationScale.GetLineDrawingWidthF(elementDrawing.LineWidth);
                }
        }
    }
}
