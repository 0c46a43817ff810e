/*
 * Connects one editable profile line and its measurement cursors to the 2D and 3D viewers of a
 * document form, and keeps drawers, viewer operations and result texts in step with the display
 * settings. After construction, Initialize must run first: it copies the settings into drawers and
 * operations, registers them with the viewers and subscribes to their events, and Uninitialize
 * undoes this. Mouse actions from either viewer are passed on as paired Before/After events. A
 * drag writes the new location into the current line and then refreshes both views. Cursor and
 * color changes re-render only the views that draw them, and an image capture briefly keeps only
 * Fixed cursors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.D3;
using MiraTo.M3DUI;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.D2;
using System.Drawing;
using MiraTo.M3DApp.Profile;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.SimpleProfile.Measurement;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine
{
    /// <summary>
    /// Keeps no profile line list of its own: the collection passed to the constructor is shared by
    /// the 2D and 3D document drawers, while currentProfileLine is the single line being edited.
    /// </summary>
    internal class SimpleProfileLineController
    {
        private D3MeasurementDocument document;
        /// <summary>
        /// Supplies the display mode and both viewer controls; registration and rendering steps
        /// check Mode first so that a hidden view is skipped.
        /// </summary>
        private IDocumentForm documentForm;

        private SimpleProfileDisplaySetting displaySetting;

        /// <summary>
        /// In 2D, d2Operation turns mouse input into profile line events,
        /// d2DocumentProfileLineDrawer draws the shared line collection and d2ProfileLineDrawer
        /// draws the current line together with the vertical cursors.
        /// </summary>
        private D2ViewerControlRenderer d2Renderer;
        private D2SimpleProfileLineOperation d2Operation;
        private D2SimpleProfileLineDrawer d2ProfileLineDrawer;
        private D2DocumentSimpleProfileLineDrawer d2DocumentProfileLineDrawer;

        private D3ViewerControlRenderer d3Renderer;
        private D3SimpleProfileLineOperation d3Operation;
        private D3DocumentSimpleProfileLineDrawer d3DocumentProfileLineDrawer;

        /// <summary>
        /// The combined result texts hold a D3 and a D2 text set, so one object can initialize,
        /// enable and remove the labels for both views.
        /// </summary>
        private ComplexedMeasurementResultTextRenderer resultTextRenderer;
        private ComplexedMeasurementResultTextCollection resultTexts;

        private SimpleProfileCorrectSlopeController correctSlopeController;

        /// <summary>
        /// Starts as Free, which lets SetupDefaultProfileLine pick the line direction from the
        /// shape of the image; the property setter passes every new value to both operations.
        /// </summary>
        private SimpleProfileLineEditMode lineEditMode = SimpleProfileLineEditMode.Free;
        private SimpleProfileLine currentProfileLine = null;
        /// <summary>
        /// These same collection instances are handed to d2ProfileLineDrawer and d3Operation in the
        /// constructor, so changing their contents here changes what those components draw without
        /// reassigning anything. Horizontal cursors go only to the 3D operation, which is why their
        /// changes render only the 3D view.
        /// </summary>
        private SimpleProfileLineVerticalCursorCollection verticalCursors = new SimpleProfileLineVerticalCursorCollection();
        private SimpleProfileLineHorizontalCursorCollection horizontalCursors = new SimpleProfileLineHorizontalCursorCollection();
        /// <summary>
        /// Reused buffer for the 2D screen areas to repaint when a vertical cursor moves; it is
        /// cleared at the start of each move so areas from earlier moves are not repainted again.
        /// </summary>
        private List<Rectangle> d2VerticalCursorInvalidateRect = new List<Rectangle>();

        /// <summary>
        /// Batching state for cursor colors: while cursorColorUpdating is true, the color handlers
        /// only set the two changed flags, and EndUpdateCursorColor renders once from them.
        /// </summary>
        private bool cursorColorUpdating = false;
        private bool verticalCursorColorChanged = false;
        private bool horizontalCursorColorChanged = false;

        /// <summary>
        /// Only builds the components; nothing is registered with a viewer or subscribed to until
        /// Initialize runs. The 2D drawers are sized from the model image size, and the cursor
        /// collections from the field initializers already exist here, because C# runs field
        /// initializers before the constructor body.
        /// </summary>
        public SimpleProfileLineController(D3MeasurementDocument document, IDocumentForm documentForm, SimpleProfileDisplaySetting displaySetting, MeasurementResultTextSet d3ResultTextSet, MeasurementResultTextSet d2ResultTextSet, SimpleProfileLineCollection profileLines)
        {
            this.document = document;
            this.documentForm = documentForm;

            this.displaySetting = displaySetting;

            this.d2Renderer = new D2ViewerControlRenderer(this.documentForm.D2ViewerControl);
            this.d2ProfileLineDrawer = new D2SimpleProfileLineDrawer(this.document.Data.ModelData.ImageSize, this.verticalCursors);
            this.d2ProfileLineDrawer.Unclip = true;
            this.d2DocumentProfileLineDrawer = new D2DocumentSimpleProfileLineDrawer(this.document.Data.ModelData.ImageSize, profileLines);
            this.d2Operation = new D2SimpleProfileLineOperation(this.documentForm.D2ViewerControl, d2ResultTextSet.Operation, d2Renderer, d2DocumentProfileLineDrawer);

            this.d3Renderer = new D3ViewerControlRenderer(this.documentForm.D3ViewerControl);
            this.d3Operation = new D3SimpleProfileLineOperation(this.documentForm.D3ViewerControl, d3Renderer, d3ResultTextSet.Operation, verticalCursors, horizontalCursors);
            // Unlike the 2D drawers, the 3D document drawer draws through the viewer's own
            // renderer and is given the whole document data, not just the image size.
            this.d3DocumentProfileLineDrawer = new D3DocumentSimpleProfileLineDrawer(this.documentForm.D3ViewerControl.Renderer, this.document.Data, profileLines);

            this.correctSlopeController = new SimpleProfileCorrectSlopeController();

            // The D2 text group is built on d2ProfileLineDrawer, so the D2 result labels depend on
            // the same drawer that shows the current line.
            this.resultTexts = new ComplexedMeasurementResultTextCollection(d3ResultTextSet.Texts, d2ResultTextSet.Texts, new SimpleProfileResultTextGroup<SimpleProfileResultD3Flag>(), new SimpleProfileResultD2TextGroup(this.d2ProfileLineDrawer));
            this.resultTextRenderer = new ComplexedMeasurementResultTextRenderer(d3ResultTextSet.Renderer, d2ResultTextSet.Renderer);
        }

        /// <summary>
        /// Call once after construction and pair it with Uninitialize, which removes the handlers,
        /// models and operations added here.
        /// </summary>
        public void Initialize()
        {
            // Subscribed first so that settings changed from now on reach the drawers and
            // operations; the assignments below are only the initial copy.
            this.displaySetting.PropertyChanged += new SettingPropertyChangedEventHandler(this.DisplaySetting_PropertyChanged);

            if (this.documentForm.Mode.IsShowD2())
            {
                // The document drawer draws every line of the shared collection and follows
                // ProfileLineVisible. The current-line drawer below is always enabled and uses the
                // selected-line color, so the line being edited is still drawn when the other
                // lines are hidden.
                this.d2DocumentProfileLineDrawer.Enabled = this.displaySetting.ProfileLineVisible;
                this.d2DocumentProfileLineDrawer.LineWidth = this.displaySetting.D2ProfileLineWidth;
                this.d2DocumentProfileLineDrawer.Color = this.displaySetting.D2ProfileLineColor;
                this.d2DocumentProfileLineDrawer.DirectProfileColor = this.displaySetting.DirectProfileColor;
                this.d2DocumentProfileLineDrawer.DirectProfileVisible = this.displaySetting.DirectProfileVisible;
                this.d2DocumentProfileLineDrawer.ProfileMarkSize = this.displaySetting.D2ProfileMarkSize;
                this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(this.d2DocumentProfileLineDrawer);

                this.d2ProfileLineDrawer.Enabled = true;
                this.d2ProfileLineDrawer.LineWidth = this.displaySetting.D2ProfileLineWidth;
                this.d2ProfileLineDrawer.Color = this.displaySetting.D2ProfileSelectedLineColor;
                this.d2ProfileLineDrawer.DirectProfileColor = this.displaySetting.DirectProfileColor;
                this.d2ProfileLineDrawer.DirectProfileVisible = this.displaySetting.DirectProfileVisible;
                this.d2ProfileLineDrawer.ProfileMarkSize = this.displaySetting.D2ProfileMarkSize;
                this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(this.d2ProfileLineDrawer);

                // Both operations feed the same handlers, and the events are raised with this
                // controller as sender, so listeners do not learn which view an action came from;
                // only the 2D operation reports line selection.
                this.documentForm.D2ViewerControl.SetOperation(this.d2Operation);
                this.d2Operation.ProfileLineOperationStarted += new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperationStarted);
                this.d2Operation.ProfileLineOperationFinished += new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperationFinished);
                this.d2Operation.ProfileLineOperating += new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperating);
                this.d2Operation.ProfileLineOperationCancelled += new EventHandler(this.ProfileLineOperationCancelled);
                this.d2Operation.ProfileLineSelected += new EventHandler<MD3EventArgs<ProfileLineRoi>>(this.D2Operation_ProfileLineSelected);
            }

            if (this.documentForm.Mode.IsShowD3())
            {
                // The 3D document drawer reuses the D2 width and color settings, and
                // DisplaySetting_PropertyChanged keeps it in step with those same properties.
                this.d3DocumentProfileLineDrawer.LineWidth = this.displaySetting.D2ProfileLineWidth;
                this.d3DocumentProfileLineDrawer.Color = this.displaySetting.D2ProfileLineColor;
                this.d3DocumentProfileLineDrawer.SelectedColor = this.displaySetting.D2ProfileSelectedLineColor;
                this.d3DocumentProfileLineDrawer.Enabled = this.displaySetting.ProfileLineVisible;
                this.documentForm.D3ViewerControl.Renderer.BackModels.Add(this.d3DocumentProfileLineDrawer);

                // The D3ProfileMarkVisible setting decides both whether the slicer can be moved
                // and whether the profile mark is drawn.
                this.d3Operation.EnabledSlicerMove = this.displaySetting.D3ProfileMarkVisible;
                this.d3Operation.SlicerColor = this.displaySetting.D3SlicerColor;
                this.d3Operation.SlicerAlpha = this.displaySetting.D3SlicerAlpha;
                this.d3Operation.ProfileMark = this.displaySetting.D3ProfileMarkVisible;
                this.d3Operation.ProfileMarkSize = this.displaySetting.D3ProfileMarkSize;
                this.documentForm.D3ViewerControl.SetOperation(this.d3Operation);
                this.d3Operation.ProfileLineOperationStarted += new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperationStarted);
                this.d3Operation.ProfileLineOperationFinished += new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperationFinished);
                this.d3Operation.ProfileLineOperating += new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperating);
                this.d3Operation.ProfileLineOperationCancelled += new EventHandler(this.ProfileLineOperationCancelled);
            }

            this.resultTextRenderer.Initialize(this.documentForm.Mode, d3Renderer, d2Renderer);

            if (this.documentForm.Mode.IsShowD3())
            {
                this.d3Operation.SlicerVisible = true;
            }

            // Result labels start out following ResultLabelVisible and are toggled afterwards only
            // by the settings handler.
            this.resultTexts.Initialize(this.documentForm.Mode);
            this.resultTexts.TextGroupEnabled = this.displaySetting.ResultLabelVisible;

            // The same pair of handlers serves D3 and D2 captures: before each capture only Fixed
            // cursors are kept, and afterwards the full sets are put back.
            this.documentForm.BeforeGetD3Image += new EventHandler(this.DocumentForm_BeforeGetImage);
            this.documentForm.AfterGetD3Image += new EventHandler(this.DocumentForm_AfterGetImage);
            this.documentForm.BeforeGetD2Image += new EventHandler(this.DocumentForm_BeforeGetImage);
            this.documentForm.AfterGetD2Image += new EventHandler(this.DocumentForm_AfterGetImage);
        }

        /// <summary>
        /// Releases roughly in the reverse order of Initialize. Cursor handlers are removed before
        /// the sets are cleared, so cleared cursors stop calling back into this controller. Each
        /// operation is detached from its viewer before its events are unsubscribed.
        /// </summary>
        public void Uninitialize()
        {
            this.documentForm.BeforeGetD3Image -= new EventHandler(this.DocumentForm_BeforeGetImage);
            this.documentForm.AfterGetD3Image -= new EventHandler(this.DocumentForm_AfterGetImage);
            this.documentForm.BeforeGetD2Image -= new EventHandler(this.DocumentForm_BeforeGetImage);
            this.documentForm.AfterGetD2Image -= new EventHandler(this.DocumentForm_AfterGetImage);

            foreach (SimpleProfileLineVerticalCursor cursor in this.verticalCursors)
            {
                cursor.LocationOnImageChanged -= new EventHandler(VerticalCursor_LocationOnImageChanged);
            }

            this.verticalCursors.Clear(true);

            foreach (SimpleProfileLineHorizontalCursor cursor in this.horizontalCursors)
            {
                cursor.HeightOnD3Changed -= new EventHandler(HorizontalCursor_HeightOnD3Changed);
            }

            this.horizontalCursors.Clear(true);

            this.resultTextRenderer.Uninitialize();

            this.displaySetting.PropertyChanged -= new SettingPropertyChangedEventHandler(this.DisplaySetting_PropertyChanged);

            if (this.documentForm.Mode.IsShowD2())
            {
                this.documentForm.D2ViewerControl.SetOperation(null);
                this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(this.d2DocumentProfileLineDrawer);
                this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(this.d2ProfileLineDrawer);
                this.d2Operation.ProfileLineOperationStarted -= new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperationStarted);
                this.d2Operation.ProfileLineOperationFinished -= new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperationFinished);
                this.d2Operation.ProfileLineOperating -= new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperating);
                this.d2Operation.ProfileLineOperationCancelled -= new EventHandler(this.ProfileLineOperationCancelled);
                this.d2Operation.ProfileLineSelected -= new EventHandler<MD3EventArgs<ProfileLineRoi>>(this.D2Operation_ProfileLineSelected);
                this.d2Operation.CurrentProfileLine = ProfileLineRoi.Empty;
            }

            if (this.documentForm.Mode.IsShowD3())
            {
                this.documentForm.D3ViewerControl.SetOperation(null);
                this.d3Operation.ProfileLineOperationStarted -= new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperationStarted);
                this.d3Operation.ProfileLineOperationFinished -= new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperationFinished);
                this.d3Operation.ProfileLineOperating -= new EventHandler<SimpleProfileLineOperationEventArgs>(this.ProfileLineOperating);
                this.d3Operation.ProfileLineOperationCancelled -= new EventHandler(this.ProfileLineOperationCancelled);
                // Hiding the slicer reverses the SlicerVisible set in Initialize before the 3D
                // document drawer leaves the back models.
                this.d3Operation.SlicerVisible = false;
                this.documentForm.D3ViewerControl.Renderer.BackModels.Remove(this.d3DocumentProfileLineDrawer);
            }

            this.resultTexts.Uninitialize();
        }

        /// <summary>
        /// Setting this updates both operations whatever the display mode; SetupDefaultProfileLine
        /// also reads it to choose the default line direction.
        /// </summary>
        public SimpleProfileLineEditMode LineEditMode
        {
            get
            {
                return this.lineEditMode;
            }
            set
            {
                this.lineEditMode = value;
                this.d2Operation.Mode = this.lineEditMode;
                this.d3Operation.Mode = this.lineEditMode;
            }
        }

        /// <summary>
        /// Each action is reported as a Before/After pair raised back to back. Only
        /// BeforeLineCreatingStart and BeforeLineSelecting carry a profile line location; the
        /// others carry EventArgs.Empty. CancelProfileLine, CreateCopyProfileLine and
        /// SetupDefaultProfileLine raise these events without changing this controller's state.
        /// </summary>
        public event EventHandler<MD3EventArgs<ProfileLineRoi>> BeforeLineCreatingStart;
        public event EventHandler AfterLineCreatingStart;

        public event EventHandler BeforeLineCreatingEnd;
        public event EventHandler AfterLineCreatingEnd;

        public event EventHandler BeforeLineEditingStart;
        public event EventHandler AfterLineEditingStart;

        public event EventHandler BeforeLineEditingEnd;
        public event EventHandler AfterLineEditingEnd;

        public event EventHandler LineOperating;

        public event EventHandler BeforeLineOperatingCancel;
        public event EventHandler AfterLineOperatingCancel;

        public event EventHandler<MD3EventArgs<ProfileLineRoi>> BeforeLineSelecting;
        public event EventHandler AfterLineSelecting;

        /// <summary>
        /// Moves the value-change subscriptions from the old line to the new one, so only the
        /// current line's section data changes and direction locks refresh the viewers. Passing
        /// null detaches the old line and clears the line from both views.
        /// </summary>
        public void SetCurrentProfileLine(SimpleProfileLine profileLine)
        {
            if (this.currentProfileLine != null)
            {
                this.currentProfileLine.SectionDataNmChanged -= new EventHandler(this.CurrentProfileLine_ValueChanged);
                this.currentProfileLine.DirectionLocked -= new EventHandler(this.CurrentProfileLine_ValueChanged);
            }

            this.currentProfileLine = profileLine;

            if (this.currentProfileLine != null)
            {
                this.currentProfileLine.SectionDataNmChanged += new EventHandler(this.CurrentProfileLine_ValueChanged);
                this.currentProfileLine.DirectionLocked += new EventHandler(this.CurrentProfileLine_ValueChanged);
            }

            // Runs even when the same line is set again, which forces both views to refresh.
            this.UpdateViewer();
        }

        public D3SimpleProfileLineOperation D3Operation
        {
            get
            {
                return this.d3Operation;
            }
        }

        public IMeasurementResultText[] D3ResultTexts
        {
            get
            {
                return this.resultTexts.D3Texts.Texts;
            }
        }

        public IMeasurementResultText[] D2ResultTexts
        {
            get
            {
                return this.resultTexts.D2Texts.Texts;
            }
        }

        public SimpleProfileLineVerticalCursor[] VerticalCursors
        {
            get
            {
                return this.verticalCursors.Items;
            }
        }

        public SimpleProfileLineHorizontalCursor[] HorizontalCursors
        {
            get
            {
                return this.horizontalCursors.Items;
            }
        }

        /// <summary>
        /// Touches neither operation; listeners get the same pair that a cancel inside a viewer
        /// produces through ProfileLineOperationCancelled.
        /// </summary>
        public void CancelProfileLine()
        {
            BeforeLineOperatingCancel?.Invoke(this, EventArgs.Empty);
            AfterLineOperatingCancel?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the whole create sequence, start then end, with the current line's location, as
        /// if a new line had been drawn there; when there is no current line nothing is raised.
        /// </summary>
        public void CreateCopyProfileLine()
        {
            if (currentProfileLine == null)
            {
                return;
            }

            ProfileLineRoi roi = currentProfileLine.Location;
            BeforeLineCreatingStart?.Invoke(this, new MD3EventArgs<ProfileLineRoi>(roi));
            AfterLineCreatingStart?.Invoke(this, EventArgs.Empty);

            BeforeLineCreatingEnd?.Invoke(this, EventArgs.Empty);
            AfterLineCreatingEnd?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds a line across the middle of the visible image, then either selects the existing
        /// result that already has that exact line or raises the create sequence for it.
        /// </summary>
        public void SetupDefaultProfileLine()
        {
            // Right and Bottom of this rectangle are the last pixel indices: for a 640 x 480 image
            // it is (0, 0, 639, 479), so Right = 639 and Bottom = 479.
            var imageBounds = new Rectangle(0, 0, this.document.Data.ModelData.ImageWidth - 1, this.document.Data.ModelData.ImageHeight - 1);

            //D3だけの場合は、D2イメージのベストフィットが行われていないため、
            //D3の表示範囲でデフォルトのプロファイルラインを設定する。
            if (this.documentForm.Mode.IsShowD3Only())
            {
                // ViewBounds replaces the full image only when clipping is on for at least one
                // axis; without clipping the whole image is used, even in 3D-only mode.
                if (document.Data.ApplicationData.ClippingData.ClipX || document.Data.ApplicationData.ClippingData.ClipY)
                {
                    imageBounds = document.Data.ApplicationData.ViewBounds;
                }
            }

            ProfileLineRoi roi;
            // Horizontal mode, or Free mode on an area wider than it is tall, gives a horizontal
            // line; any other mode, or Free on a square or tall area, gives a vertical one. For
            // (0, 0, 639, 479) in Free mode 639 > 479, so y = 479 / 2 + 0 = 239 and the line runs
            // from (0, 239) to (639, 239).
            if (this.LineEditMode == SimpleProfileLineEditMode.Horizontal ||
                (this.LineEditMode == SimpleProfileLineEditMode.Free &&
                 imageBounds.Width > imageBounds.Height))
            {
                int y = imageBounds.Height / 2 + imageBounds.Top;
                roi = SimpleProfileLineUtility.CreateProfileLineRoi(new Point(imageBounds.Left, y), new Point(imageBounds.Right, y), false);
            }
            else
            {
                // For a 480 x 640 image the bounds are (0, 0, 479, 639), so x = 479 / 2 = 239 and
                // the line runs from (239, 0) to (239, 639); integer division rounds odd sizes
                // down.
                int x = imageBounds.Width / 2 + imageBounds.Left;
                roi = SimpleProfileLineUtility.CreateProfileLineRoi(new Point(x, imageBounds.Top), new Point(x, imageBounds.Bottom), false);
            }

            // Results that are not simple profile results are skipped, and the first exact
            // location match ends the search.
            bool found = false;
            foreach (var result in this.document.Results)
            {
                var simpleProfileResult = result as ISimpleProfileResult;
                if (simpleProfileResult == null)
                {
                    continue;
                }

                if (simpleProfileResult.ProfileLine.Location.Equals(roi))
                {
                    found = true;
                    break;
                }
            }

            //同じプロファイルラインがあった場合は選択状態にする。
            //追加しない。
            if (found)
            {
                BeforeLineSelecting?.Invoke(this, new MD3EventArgs<ProfileLineRoi>(roi));
                AfterLineSelecting?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // The start and end pairs are raised back to back, so listeners see a finished
                // creation with no ProfileLineOperating in between.
                BeforeLineCreatingStart?.Invoke(this, new MD3EventArgs<ProfileLineRoi>(roi));
                AfterLineCreatingStart?.Invoke(this, EventArgs.Empty);

                BeforeLineCreatingEnd?.Invoke(this, EventArgs.Empty);
                AfterLineCreatingEnd?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces both cursor sets and re-renders only the views that are affected. A set is left
        /// untouched only when it is already empty and the incoming array is null or empty; in
        /// every other case it is replaced, even by identical cursors.
        /// </summary>
        public void SetCursors(SimpleProfileLineVerticalCursor[] vCursors, SimpleProfileLineHorizontalCursor[] hCursors)
        {
            var isVerticalCursorEmpty = !this.verticalCursors.Any() && (vCursors == null || !vCursors.Any());
            var isHorizontalCursorEmpty = !this.horizontalCursors.Any() && (hCursors == null || !hCursors.Any());

            var isVerticalUpdated = isVerticalCursorEmpty ? false : SetVerticalCursors(vCursors);
            var isHorizontalUpdated = isHorizontalCursorEmpty ? false : SetHorizontalCursors(hCursors);

            // Vertical cursors are drawn in both views, so their update renders both, which also
            // covers any horizontal change. A horizontal-only update renders just the 3D view. For
            // example, with no current cursors, vCursors null and two hCursors, only D3 renders.
            if (isVerticalUpdated)
            {
                RenderD2();
                RenderD3();
            }
            else if (isHorizontalUpdated)
            {
                RenderD3();
            }
        }

        /// <summary>
        /// Unsubscribes the old cursors, swaps the contents between BeginUpdate and EndUpdate, then
        /// subscribes the new ones. EndUpdate is in finally so it runs even if a step throws. The
        /// method returns true in every path.
        /// </summary>
        private bool SetVerticalCursors(SimpleProfileLineVerticalCursor[] cursors)
        {
            this.verticalCursors.BeginUpdate();
            try
            {
                foreach (SimpleProfileLineVerticalCursor cursor in this.verticalCursors)
                {
                    cursor.LocationOnImageChanged -= new EventHandler(this.VerticalCursor_LocationOnImageChanged);
                    cursor.ColorChanged -= new EventHandler(this.VerticalCursor_ColorChanged);
                }

                // A cursor taken over from the old set is unsubscribed above and subscribed again
                // below, so reusing it does not add a second handler from this controller.
                this.verticalCursors.Clear(true);

                if (cursors != null &&
                    cursors.Length > 0)
                {
                    this.verticalCursors.AddRange(cursors);
                }

                foreach (SimpleProfileLineVerticalCursor cursor in this.verticalCursors)
                {
                    cursor.LocationOnImageChanged += new EventHandler(this.VerticalCursor_LocationOnImageChanged);
                    cursor.ColorChanged += new EventHandler(this.VerticalCursor_ColorChanged);
                }
            }
            finally
            {
                this.verticalCursors.EndUpdate();
            }

            return true;
        }

        /// <summary>
        /// Same steps as SetVerticalCursors for the horizontal set, but it watches
        /// HeightOnD3Changed instead of the image location.
        /// </summary>
        private bool SetHorizontalCursors(SimpleProfileLineHorizontalCursor[] cursors)
        {
            this.horizontalCursors.BeginUpdate();
            try
            {
                foreach (SimpleProfileLineHorizontalCursor cursor in this.horizontalCursors)
                {
                    cursor.HeightOnD3Changed -= new EventHandler(this.HorizontalCursor_HeightOnD3Changed);
                    cursor.ColorChanged -= new EventHandler(this.HorizontalCursor_ColorChanged);
                }

                this.horizontalCursors.Clear(true);

                if (cursors != null &&
                    cursors.Length > 0)
                {
                    this.horizontalCursors.AddRange(cursors);
                }

                foreach (SimpleProfileLineHorizontalCursor cursor in this.horizontalCursors)
                {
                    cursor.HeightOnD3Changed += new EventHandler(this.HorizontalCursor_HeightOnD3Changed);
                    cursor.ColorChanged += new EventHandler(this.HorizontalCursor_ColorChanged);
                }
            }
            finally
            {
                this.horizontalCursors.EndUpdate();
            }

            return true;
        }

        /// <summary>
        /// Starts batching cursor color changes. A second call while already batching is ignored
        /// and does not reset the flags. Calls do not nest, so the first EndUpdateCursorColor ends
        /// the batch.
        /// </summary>
        public void BeginUpdateCursorColor()
        {
            if (this.cursorColorUpdating)
            {
                return;
            }

            this.cursorColorUpdating = true;
            this.verticalCursorColorChanged = false;
            this.horizontalCursorColorChanged = false;
        }

        /// <summary>
        /// Ends the batch and renders once: a vertical color change renders both views, otherwise a
        /// horizontal one renders only the 3D view, and with no change nothing is rendered. An End
        /// without a matching Begin does nothing.
        /// </summary>
        public void EndUpdateCursorColor()
        {
            if (!this.cursorColorUpdating)
            {
                return;
            }

            this.cursorColorUpdating = false;

            if (this.verticalCursorColorChanged)
            {
                RenderD2();
                RenderD3();
            }
            else if (this.horizontalCursorColorChanged)
            {
                RenderD3();
            }
        }

        /// <summary>
        /// Passes the call only to the 3D operation; the 2D view is not involved.
        /// </summary>
        public void DrawProfileLine()
        {
            this.d3Operation.DrawProfileLine();
        }

        /// <summary>
        /// Each render helper does nothing when its view is hidden, so callers can ask for a render
        /// without checking the mode.
        /// </summary>
        private void RenderD2()
        {
            if (this.documentForm.Mode.IsShowD2())
            {
                this.d2Renderer.Render();
            }
        }

        /// <summary>
        /// Repaints only the given screen rectangles instead of the whole 2D view.
        /// </summary>
        private void RenderD2(Rectangle[] rcInvalidate)
        {
            if (this.documentForm.Mode.IsShowD2())
            {
                this.d2Renderer.Render(rcInvalidate);
            }
        }

        private void RenderD3()
        {
            if (this.documentForm.Mode.IsShowD3())
            {
                this.d3Renderer.Render();
            }
        }

        #region Viewer Operation
        /// <summary>
        /// Raised only by the current line, through the subscriptions made in
        /// SetCurrentProfileLine.
        /// </summary>
        private void CurrentProfileLine_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateViewer();
        }

        /// <summary>
        /// Applies only the properties named in the event. Both shown renderers are suspended under
        /// one token while several changes are applied, and the finally block resumes them with
        /// that same token even if a setter throws. Drawer and operation properties are set whether
        /// or not their view is shown.
        /// </summary>
        private void DisplaySetting_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            object suspendToken = new object();
            try
            {
                if (this.documentForm.Mode.IsShowD2())
                {
                    this.d2Renderer.SuspendRender(suspendToken);
                }

                if (this.documentForm.Mode.IsShowD3())
                {
                    this.d3Renderer.SuspendRender(suspendToken);
                }

                if (e.ContainsPropertyName("ResultLabelVisible"))
                {
                    //結果ラベルの表示
                    this.resultTexts.TextGroupEnabled = this.displaySetting.ResultLabelVisible;
                }

                // The D2 width setting also sets the 3D document drawer's width, matching the
                // values copied in Initialize.
                if (e.ContainsPropertyName("D2ProfileLineWidth"))
                {
                    //D2プロファイルラインの幅
                    this.d2DocumentProfileLineDrawer.LineWidth = this.displaySetting.D2ProfileLineWidth;
                    this.d2ProfileLineDrawer.LineWidth = this.displaySetting.D2ProfileLineWidth;
                    this.d3DocumentProfileLineDrawer.LineWidth = this.displaySetting.D2ProfileLineWidth;
                }

                // The normal line color goes to both document drawers; the current-line drawer
                // keeps the selected color.
                if (e.ContainsPropertyName("D2ProfileLineColor"))
                {
                    //D2プロファイルラインの色
                    this.d2DocumentProfileLineDrawer.Color = this.displaySetting.D2ProfileLineColor;
                    this.d3DocumentProfileLineDrawer.Color = this.displaySetting.D2ProfileLineColor;
                }

                if (e.ContainsPropertyName("ProfileLineVisible"))
                {
                    //2D/3Dプロファイルラインの表示
                    this.d2DocumentProfileLineDrawer.Enabled = this.displaySetting.ProfileLineVisible;
                    this.d3DocumentProfileLineDrawer.Enabled = this.displaySetting.ProfileLineVisible;
                }

                // The selected color goes to the current-line drawer in 2D, but to the document
                // drawer's SelectedColor in 3D, since no separate current-line drawer is used for
                // 3D here.
                if (e.ContainsPropertyName("D2ProfileSelectedLineColor"))
                {
                    //選択中のプロファイルラインの色
                    this.d2ProfileLineDrawer.Color = this.displaySetting.D2ProfileSelectedLineColor;
                    this.d3DocumentProfileLineDrawer.SelectedColor = this.displaySetting.D2ProfileSelectedLineColor;
                }

                if (e.ContainsPropertyName("D2ProfileMarkSize"))
                {
                    //D2プロファイルラインのマークのサイズ
                    this.d2ProfileLineDrawer.ProfileMarkSize = this.displaySetting.D2ProfileMarkSize;
                    this.d2DocumentProfileLineDrawer.ProfileMarkSize = this.displaySetting.D2ProfileMarkSize;
                }

                if (e.ContainsPropertyName("DirectProfileColor"))
                {
                    //直線プロファイルの色
                    this.d2DocumentProfileLineDrawer.DirectProfileColor = this.displaySetting.DirectProfileColor;
                    this.d2ProfileLineDrawer.DirectProfileColor = this.displaySetting.DirectProfileColor;
                }

                if (e.ContainsPropertyName("DirectProfileVisible"))
                {
                    //直線プロファイルの表示
                    this.d2DocumentProfileLineDrawer.DirectProfileVisible = this.displaySetting.DirectProfileVisible;
                    this.d2ProfileLineDrawer.DirectProfileVisible = this.displaySetting.DirectProfileVisible;
                }

                // The D3 slicer and mark settings go straight to the 3D operation; no drawer holds
                // them.
                if (e.ContainsPropertyName("D3SlicerColor"))
                {
                    this.d3Operation.SlicerColor = this.displaySetting.D3SlicerColor;
                }

                if (e.ContainsPropertyName("D3SlicerAlpha"))
                {
                    this.d3Operation.SlicerAlpha = this.displaySetting.D3SlicerAlpha;
                }

                if (e.ContainsPropertyName("D3ProfileMarkVisible"))
                {
                    this.d3Operation.ProfileMark = this.displaySetting.D3ProfileMarkVisible;
                }

                if (e.ContainsPropertyName("D3ProfileMarkSize"))
                {
                    this.d3Operation.ProfileMarkSize = this.displaySetting.D3ProfileMarkSize;
                }
            }
            finally
            {
                if (this.documentForm.Mode.IsShowD2())
                {
                    this.d2Renderer.ResumeRender(suspendToken);
                }

                if (this.documentForm.Mode.IsShowD3())
                {
                    this.d3Renderer.ResumeRender(suspendToken);
                }
            }
        }

        /// <summary>
        /// Editing, Moving and Slicing are all reported as editing, and any other mode raises
        /// nothing. For Creating, listeners receive the line location supplied by the operation.
        /// </summary>
        private void ProfileLineOperationStarted(object sender, SimpleProfileLineOperationEventArgs e)
        {
            switch (e.Mode)
            {
                case SimpleProfileLineOperationMode.Creating:
                    //内部で編集中のデータが作られたときに通知される
                    this.BeforeLineCreatingStart?.Invoke(this, new MD3EventArgs<ProfileLineRoi>(e.ProfileLine));
                    this.AfterLineCreatingStart?.Invoke(this, EventArgs.Empty);
                    break;
                case SimpleProfileLineOperationMode.Editing:
                case SimpleProfileLineOperationMode.Moving:
                case SimpleProfileLineOperationMode.Slicing:
                    this.BeforeLineEditingStart?.Invoke(this, EventArgs.Empty);
                    this.AfterLineEditingStart?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// Closes the sequence opened in ProfileLineOperationStarted with the matching end pair,
        /// mapping the modes the same way and ignoring the rest.
        /// </summary>
        private void ProfileLineOperationFinished(object sender, SimpleProfileLineOperationEventArgs e)
        {
            switch (e.Mode)
            {
                case SimpleProfileLineOperationMode.Creating:
                    this.BeforeLineCreatingEnd?.Invoke(this, EventArgs.Empty);
                    this.AfterLineCreatingEnd?.Invoke(this, EventArgs.Empty);
                    break;
                case SimpleProfileLineOperationMode.Editing:
                case SimpleProfileLineOperationMode.Moving:
                case SimpleProfileLineOperationMode.Slicing:
                    //プロファイルライン編集終了
                    this.BeforeLineEditingEnd?.Invoke(this, EventArgs.Empty);
                    this.AfterLineEditingEnd?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// Called during a drag in either view. The new location is written into the current line
        /// first, so both LineOperating listeners and UpdateViewer see it, and UpdateViewer then
        /// moves the line in the other view as well.
        /// </summary>
        private void ProfileLineOperating(object sender, SimpleProfileLineOperationEventArgs e)
        {
            this.currentProfileLine.Location = e.ProfileLine;
            this.LineOperating?.Invoke(this, EventArgs.Empty);

            this.UpdateViewer();
        }

        private void ProfileLineOperationCancelled(object sender, EventArgs e)
        {
            //編集のキャンセル
            this.BeforeLineOperatingCancel?.Invoke(this, EventArgs.Empty);
            this.AfterLineOperatingCancel?.Invoke(this, EventArgs.Empty);
        }

        //D2 ProfileLine Click
        private void D2Operation_ProfileLineSelected(object sender, MD3EventArgs<ProfileLineRoi> e)
        {
            // The location selected in the 2D operation is passed on in the same event args
            // object.
            this.BeforeLineSelecting?.Invoke(this, e);
            this.AfterLineSelecting?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Pushes the current line, or its absence, into both views. In 2D the operation's line is
        /// replaced only when it differs, so an operation that already holds that location is not
        /// reassigned. The drawer always gets the line and the whole 2D view renders. In 3D the
        /// slicer is moved while rendering is suspended under a local token, which is resumed in
        /// finally.
        /// </summary>
        private void UpdateViewer()
        {
            var profileLine = currentProfileLine;
            if (this.documentForm.Mode.IsShowD2())
            {
                if (profileLine == null)
                {
                    if (!this.d2Operation.CurrentProfileLine.IsEmpty)
                    {
                        this.d2Operation.CurrentProfileLine = ProfileLineRoi.Empty;
                    }
                }
                else if (!this.d2Operation.CurrentProfileLine.Equals(profileLine.Location))
                {
                    this.d2Operation.CurrentProfileLine = profileLine.Location;
                }

                this.d2ProfileLineDrawer.ProfileLine = profileLine;

                this.d2Renderer.Render();
            }

            if (this.documentForm.Mode.IsShowD3())
            {
                object renderToken = new object();
                this.d3Renderer.SuspendRender(renderToken);
                try
                {
                    if (profileLine != null)
                    {
                        this.d3Operation.SetSlicerLocation(profileLine.Location);
                    }
                    else
                    {
                        this.d3Operation.SetSlicerLocation(ProfileLineRoi.Empty);
                    }
                }
                finally
                {
                    this.d3Renderer.ResumeRender(renderToken);
                }
            }
        }

        /// <summary>
        /// In 2D, repaints only the areas around the cursor's drawn line and its transformed line
        /// rather than the whole view; the 3D view is then rendered in full.
        /// </summary>
        private void VerticalCursor_LocationOnImageChanged(object sender, EventArgs e)
        {
            SimpleProfileLineVerticalCursor cursor = (SimpleProfileLineVerticalCursor)sender;

            if (this.documentForm.Mode.IsShowD2())
            {
                this.d2VerticalCursorInvalidateRect.Clear();
                var cursorLine = cursor.DrawingRoi;
                var transformLine = this.d2ProfileLineDrawer.CalculateVerticalCursorRoi(cursor);
                // Math.Round rounds midpoint values to even, so a width of 2.5 gives 2 and a width
                // of 1.5 gives 2.
                int thickness = (int)Math.Round(this.d2ProfileLineDrawer.VerticalCursorLineWidth);
                this.GetInvalidateRectangles(this.d2VerticalCursorInvalidateRect, cursorLine, thickness);
                this.GetInvalidateRectangles(this.d2VerticalCursorInvalidateRect, transformLine, thickness);
                RenderD2(this.d2VerticalCursorInvalidateRect.ToArray());
            }

            RenderD3();
        }

        /// <summary>
        /// Adds one screen rectangle that covers the line's bounding box plus a margin for the line
        /// thickness; an empty line adds nothing.
        /// </summary>
        private void GetInvalidateRectangles(ICollection<Rectangle> rectangles, LineRoiF line, int thickness)
        {
            if (line.IsEmpty)
            {
                return;
            }

            // Min and Max make the box the same whichever end of the line comes first.
            float left = Math.Min(line.Start.X, line.End.X);
            float right = Math.Max(line.Start.X, line.End.X);
            float top = Math.Min(line.Start.Y, line.End.Y);
            float bottom = Math.Max(line.Start.Y, line.End.Y);

            // The box is widened outward to whole model pixels: a line from (10.4, 20.6) to (30.2,
            // 20.6) gives left 10, right 31, top 20 and bottom 21.
            int il = (int)Math.Floor(left);
            int ir = (int)Math.Ceiling(right);
            int it = (int)Math.Floor(top);
            int ib = (int)Math.Ceiling(bottom);

            // Both corners are converted separately, so the rectangle is in screen pixels under
            // the viewer's current model-to-screen mapping.
            var lt = this.documentForm.D2ViewerControl.InnerControl.ModelToScreen(new Point(il, it));
            var rb = this.documentForm.D2ViewerControl.InnerControl.ModelToScreen(new Point(ir, ib));

            // The margin is half the thickness rounded up, plus one pixel, on every side:
            // thickness 3 gives t = 2 + 1 = 3. If lt were (100, 50) and rb (142, 52), the
            // rectangle would be (97, 47, 48, 8).
            int t = (int)Math.Ceiling((double)thickness / 2.0) + 1;
            rectangles.Add(new Rectangle(lt.X - t, lt.Y - t, rb.X - lt.X + t * 2, rb.Y - lt.Y + t * 2));
        }

        /// <summary>
        /// Horizontal cursors are handed only to the 3D operation in the constructor, so a height
        /// change renders just the 3D view.
        /// </summary>
        private void HorizontalCursor_HeightOnD3Changed(object sender, EventArgs e)
        {
            RenderD3();
        }

        /// <summary>
        /// Outside a color batch, a vertical cursor color change renders both views at once; inside
        /// a batch it only records the change for EndUpdateCursorColor.
        /// </summary>
        private void VerticalCursor_ColorChanged(object sender, EventArgs e)
        {
            if (this.cursorColorUpdating)
            {
                this.verticalCursorColorChanged = true;
                return;
            }

            this.RenderD2();
            this.RenderD3();
        }

        /// <summary>
        /// Handled the same way as vertical colors, but only the 3D view is rendered or flagged.
        /// </summary>
        private void HorizontalCursor_ColorChanged(object sender, EventArgs e)
        {
            if (this.cursorColorUpdating)
            {
                this.horizontalCursorColorChanged = true;
                return;
            }

            this.RenderD3();
        }

        #region D3ドキュメント印刷
        /// <summary>
        /// 印刷用D3イメージ・キャプチャ前の処理
        /// </summary>
        private void DocumentForm_BeforeGetImage(object sender, EventArgs e)
        {
            // Suspends the 3D viewer only when it is shown and not already suspended, and in
            // finally ends only that suspension with CancelSuspendRender, so a suspension started
            // elsewhere is left as it was.
            var suspend = this.documentForm.Mode.IsShowD3() && !this.documentForm.D3ViewerControl.IsRenderSuspending;
            try
            {
                if (suspend)
                {
                    this.documentForm.D3ViewerControl.SuspendRender();
                }

                // Fixed cursors are the ones kept in the captured image; the others are removed
                // for the capture and put back by DocumentForm_AfterGetImage.
                var fixedVCursor = this.verticalCursors.Where(c => c.Type == SimpleProfileLineCursorType.Fixed).ToArray();
                var fixedHCursor = this.horizontalCursors.Where(c => c.Type == SimpleProfileLineCursorType.Fixed).ToArray();

                // When every cursor is Fixed, including when there are no cursors, nothing changes
                // and the memory is set to null so that the after-capture step restores nothing.
                // For example, three vertical cursors with one Fixed keep that one and remember
                // all three.
                if (fixedVCursor.Length == this.verticalCursors.Count)
                {
                    // 全部固定カーソルの場合はなにもしない
                    this.memoryVerticalCursors = null;
                }
                else
                {
                    // The saved array holds the same cursor objects, and their event handlers are
                    // not removed here, so the cursors put back afterwards still call this
                    // controller.
                    this.memoryVerticalCursors = this.verticalCursors.Items;
                    this.verticalCursors.BeginUpdate();
                    this.verticalCursors.Clear(false);
                    if (fixedVCursor.Length > 0)
                    {
                        this.verticalCursors.AddRange(fixedVCursor);
                    }
                    this.verticalCursors.EndUpdate();
                }

                if (fixedHCursor.Length == this.horizontalCursors.Count)
                {
                    this.memoryHorizontalCursors = null;
                }
                else
                {
                    this.memoryHorizontalCursors = this.horizontalCursors.Items;
                    this.horizontalCursors.BeginUpdate();
                    this.horizontalCursors.Clear(false);
                    if (fixedHCursor.Length > 0)
                    {
                        this.horizontalCursors.AddRange(fixedHCursor);
                    }
                    this.horizontalCursors.EndUpdate();
                }
            }
            finally
            {
                if (suspend)
                {
                    this.documentForm.D3ViewerControl.CancelSuspendRender();
                }
            }
        }

        /// <summary>
        /// 印刷用D3イメージ・キャプチャ後の処理
        /// </summary>
        private void DocumentForm_AfterGetImage(object sender, EventArgs e)
        {
            // Uses the same suspension guard as the before-capture step. Each set is restored only
            // if DocumentForm_BeforeGetImage saved it, and in the saved order. The memory is then
            // cleared, so a second call restores nothing.
            var suspend = this.documentForm.Mode.IsShowD3() && !this.documentForm.D3ViewerControl.IsRenderSuspending;
            try
            {
                if (suspend)
                {
                    this.documentForm.D3ViewerControl.SuspendRender();
                }

                if (this.memoryVerticalCursors != null)
                {
                    this.verticalCursors.BeginUpdate();
                    this.verticalCursors.Clear(false);

                    if (this.memoryVerticalCursors.Length > 0)
                    {
                        this.verticalCursors.AddRange(this.memoryVerticalCursors);
                    }
                    this.verticalCursors.EndUpdate();

                    this.memoryVerticalCursors = null;
                }

                if (this.memoryHorizontalCursors != null)
                {
                    this.horizontalCursors.BeginUpdate();
                    this.horizontalCursors.Clear(false);
                    if (this.memoryHorizontalCursors.Length > 0)
                    {
                        this.horizontalCursors.AddRange(this.memoryHorizontalCursors);
                    }
                    this.horizontalCursors.EndUpdate();

                    this.memoryHorizontalCursors = null;
                }
            }
            finally
            {
                if (suspend)
                {
                    this.documentForm.D3ViewerControl.CancelSuspendRender();
                }
            }
        }

        /// <summary>
        /// Cursor sets saved across an image capture; null means the set was not changed and needs
        /// no restoring.
        /// </summary>
        private SimpleProfileLineVerticalCursor[] memoryVerticalCursors;
        private SimpleProfileLineHorizontalCursor[] memoryHorizontalCursors;
        #endregion
        #endregion
    }
}
