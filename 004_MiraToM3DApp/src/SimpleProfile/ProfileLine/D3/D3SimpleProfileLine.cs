/*
 * Draws and edits a single profile line in a 3D viewer. The line is shown as a base slicer, with
 * one orthogonal slicer or cutter per vertical or horizontal cursor, plus white start and end
 * marks, a line guide and a cover, all added to the renderer's front models. MouseDown, MouseMove
 * and MouseUp form a state machine on movingTarget. A left click without a drag, while no drag is
 * active, starts a new zero-length line that later moves stretch. A press near an end or on the
 * line starts an endpoint edit or a whole-line drag. Pointer positions are converted to model
 * coordinates and pushed into the slicer through ShowGuide or SetProfilePosition, and UpdateGuide
 * rebuilds roiCurrent from the slicer's top points clamped to the image. Started, Operating,
 * Finished and Cancelled events report each operation, and Dispose detaches the cursor handlers
 * and removes the models.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.D2;
using MiraTo.M3DApp.Profile.D3;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D3
{
    /// <summary>
    /// 3D画面用単純プロファイルのクラスです。
    /// </summary>
    internal class D3SimpleProfileLine : IDisposable
    {
        /// <summary>
        /// Pixel tolerance for hit-testing the line body with IsNearLine; the two ends use
        /// EdgeNearDistance instead.
        /// </summary>
        private const int NearDistance = 7; //マウスやタッチの誤差考慮用に追加

        /// <summary>
        /// The orthogonal slicer length is max(round(min(image height, width) * ratio),
        /// MinCursorLength). For a 720x960 image, 720/6 = 120, so 200 is used; for 1500x1800 it is
        /// 250.
        /// </summary>
        private const double CursorLengthRatio = 1 / 6.0;
        private const int MinCursorLength = 200;

        /// <summary>
        /// The viewer the models are added to; its Renderer converts between screen, 3D and model
        /// coordinates.
        /// </summary>
        private ID3ViewerControl control;
        /// <summary>
        /// Used only to suspend, resume and trigger rendering; model placement goes through
        /// control.Renderer.
        /// </summary>
        private D3ViewerControlRenderer renderer;
        /// <summary>
        /// Holds the base slicer plus the orthogonal slicers and cutters rebuilt from the cursor
        /// collections.
        /// </summary>
        private OrthgonalSlicerSet slicerSet;
        /// <summary>
        /// The base slicer of slicerSet. Its Start and End are the line's stored endpoints, and its
        /// StartTop3D and EndTop3D are projected for hit tests.
        /// </summary>
        private SlicerXY slicer;
        private SlicerCover slicerCover;
        /// <summary>
        /// The start mark is an ellipse and the end mark a rectangle, so the two ends look
        /// different.
        /// </summary>
        private D3FlatEllipse startGuide;
        private D3FlatRectangle endGuide;
        private SlicerGuide lineGuide;
        /// <summary>
        /// Assigned from lineGuide, so it refers to the same object and reads the guide's latest
        /// X1/Y1/X2/Y2. Endpoint edits use those values as the fixed anchor.
        /// </summary>
        private SlicerGuide lineGuidePrev;
        /// <summary>
        /// None when idle. NewStart and NewEnd while a new line is being stretched. Start, End or
        /// Line while an existing line is edited.
        /// </summary>
        private SimpleProfileLineMovingTarget movingTarget = SimpleProfileLineMovingTarget.None;
        /// <summary>
        /// プロファイルラインの編集モード
        /// </summary>
        public SimpleProfileLineEditMode Mode { get; set; } = SimpleProfileLineEditMode.Free;
        private bool profileMark = false;
        private int profileMarkSize = 22;
        private bool mouseEnable = true;
        /// <summary>
        /// Model point of the previous whole-line drag step. Each move is applied as an offset from
        /// it.
        /// </summary>
        private Point ptDrag = new Point(0, 0);
        /// <summary>
        /// The line as it was at the previous drag step. GetNextGuideLinePos offsets this line, not
        /// the slicer.
        /// </summary>
        private ProfileLineRoi roiPrevDrag = ProfileLineRoi.Empty;
        /// <summary>
        /// Press position. It is cleared once the pointer moves past the drag threshold, so a
        /// non-null value in MouseUp means a plain click.
        /// </summary>
        private Point? mouseDownPos = null;
        private ProfileLineRoi roiCurrent = ProfileLineRoi.Empty;
        /// <summary>
        /// Last pointer position handled by MouseMove, used to skip repeated events at the same
        /// point.
        /// </summary>
        private Point oldPoint;
        private bool visible = true;
        private SimpleProfileLineVerticalCursorCollection verticalCursors = null;
        /// <summary>
        /// One wrapper per vertical cursor. UpdateVerticalCursor disposes and recreates them on
        /// every call.
        /// </summary>
        private List<VerticalCursorSlicer> verticalCursorSlicers = new List<VerticalCursorSlicer>();
        private SimpleProfileLineHorizontalCursorCollection horizontalCursors = null;
        /// <summary>
        /// One wrapper per horizontal cursor, rebuilt the same way by UpdateHorizontalCursor.
        /// </summary>
        private List<HorizontalCursorD3Cutter> horizontalCursorD3Cutters = new List<HorizontalCursorD3Cutter>();

        /// <summary>
        /// 単純プロファイルラインの操作開始を通知します。
        /// </summary>
        public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperationStarted;
        /// <summary>
        /// 単純プロファイルラインの操作中を通知します。
        /// </summary>
        public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperating;
        /// <summary>
        /// 単純プロファイルラインの操作終了を通知します。
        /// </summary>
        public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperationFinished;
        /// <summary>
        /// 単純プロファイルラインの操作キャンセルを通知します。
        /// </summary>
        public event EventHandler ProfileLineOperationCancelled;

        /// <summary>
        /// 移動対象を取得します。
        /// </summary>
        public SimpleProfileLineMovingTarget MovingTarget {
            get { return movingTarget; }
        }

        /// <summary>
        /// マウス操作による線の移動を許可するかどうかを取得または設定します。
        /// </summary>
        public bool EnabledMouseMove {
            get { return mouseEnable; }
            set { mouseEnable = value; }
        }

        /// <summary>
        /// プロファイルの始点,終点を示すマークを表示するかどうかを取得または設定します。
        /// </summary>
        public bool ProfileMark {
            get { return profileMark; }
            // Toggling the marks only changes which models are enabled. DrawProfileMark then
            // draws, deferring if rendering is suspended.
            set { 
                profileMark = value;
                UpdateModelEnable(false);
                DrawProfileMark();
            }
        }

        /// <summary>
        /// 始点(X1,Y1)と終点(X2,Y2)に対応する直線を取得または設定します。
        /// </summary>
        public ProfileLineRoi Location {
            get { return roiCurrent; }
            set {
                // Setting an equal value does nothing. Setting Empty leaves the slicer where it
                // is, and UpdateModelEnable then hides every model.
                if(!value.Equals(roiCurrent)) {
                    roiCurrent = value;

                    if(!roiCurrent.IsEmpty) {
                        // Passes showGuid false, so the line guide is hidden after a programmatic
                        // move.
                        SetProfilePosition(roiCurrent.Start, roiCurrent.End, false, roiCurrent.FixedDirection);
                    }
                    UpdateModelEnable(false);
                }
            }
        }

        /// <summary>
        /// プロファイルラインの表示／非表示を取得または設定します。
        /// </summary>
        public bool Visible {
            get { return visible; }
            set {
                // Returns early on an unchanged value, so no model state is touched.
                if(value == visible) { return; }
                visible = value;

                UpdateModelEnable(false);
            }
        }

        /// <summary>
        /// プロファイルラインの透明度を設定します。
        /// </summary>
        public int Alpha {
            set {
                // A fresh token object pairs this SuspendRender with its ResumeRender, and finally
                // resumes even if a setter throws.
                object renderSuspender = new object();
                renderer.SuspendRender(renderSuspender);
                try {
                    // The value is treated as a percentage: 40 gives 0.4. It is not clamped. The
                    // base slicer and every cursor slicer and cutter get the same alpha.
                    double dAlpha = value / 100.0;
                    slicer.Alpha = dAlpha;
                    verticalCursorSlicers.ForEach(v => v.Slicer.Alpha = dAlpha);
                    horizontalCursorD3Cutters.ForEach(h => h.Cutter.Alpha = dAlpha);
                } finally {
                    renderer.ResumeRender(renderSuspender);
                }
            }
        }

        /// <summary>
        /// プロファイルラインの色を設定します。
        /// </summary>
        public Color Color {
            set {
                object renderSuspender = new object();
                renderer.SuspendRender(renderSuspender);
                try {
                    // Only the base slicer is recoloured. The marks and line guide keep the white
                    // set in the constructor.
                    slicer.Color = value;
                } finally {
                    renderer.ResumeRender(renderSuspender);
                }
            }
        }

        /// <summary>
        /// プロファイルの始点,終点を示すマークの大きさを取得または設定します。
        /// </summary>
        public int ProfileMarkSize {
            get { return profileMarkSize; }
            set {
                // Odd sizes are lowered to the next even number, for example 23 becomes 22, so
                // half the size is an exact integer for the mark rectangles and the hit radius.
                if(value % 2 != 0) { value--; }

                if(value != profileMarkSize) {
                    profileMarkSize = value;
                    // Repositions the marks for the new size. The returned change flag is ignored
                    // and nothing is rendered here.
                    UpdateGuide(false);
                }
            }
        }

        private int EdgeNearDistance {
            // Hit radius for the start and end points. The default size 22 gives 11 pixels, which
            // is wider than NearDistance.
            get { return ProfileMarkSize / 2; }
        }
        static private readonly Size NearSize = new Size(NearDistance, NearDistance);

        /// <summary>
        ///単純プロファイル表示用コントロールを初期化します。
        /// </summary>
        public D3SimpleProfileLine(ID3ViewerControl _control, D3ViewerControlRenderer _renderer, SimpleProfileLineVerticalCursorCollection _verticalCursors, SimpleProfileLineHorizontalCursorCollection _horizontalCursors) {
            // Takes the viewer, a renderer and the two cursor collections. It builds every model,
            // adds them to the front models and leaves them disabled until a line exists.
            control = _control;
            renderer = _renderer;

            verticalCursors = _verticalCursors;
            horizontalCursors = _horizontalCursors;

            // The slicer set is created from the viewer's renderer and data, while rendering is
            // driven through _renderer.
            slicerSet = new OrthgonalSlicerSet(control.Renderer, control.D3ViewerData);
            int small = Math.Min(_control.D3ViewerData.ModelData.ImageHeight, _control.D3ViewerData.ModelData.ImageWidth);
            slicerSet.OrthgonalLength = Math.Max((int)Math.Round(small * CursorLengthRatio), MinCursorLength);
            slicer = slicerSet.BaseSlicer;
            // With DrawGuide on and the guide colour tied to the slicer colour, the slicer's own
            // guide follows the Color setter.
            slicer.UseSameColorForGuide = true;
            slicer.Color = control.D3ViewerData.ApplicationData.InvertedBackgroundColor;
            slicer.DrawGuide = true;
            // Each model added here is removed again in Dispose, while control.Renderer still
            // exists.
            control.Renderer.FrontModels.Add(slicerSet);

            // With an empty line, the following UpdateModelEnable call disables every model.
            roiCurrent = ProfileLineRoi.Empty;

            lineGuide = new SlicerGuide(control.Renderer, control.D3ViewerData);
            lineGuide.Width = 2;
            lineGuide.Color = Color.White;
            control.Renderer.FrontModels.Add(lineGuide);

            startGuide = new D3FlatEllipse(control.Renderer);
            startGuide.Width = 2;
            startGuide.Color = Color.White;
            startGuide.BackColor = startGuide.Color;
            control.Renderer.FrontModels.Add(startGuide);

            endGuide = new D3FlatRectangle(control.Renderer);
            endGuide.Width = 2;
            endGuide.Color = Color.White;
            endGuide.BackColor = endGuide.Color;
            control.Renderer.FrontModels.Add(endGuide);

            slicerCover = new SlicerCover(control.Renderer, control.D3ViewerData);
            control.Renderer.FrontModels.Add(slicerCover);

            UpdateModelEnable(false);

            // The collections may be null here. The handlers keep the orthogonal slicers and
            // cutters in step with cursor changes.
            if(verticalCursors != null) {
                verticalCursors.Changed += VerticalCursors_Changed;
            }

            if(horizontalCursors != null) {
                horizontalCursors.Changed += HorizontalCursors_Changed;
            }
        }

        /// <summary>
        /// マウスボタンが押されたときの処理を行います。
        /// </summary>
        public void MouseDown(object _sender, MouseEventArgs _e) {
            // ドラッグ移動判定用の座標を無効な値にしておく
            mouseDownPos = null;

            // mouseDownPos is cleared before these checks, so a hidden or disabled line never
            // records a press for MouseUp to treat as a click.
            if(!Visible) {
                return;
            }

            if(!mouseEnable) {
                return;
            }

            Point ptClient = new Point(_e.X, _e.Y);
            // Recorded for both buttons. MouseUp uses it to recognise a left click that creates a
            // line and a right click that deletes it.
            mouseDownPos = ptClient;
            if(_e.Button == MouseButtons.Left) {
                // 線が存在しない場合は無視
                if(roiCurrent.IsEmpty) {
                    return;
                }

                // 新規登録の場合左クリックを受け付けない
                if(MovingTarget == SimpleProfileLineMovingTarget.NewStart || MovingTarget == SimpleProfileLineMovingTarget.NewEnd) {
                    mouseDownPos = null;
                    movingTarget = SimpleProfileLineMovingTarget.None;
                    ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, this.Location));
                    return;
                }

                // 移動対象
                Point ptStart = control.Renderer.GetD2Position(slicer.StartTop3D);
                Point ptEnd = control.Renderer.GetD2Position(slicer.EndTop3D);
                SimpleProfileLineMovingTarget movingTargetTemp = SimpleProfileLineMovingTarget.None;
                // The start is tested first, then the end, then the body. On a line shorter than
                // the hit radius, the start wins.
                if(ptClient.IsNear(ptStart, EdgeNearDistance)) {
                    movingTargetTemp = SimpleProfileLineMovingTarget.Start;
                } else if(ptClient.IsNear(ptEnd, EdgeNearDistance)) {
                    movingTargetTemp = SimpleProfileLineMovingTarget.End;
                } else if(ptClient.IsNearLine(ptStart, ptEnd, NearDistance)) {
                    movingTargetTemp = SimpleProfileLineMovingTarget.Line;
                }

                // The press missed the line. mouseDownPos stays set, so releasing without a drag
                // starts a new line here and replaces the old one.
                if(movingTargetTemp == SimpleProfileLineMovingTarget.None) { //プロファイルないはあるが選択されていなかった
                    lineGuidePrev = lineGuide;
                    return;
                }
                //LineRoiの始点・終点を含むBoundingBoxの座標がBoundsの範囲外にある場合LineRoiを平行移動
                //平行移動後の線が今回選択した線の場合、移動対象が決定しているので処理を続行し、
                //平行移動後の線が今回選択した線でない場合、移動対象がなくなるので移動対象を変更して処理を終了する
                //平行移動処理で移動分は、Boundデータに収まるように始点・終点で別々に移動するので始点・終点それぞれの移動量が異なる場合があり線の角度が変わる場合がある。
                //この処理は平行移動後の線が今回選択した線でない時または平行移動が不要な場合Flagが折れた状態で終了する。
                D3ViewerClippingData info = control.D3ViewerData.ApplicationData.ClippingData;
                // With clipping on X or Y, the line is first pulled inside ViewBounds. If that
                // moves it, the move is reported as a finished New operation, and the hit test is
                // repeated against the new position.
                if(info.ClipX || info.ClipY) {
                    Rectangle RepositionRange = control.D3ViewerData.ApplicationData.ViewBounds;
                    ProfileLineRoi roiOri = Location;
                    ProfileLineRoi roiMoved = ProfileLineRoi.Empty;
                    SimpleProfileLineUtility.PutLineInBounds(RepositionRange, Mode, roiOri, out roiMoved);//始点・終点で別々に移動
                    if(roiOri.Start != roiMoved.Start || roiOri.End != roiMoved.End) {
                        Location = roiMoved;
                        // NewStart is set only briefly so that ShowGuide takes its slicer branch
                        // and rebuilds roiCurrent and the marks from the moved slicer. It is reset
                        // to None before the Finished event.
                        movingTarget = SimpleProfileLineMovingTarget.NewStart;
                        lineGuidePrev = lineGuide;
                        ShowGuide(Location.Start, Location.End, Location.FixedDirection);
                        ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, this.Location));
                        movingTarget = SimpleProfileLineMovingTarget.None;
                        ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, this.Location));
                        ptStart = control.Renderer.GetD2Position(this.slicer.StartTop3D);
                        ptEnd = control.Renderer.GetD2Position(this.slicer.EndTop3D);
                        // The grabbed part may no longer be under the pointer after repositioning.
                        // In that case the target becomes None and no edit starts.
                        switch(movingTargetTemp) {
                        case SimpleProfileLineMovingTarget.Start:
                            if(!ptClient.IsNear(ptStart, EdgeNearDistance)) {
                                movingTargetTemp = SimpleProfileLineMovingTarget.None;
                            }
                            break;
                        case SimpleProfileLineMovingTarget.End:
                            if(!ptClient.IsNear(ptEnd, EdgeNearDistance)) {
                                movingTargetTemp = SimpleProfileLineMovingTarget.None;
                            }
                            break;
                        case SimpleProfileLineMovingTarget.Line:
                            if(!ptClient.IsNearLine(ptStart, ptEnd, NearDistance)) {
                                movingTargetTemp = SimpleProfileLineMovingTarget.None;
                            }
                            break;
                        }
                    }
                }
                lineGuidePrev = lineGuide;

                // From here on, MouseMove treats movingTarget as an active edit of the chosen
                // part.
                movingTarget = movingTargetTemp;

                switch(movingTarget) {
                case SimpleProfileLineMovingTarget.Start:
                    this.ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.StartingPoint, this.Location));
                    Cursor.Current = Cursors.Hand;
                    break;
                case SimpleProfileLineMovingTarget.End:
                    this.ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.EndPoint, this.Location));
                    Cursor.Current = Cursors.Hand;
                    break;
                case SimpleProfileLineMovingTarget.Line:
                    movingTarget = SimpleProfileLineMovingTarget.Line;
                    // The drag origin is taken in model coordinates, and the line's current slicer
                    // endpoints become the base that later drag offsets are added to.
                    var ptOrgClient = this.ScreenToModel(ptClient);
                    ptDrag = ptOrgClient;
                    roiPrevDrag = SimpleProfileLineUtility.CreateProfileLineRoi(this.slicer.Start, this.slicer.End, roiCurrent.FixedDirection);
                    this.ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.Move, this.Location));
                    Cursor.Current = Cursors.SizeAll;
                    break;
                }

                return;
            }


            // キャンセルは マウス右ボタンのみ
            if(_e.Button == MouseButtons.Right) {
                // 線の移動中は中止する
                switch(MovingTarget) {
                // A right press during any creation or edit cancels it. The line is removed
                // entirely, not restored, and Cancelled is raised.
                case SimpleProfileLineMovingTarget.NewStart:
                case SimpleProfileLineMovingTarget.NewEnd:
                case SimpleProfileLineMovingTarget.Start:
                case SimpleProfileLineMovingTarget.End:
                case SimpleProfileLineMovingTarget.Line:
                    movingTarget = SimpleProfileLineMovingTarget.None;

                    Location = ProfileLineRoi.Empty;

                    // 移動をキャンセル通知
                    this.ProfileLineOperationCancelled?.Invoke(this, EventArgs.Empty);
                    break;
                }

                // A right press while idle does nothing here; deleting the line on a right click
                // is handled in MouseUp.
                return;
            }
        }

        /// <summary>
        /// マウスボタンが離れた時の処理を行います。
        /// </summary>
        public void MouseUp(object _sender, MouseEventArgs _e) {
            // The finally block always clears mouseDownPos, so each press can count as at most one
            // click.
            try {
                if(!Visible) {
                    return;
                }

                if(!mouseEnable) {
                    return;
                }

                Point ptClient = new Point(_e.X, _e.Y);

                switch(MovingTarget) {
                case SimpleProfileLineMovingTarget.None:
                    // A left click while idle creates a line only if the pointer did not move past
                    // the drag threshold since the press.
                    if(_e.Button == MouseButtons.Left && mouseDownPos.HasValue) {
                        // プロファイルなし状態で左ボタン単クリックの場合
                        // プロファイルラインの開始点をクリック位置に設定し、終了点は開始点と同じで
                        // プロファイルラインの移動スライスを新規作成スライス、プロファイル中に設定
                        slicerCover.Enabled = true;
                        ((D3ViewerControl)control).Render();
                        // The cover is enabled and the view rendered first. Each failure path
                        // below disables the cover again.
                        D3ViewerData d3Data = control.D3ViewerData;
                        Point pModelOrg;
                        // The pointer is converted through ScreenToModelS and SlicerModelToScreen
                        // within the image bounds. If conversion fails, no line is created.
                        if(!D3ProfilePointConverter.ConvertMousePointToModel(
                            ptClient, 
                            new Rectangle(0, 0, d3Data.ModelData.ImageWidth - 1, d3Data.ModelData.ImageHeight - 1), // サイズは差し引く
                            (control as Control)?.ClientRectangle ?? Rectangle.Empty,
                            ScreenToModelS,
                            SlicerModelToScreen,
                            out pModelOrg)) {
                            slicerCover.Enabled = false;
                            return;
                        }
                        // Points outside the clipping area are rejected the same way.
                        if(!D3ViewerUtility.IsPointInClippingArea(d3Data, pModelOrg)) {
                            slicerCover.Enabled = false;
                            return;
                        }

                        Point ptModelSta = pModelOrg;

                        // The new line starts with zero length. Later moves in the NewStart state
                        // drag the start away from this anchor.
                        Point ptModelEnd = ptModelSta;

                        // Setting Location goes through SetProfilePosition, which places the
                        // slicer at the click point.
                        Location = SimpleProfileLineUtility.CreateProfileLineRoi(ptModelSta, ptModelEnd, false);

                        // NewStart makes MouseMove stretch the line, and the next left press in
                        // MouseDown finishes it.
                        movingTarget = SimpleProfileLineMovingTarget.NewStart;
                        lineGuidePrev = lineGuide;
                        ShowGuide(Location.Start, Location.End, Location.FixedDirection);

                        // 作成開始を通知
                        ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, Location));

                    } else if(_e.Button == MouseButtons.Right && mouseDownPos.HasValue) {
                        // プロファイルあり状態で右ボタン単クリックの場合
                        // 線が存在する場合
                        if(!Location.IsEmpty) {
                            // A right click without a drag deletes an existing line. This is
                            // reported as a cancel.
                            Location = ProfileLineRoi.Empty;
                            // 削除中止を通知
                            ProfileLineOperationCancelled?.Invoke(this, EventArgs.Empty);
                        }
                    }

                    break;
                // Releasing after an endpoint or line edit returns to idle and raises Finished
                // with the final Location.
                case SimpleProfileLineMovingTarget.Start:
                    movingTarget = SimpleProfileLineMovingTarget.None;

                    // 開始点の編集終了を通知
                    ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.StartingPoint, Location));
                    break;

                case SimpleProfileLineMovingTarget.End:
                    movingTarget = SimpleProfileLineMovingTarget.None;

                    // 終了点の編集終了を通知
                    ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.EndPoint, Location));
                    break;

                case SimpleProfileLineMovingTarget.Line:
                    movingTarget = SimpleProfileLineMovingTarget.None;

                    // 移動の終了を通知
                    ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.Move, Location));
                    break;
                }


                // After any release, guide visibility is recomputed from how close the pointer is
                // to the line. Rendering happens only if an enabled flag changed.
                if(!Location.IsEmpty) {
                    // ガイドの表示
                    Point ptStart = control.Renderer.GetD2Position(slicer.StartTop3D);
                    Point ptEnd = control.Renderer.GetD2Position(slicer.EndTop3D);

                    bool showLineGuid = ptClient.IsNearLine(ptStart, ptEnd, NearDistance);

                    if(UpdateGuide(showLineGuid)) {
                        renderer.Render();
                    }
                }
            } finally {
                mouseDownPos = null;
            }
        }

        /// <summary>
        /// Event handlers are detached first, so cursor changes can no longer rebuild slicers while
        /// the models are torn down.
        /// </summary>
        public void Dispose() {
            if(verticalCursors != null) {
                verticalCursors.Changed -= VerticalCursors_Changed;
                verticalCursors = null;
            }

            if(horizontalCursors != null) {
                horizontalCursors.Changed -= HorizontalCursors_Changed;
                horizontalCursors = null;
            }

            // コントロールが破棄された場合は null になる
            if(control.Renderer != null) {
                control.Renderer.FrontModels.Remove(slicerSet);
                control.Renderer.FrontModels.Remove(lineGuide);
                control.Renderer.FrontModels.Remove(startGuide);
                control.Renderer.FrontModels.Remove(endGuide);
                control.Renderer.FrontModels.Remove(slicerCover);

                verticalCursorSlicers.ForEach(v => v.Dispose());
                verticalCursorSlicers.Clear();

                horizontalCursorD3Cutters.ForEach(h => h.Dispose());
                horizontalCursorD3Cutters.Clear();
            }

            // control is cleared here, so any later call that reaches control.Renderer would fail.
            control = null;

            slicerSet.Dispose();
            slicerSet = null;
            slicer = null;

            lineGuide.Dispose();
            lineGuide = null;

            startGuide.Dispose();
            startGuide = null;

            endGuide.Dispose();
            endGuide = null;

            slicerCover.Dispose();
            slicerCover = null;

            if(lineGuidePrev != null) {
                lineGuidePrev.Dispose();
                lineGuidePrev = null;
            }
        }

        /// <summary>
        /// MouseMoveのイベントを処理します。
        /// </summary>
        public void MouseMove(object _sender, MouseEventArgs _e) {
            if(!Visible) {
                return;
            }
            if(!mouseEnable) {
                return;
            }

            Point ptClient = new Point(_e.X, _e.Y);

            // Once the pointer travels past the drag threshold from the press, the gesture is a
            // drag and MouseUp will not treat it as a click.
            if(mouseDownPos != null && MouseOperationUtility.IsDragSizeMoved(ptClient, mouseDownPos.Value)) {
                mouseDownPos = null;
            }

            // With no line there is nothing to hit-test or move, so creation can only start in
            // MouseUp.
            if(roiCurrent.IsEmpty) {
                return;
            }

            // マウスカーソルの更新処理
            Point ptStart = control.Renderer.GetD2Position(slicer.StartTop3D);
            Point ptEnd = control.Renderer.GetD2Position(slicer.EndTop3D);

            // The cursor shape is set on every move, even at a repeated position, so Windows Forms
            // does not reset it.
            switch(MovingTarget) {
            case SimpleProfileLineMovingTarget.None:
                if(ptClient.IsNear(ptStart, EdgeNearDistance) || ptClient.IsNear(ptEnd, EdgeNearDistance)) {
                    // 始点または終点近辺にポインタがある場合
                    Cursor.Current = Cursors.Hand;
                } else if(ptClient.IsNearLine(ptStart, ptEnd, NearDistance)) {
                    // 線ポインタがある場合
                    Cursor.Current = Cursors.SizeAll;
                }
                break;
            case SimpleProfileLineMovingTarget.Line:
                Cursor.Current = Cursors.SizeAll;
                break;
            // 線の作成と移動の場合
            case SimpleProfileLineMovingTarget.NewStart:
            case SimpleProfileLineMovingTarget.NewEnd:
            case SimpleProfileLineMovingTarget.Start:
            case SimpleProfileLineMovingTarget.End:
                Cursor.Current = Cursors.Hand;
                break;
            }


            // Everything after this point runs only when the pointer has actually moved.
            if(ptClient == oldPoint) {
                return;
            }
            oldPoint = ptClient;

            // プロファイルの表示中はガイドを表示
            if(movingTarget == SimpleProfileLineMovingTarget.None) {
                // The guides are updated only while the pointer is within EdgeNearDistance of the
                // line or the marks are on. The line guide itself needs the tighter NearDistance,
                // or closeness to an end.
                if(ptClient.IsNearLine(ptStart, ptEnd, EdgeNearDistance) || ProfileMark) {
                    bool showGuid = ptClient.IsNearLine(ptStart, ptEnd, NearDistance);
                    showGuid |= ptClient.IsNear(ptStart, EdgeNearDistance);
                    showGuid |= ptClient.IsNear(ptEnd, EdgeNearDistance);
                    if(UpdateGuide(showGuid)) {
                        renderer.Render();
                    }
                } else {
                    // Outside that range the guides are hidden, and a render happens only if an
                    // enabled flag actually changed.
                    bool bStart = startGuide.Enabled;
                    bool bEnd = endGuide.Enabled;
                    bool bLine = lineGuide.Enabled;
                    UpdateModelEnable(false);
                    if(bStart != startGuide.Enabled || bEnd != endGuide.Enabled || bLine != lineGuide.Enabled) {
                        renderer.Render();
                    }
                }
                return;
            }

            Point ptMovePos;
            // The pointer is converted to a model point limited to ViewBounds. If conversion
            // fails, the move is ignored.
            if(!D3ProfilePointConverter.ConvertMousePointToModel(
                ptClient, 
                control.D3ViewerData.ApplicationData.ViewBounds,
                (control as Control)?.ClientRectangle ?? Rectangle.Empty,
                ScreenToModelS,
                SlicerModelToScreen,
                out ptMovePos)) {
                return;
            }

            switch(movingTarget) {
            case SimpleProfileLineMovingTarget.Line:
                // The whole line is shifted by the offset since the previous step, and ptDrag
                // advances so the next move is measured from here.
                roiPrevDrag = GetNextGuideLinePos(ptMovePos);
                ptDrag = ptMovePos;

                // The slicer is updated and Operating is raised only when the clamped position
                // differs from the slicer.
                if(roiPrevDrag.Start != this.slicer.Start || roiPrevDrag.End != this.slicer.End) {
                    SetProfilePosition(roiPrevDrag.Start, roiPrevDrag.End, true, this.Location.FixedDirection);
                    ProfileLineOperating?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.Move, this.Location));
                }
                break;

            case SimpleProfileLineMovingTarget.NewStart:
            case SimpleProfileLineMovingTarget.Start: {
                // The start follows the pointer while the end stays at the guide's current end. In
                // Horizontal mode the Y is locked and in Vertical mode the X; for example, anchor
                // (100,50) and pointer (30,80) in Horizontal mode give start (30,50).
                Point start = ptMovePos;
                Point refer = new Point(lineGuidePrev.X2, lineGuidePrev.Y2);
                switch(Mode) {
                case SimpleProfileLineEditMode.Horizontal:
                    start.Y = refer.Y;
                    break;
                case SimpleProfileLineEditMode.Vertical:
                    start.X = refer.X;
                    break;
                }
                // If ShowGuide swapped the ends, the point under the pointer is now the end. The
                // target flips to NewEnd or End so later moves keep dragging the same point.
                bool reversed = ShowGuide(start, refer, this.Location.FixedDirection);
                UpdateVerticalCursor();
                UpdateHorizontalCursor();

                if(MovingTarget == SimpleProfileLineMovingTarget.NewStart) {
                    if(reversed) {
                        movingTarget = SimpleProfileLineMovingTarget.NewEnd;
                    }

                    ProfileLineOperating?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, this.Location));
                } else {
                    if(reversed) {
                        movingTarget = SimpleProfileLineMovingTarget.End;
                        ProfileLineOperating?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.EndPoint, this.Location));
                    } else {
                        ProfileLineOperating?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.StartingPoint, this.Location));
                    }
                }
                break;
            }

            case SimpleProfileLineMovingTarget.NewEnd:
            case SimpleProfileLineMovingTarget.End: {

                // Mirror of the start case: the start comes from the guide's current start, and
                // the pointer moves the end under the same mode locks.
                Point start = new Point(lineGuidePrev.X1, lineGuidePrev.Y1);
                Point end = ptMovePos;

                switch(Mode) {
                case SimpleProfileLineEditMode.Horizontal:
                    end.Y = start.Y;
                    break;
                case SimpleProfileLineEditMode.Vertical:
                    end.X = start.X;
                    break;
                }

                bool reversed = ShowGuide(start, end, this.Location.FixedDirection);

                UpdateVerticalCursor();
                UpdateHorizontalCursor();

                // A swap turns NewEnd into NewStart, or End into Start. The Operating event names
                // the point the pointer is now dragging.
                if(MovingTarget == SimpleProfileLineMovingTarget.NewEnd) {
                    if(reversed) {
                        movingTarget = SimpleProfileLineMovingTarget.NewStart;
                    }
                    ProfileLineOperating?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, this.Location));
                } else {
                    if(reversed) {
                        movingTarget = SimpleProfileLineMovingTarget.Start;
                        ProfileLineOperating?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.StartingPoint, this.Location));
                    } else {
                        ProfileLineOperating?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.EndPoint, this.Location));
                    }
                }
                break;
            }
            }
        }

        /// <summary>
        /// プロファイルの始点,終点を示すマークを描画します。
        /// </summary>
        public void DrawProfileMark() {
            // While rendering is suspended, the draw is handed to WaintRender as a callback.
            // Otherwise the marks are updated and rendered at once.
            if(renderer.IsRenderSuspending) {
                var suspendInvoker = new Action<object>(InvokeDrawProfileMark);
                renderer.WaintRender(suspendInvoker, null);
            } else {
                InvokeDrawProfileMark(null);
            }
        }
        private void InvokeDrawProfileMark(object args) {
            // showGuide false here, so only the marks (when ProfileMark is on) and not the line
            // guide stay enabled.
            UpdateGuide(false);
            renderer.Render();
        }

        /// <summary>
        /// Positions the guides for a line from start to end and returns whether the ends were
        /// swapped. It always ends by enabling the line guide.
        /// </summary>
        private bool ShowGuide(Point start, Point end, bool fixedDirection) {
            object renderSuspender = new object();
            renderer.SuspendRender(renderSuspender);
            // Half the mark size on each side. The default 22 gives a 22x22 box centred on the
            // point.
            Size guideSize = new Size(ProfileMarkSize / 2, ProfileMarkSize / 2);
            bool reversed = false;
            try {
                // When idle, roiCurrent and all three guides are set directly from the given
                // points and the slicer is not moved. Otherwise the slicer is moved and everything
                // is derived from it.
                if(this.movingTarget == SimpleProfileLineMovingTarget.None) {
                    this.roiCurrent = SimpleProfileLineUtility.CreateProfileLineRoi(start, end, fixedDirection, out reversed);

                    RectangleRoi roiStart = new RectangleRoi(roiCurrent.Start - guideSize, roiCurrent.Start + guideSize);
                    RectangleRoi roiEnd = new RectangleRoi(roiCurrent.End - guideSize, roiCurrent.End + guideSize);

                    this.startGuide.Rectangle = roiStart;
                    this.endGuide.Rectangle = roiEnd;

                    this.lineGuide.X1 = start.X;
                    this.lineGuide.Y1 = start.Y;
                    this.lineGuide.X2 = end.X;
                    this.lineGuide.Y2 = end.Y;
                } else {

                    // Unless the direction is fixed, the points are swapped when IsReverse says
                    // so, and the caller uses the result to switch which end it is dragging.
                    reversed = !fixedDirection && ProfileUtility.IsReverse(start, end);
                    if(reversed) {
                        Point tmp = start;
                        start = end;
                        end = tmp;
                    }

                    // Each endpoint is assigned only when it differs from the slicer's current
                    // value.
                    if(slicer.Start != start) {
                        slicer.Start = start;
                    }

                    if(slicer.End != end) {
                        slicer.End = end;
                    }
                    Point3D startTop3D = this.slicer.StartTop3D;
                    Point3D endTop3D = this.slicer.EndTop3D;

                    // The slicer's top points are mapped back to model coordinates and clamped to
                    // 0..size-1. With width 640, X 700 becomes 639 and X -5 becomes 0.
                    Point3 ptModelStart3 = this.control.Renderer.D3ToModel(startTop3D);
                    Point3 ptModelEnd3 = this.control.Renderer.D3ToModel(endTop3D);
                    ptModelStart3.X = Math.Max(Math.Min(ptModelStart3.X, this.control.D3ViewerData.ModelData.ImageWidth - 1), 0);
                    ptModelStart3.Y = Math.Max(Math.Min(ptModelStart3.Y, this.control.D3ViewerData.ModelData.ImageHeight - 1), 0);
                    ptModelEnd3.X = Math.Max(Math.Min(ptModelEnd3.X, this.control.D3ViewerData.ModelData.ImageWidth - 1), 0);
                    ptModelEnd3.Y = Math.Max(Math.Min(ptModelEnd3.Y, this.control.D3ViewerData.ModelData.ImageHeight - 1), 0);

                    // The marks are placed around the projected screen positions, not the model
                    // points.
                    Point startTop = this.control.Renderer.GetD2Position(startTop3D);
                    Point endTop = this.control.Renderer.GetD2Position(endTop3D);
                    Point ptModelStart = new Point(ptModelStart3.X, ptModelStart3.Y);
                    Point ptModelEnd = new Point(ptModelEnd3.X, ptModelEnd3.Y);

                    RectangleRoi roiStart = new RectangleRoi(startTop - guideSize, startTop + guideSize);
                    RectangleRoi roiEnd = new RectangleRoi(endTop - guideSize, endTop + guideSize);
                    // roiCurrent is rebuilt from the clamped model points, so it never lies
                    // outside the image even if the slicer does.
                    this.roiCurrent = SimpleProfileLineUtility.CreateProfileLineRoi(ptModelStart, ptModelEnd, fixedDirection);
                    this.startGuide.Rectangle = roiStart;
                    this.endGuide.Rectangle = roiEnd;
                    this.lineGuide.X1 = ptModelStart3.X;
                    this.lineGuide.Y1 = ptModelStart3.Y;
                    this.lineGuide.X2 = ptModelEnd3.X;
                    this.lineGuide.Y2 = ptModelEnd3.Y;

                    // With a free direction, lineGuidePrev is pointed at lineGuide again, so later
                    // anchors read the updated guide.
                    if(!fixedDirection) {
                        this.lineGuidePrev = this.lineGuide;
                    }
                }

                UpdateModelEnable(true);

                return reversed;
            } finally {
                // Rendering resumes even if any step above throws.
                renderer.ResumeRender(renderSuspender);
            }
        }

        /// <summary>
        /// ガイドを更新します。
        /// </summary>
        private bool UpdateGuide(bool showGuid) {
            // Returns false with nothing changed when the line is hidden or empty.
            if(!Visible || roiCurrent.IsEmpty) {
                return false;
            }

            Point3D startTop3D = slicer.StartTop3D;
            Point3D endTop3D = slicer.EndTop3D;
            Point startTop = control.Renderer.GetD2Position(startTop3D);
            Point endTop = control.Renderer.GetD2Position(endTop3D);

            Point ptStart = Point.Empty;
            Point ptEnd = Point.Empty;

            // The slicer's top points are mapped to model space and clamped to the image.
            // Rectangle(0,0,W-1,H-1).Right is W-1, so a width of 640 clamps X to 0..639.
            Point3 ptModelStart3 = control.Renderer.D3ToModel(startTop3D);
            Point3 ptModelEnd3 = control.Renderer.D3ToModel(endTop3D);
            var rectModel = new Rectangle(0, 0, control.D3ViewerData.ModelData.ImageWidth - 1, control.D3ViewerData.ModelData.ImageHeight - 1);
            ptStart.X = Math.Max(Math.Min(ptModelStart3.X, rectModel.Right), rectModel.Left);
            ptStart.Y = Math.Max(Math.Min(ptModelStart3.Y, rectModel.Bottom), rectModel.Top);
            ptEnd.X = Math.Max(Math.Min(ptModelEnd3.X, rectModel.Right), rectModel.Left);
            ptEnd.Y = Math.Max(Math.Min(ptModelEnd3.Y, rectModel.Bottom), rectModel.Top);
            Point ptModelStart = ptStart;
            Point ptModelEnd = ptEnd;

            Size guideSize = new Size(ProfileMarkSize / 2, ProfileMarkSize / 2);
            RectangleRoi roiStart = new RectangleRoi(startTop - guideSize, startTop + guideSize);
            RectangleRoi roiEnd = new RectangleRoi(endTop - guideSize, endTop + guideSize);
            // roiCurrent always follows the slicer here, keeping its FixedDirection flag.
            roiCurrent = SimpleProfileLineUtility.CreateProfileLineRoi(ptModelStart, ptModelEnd, roiCurrent.FixedDirection);

            startGuide.Rectangle = roiStart;
            endGuide.Rectangle = roiEnd;
            lineGuide.X1 = ptStart.X;
            lineGuide.Y1 = ptStart.Y;
            lineGuide.X2 = ptEnd.X;
            lineGuide.Y2 = ptEnd.Y;

            // The result is true only when an enabled flag flips. Moving the guides alone returns
            // false, and callers use the result to decide whether to render.
            bool bStart = startGuide.Enabled;
            bool bEnd = endGuide.Enabled;
            bool bLine = lineGuide.Enabled;
            UpdateModelEnable(showGuid);

            if(bStart != startGuide.Enabled || bEnd != endGuide.Enabled || bLine != lineGuide.Enabled) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Moves the slicer to the given ends and rebuilds the cursor slicers and guides. It
        /// renders when the guide is requested, when visibility changed, or when the ends differ
        /// from the slicer before the call.
        /// </summary>
        private void SetProfilePosition(Point start, Point end, bool showGuid, bool fixedDirection) {
            bool isMove = false;
            if(start != slicer.Start || end != slicer.End) {
                isMove = true;
            }
            // With a free direction, the ends are stored in the order IsReverse prefers, so a line
            // dragged backwards keeps a consistent start and end.
            if(fixedDirection || !ProfileUtility.IsReverse(start, end)) {
                slicer.Start = start;
                slicer.End = end;
            } else {
                slicer.Start = end;
                slicer.End = start;
            }

            // The cursor slicers and cutters are recreated after each move of the base slicer.
            UpdateVerticalCursor();
            UpdateHorizontalCursor();

            bool refresh = UpdateGuide(showGuid);

            if(showGuid || refresh || isMove) {
                renderer.Render();
            }
        }

        /// <summary>
        /// スクリーン上の座標 → モデル上の座標へ変換します。
        /// </summary>
        private Point ScreenToModel(Point point) {
            // Projects a screen point into 3D and drops the model Z. It is used only for the drag
            // origin in MouseDown.
            Point3D point3D = control.Renderer.GetD3Position(point);
            Point3 model = control.Renderer.D3ToModel(point3D);

            return new Point(model.X, model.Y);
        }

        /// <summary>
        /// Returns null when GetD3PositionS yields an empty point, which the point converter treats
        /// as a failed conversion.
        /// </summary>
        private Point? ScreenToModelS(Point point) {
            Point3D point3D = control.Renderer.GetD3PositionS(point);
            if(point3D.IsEmpty) {
                return null;
            }
            Point3 model = control.Renderer.D3ToModel(point3D);

            return new Point(model.X, model.Y);
        }

        /// <summary>
        /// Builds a model point at the given X,Y with a fixed Z, converts it to 3D, divides the 3D
        /// Z by 1.1 and projects it to double-precision screen coordinates.
        /// </summary>
        private PointD SlicerModelToScreen(Point point) {
            var pointModel = new Point3(point.X, point.Y, 0xFFFF);
            var pointSliceD3 = control.Renderer.ModelToD3(pointModel);
            pointSliceD3.Z /= 1.1;

            return control.Renderer.GetD2PositionD(pointSliceD3);
        }


        /// <summary>
        /// Moves the drag base line by the pointer offset while keeping it inside ViewBounds and
        /// keeping its X and Y extent.
        /// </summary>
        private ProfileLineRoi GetNextGuideLinePos(Point ptModel) {
            Rectangle range = control.D3ViewerData.ApplicationData.ViewBounds;

            int offsetX = ptModel.X - ptDrag.X;
            int offsetY = ptModel.Y - ptDrag.Y;

            Point newStart = new Point(roiPrevDrag.Start.X, roiPrevDrag.Start.Y);
            newStart.X += offsetX;
            newStart.Y += offsetY;
            // The start is clamped first, and the offset is then recomputed from how far the
            // clamped start actually moved.
            if(newStart.X < range.Left) {
                newStart.X = range.Left;
            }
            if(newStart.X > range.Right) {
                newStart.X = range.Right;
            }
            if(newStart.Y < range.Top) {
                newStart.Y = range.Top;
            }
            if(newStart.Y > range.Bottom) {
                newStart.Y = range.Bottom;
            }

            offsetX = newStart.X - roiPrevDrag.Start.X;
            offsetY = newStart.Y - roiPrevDrag.Start.Y;

            Point newEnd = new Point(roiPrevDrag.End.X, roiPrevDrag.End.Y);
            newEnd.X += offsetX;
            newEnd.Y += offsetY;
            if(newEnd.X < range.Left) {
                // If the end overshoots, the start is pulled back by the same amount. For example,
                // with range X 0..99, start 10 and end 90, offset 20 gives start 30 and end 110;
                // the overshoot of 11 gives start 19 and end 99, so the length stays 80.
                newStart.X -= newEnd.X - range.Left;
                newEnd.X = range.Left;
            }
            if(newEnd.X > range.Right) {
                newStart.X -= newEnd.X - range.Right;
                newEnd.X = range.Right;
            }
            if(newEnd.Y < range.Top) {
                newStart.Y -= newEnd.Y - range.Top;
                newEnd.Y = range.Top;
            }
            if(newEnd.Y > range.Bottom) {
                newStart.Y -= newEnd.Y - range.Bottom;
                newEnd.Y = range.Bottom;
            }

            ProfileLineRoi newGuidePos = SimpleProfileLineUtility.CreateProfileLineRoi(newStart, newEnd, roiPrevDrag.FixedDirection);

            return newGuidePos;
        }

        /// <summary>
        /// D3の各図形の表示状態を更新します。
        /// </summary>
        private void UpdateModelEnable(bool showGuide) {
            // While visible with a line, the slicer set and cover are always shown, the marks when
            // ProfileMark is on or showGuide is set, and the line guide only with showGuide.
            if(Visible && !roiCurrent.IsEmpty) {
                slicerSet.Enabled = true;
                slicerCover.Enabled = true;

                if(ProfileMark || showGuide) {
                    startGuide.Enabled = true;
                    endGuide.Enabled = true;
                } else {
                    startGuide.Enabled = false;
                    endGuide.Enabled = false;
                }

                lineGuide.Enabled = showGuide;
            } else {
                slicerSet.Enabled = false;
                slicerCover.Enabled = false;
                startGuide.Enabled = false;
                endGuide.Enabled = false;
                lineGuide.Enabled = false;
            }
        }

        /// <summary>
        /// Removes every orthogonal slicer, disposes the old wrappers, and creates one per cursor
        /// with the base slicer's current alpha.
        /// </summary>
        private void UpdateVerticalCursor() {
            slicerSet.OrthgonalSlicers.Clear();
            if(verticalCursorSlicers.Any()) {
                verticalCursorSlicers.ForEach(v => v.Dispose());
                verticalCursorSlicers.Clear();
            }
            foreach(var c in verticalCursors) {
                VerticalCursorSlicer color = new VerticalCursorSlicer(c);
                color.Alpha = slicer.Alpha;
                verticalCursorSlicers.Add(color);
                slicerSet.OrthgonalSlicers.Add(color.Slicer);
            }
        }
        /// <summary>
        /// Rebuilds between a suspend and resume keyed by a fresh token; resume runs in finally.
        /// </summary>
        private void VerticalCursors_Changed(object sender, EventArgs e) {
            object renderSuspender = new object();
            renderer.SuspendRender(renderSuspender);
            try {
                UpdateVerticalCursor();
            } finally {
                renderer.ResumeRender(renderSuspender);
            }
        }

        /// <summary>
        /// Same rebuild as for vertical cursors, applied to the cutters and the horizontal cursor
        /// collection.
        /// </summary>
        private void UpdateHorizontalCursor() {
            slicerSet.OrthgonalCutters.Clear();
            if(horizontalCursorD3Cutters.Any()) {
                horizontalCursorD3Cutters.ForEach(h => h.Dispose());
                horizontalCursorD3Cutters.Clear();
            }
            foreach(var c in horizontalCursors) {
                HorizontalCursorD3Cutter color = new HorizontalCursorD3Cutter(c);
                color.Alpha = slicer.Alpha;
                horizontalCursorD3Cutters.Add(color);
                slicerSet.OrthgonalCutters.Add(color.Cutter);
            }
        }

        /// <summary>
        /// Rebuilds the cutters between a suspend and resume, the same way as the vertical handler.
        /// </summary>
        private void HorizontalCursors_Changed(object sender, EventArgs e) {
            object renderSuspender = new object();
            renderer.SuspendRender(renderSuspender);
            try {
                UpdateHorizontalCursor();
            } finally {
                renderer.ResumeRender(renderSuspender);
            }
        }
    }
}
