/*
 * Routes mouse events on a simple profile chart to figure editors, a figure selection director, a
 * selection canceller and the active figure builder, giving each event to the first of them that
 * claims it. Every handler wraps the raw event in a SimpleProfileChartMouseEventArgs that carries
 * the chart and the X/Y calibration units. When an editor, the selector or the canceller takes an
 * event, the active builder is suspended; when the builder gets an event, it is resumed first. The
 * editor that raised its Begin event is tracked as ActiveEditor until an End event arrives, and it
 * then receives moves and releases ahead of the builder. Initialize must run before editors are
 * added for that tracking to work.
 */
using Steema.TeeChart;
using System;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    /// <summary>
    /// シンプルプロファイルグラフの操作を作成するクラス。
    /// </summary>
    class SimpleProfileChartMouseOperation : IMouseOperation
    {
        public SimpleProfileChartMouseOperation(ChartControlSet chart, SimpleProfileFigureBuilder builder,
            SimpleProfileFigureEditorCollection editors,
            SimpleProfileFigureSelectionDirector selector, SimpleProfileSelectionCanceller selectionCanceller)
        {
            Chart = chart;
            Builder = builder;
            Editors = editors;
            Selector = selector;
            SelectionCanceller = selectionCanceller;
        }

        /// <summary>
        /// Set from outside and passed into every event args object; they stay null until assigned.
        /// </summary>
        public CalibrationUnit XUnit { private get; set; }
        public CalibrationUnit YUnit { private get; set; }

        private ChartControlSet Chart { get; }

        private SimpleProfileFigureBuilder Builder { get; }

        private SimpleProfileFigureEditorCollection Editors { get; }

        private SimpleProfileFigureSelectionDirector Selector { get; }

        private SimpleProfileSelectionCanceller SelectionCanceller { get; }

        /// <summary>
        /// The editor currently editing, set by BeginEdit and cleared by EndEdit; while it is
        /// non-null it takes moves and releases before the builder does.
        /// </summary>
        private ISimpleProfileFigureEditor ActiveEditor { get; set; }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public void Initialize()
        {
            // Only editors added after this call get Begin/End handlers; editors already in the
            // collection are not hooked here.
            Editors.Added += Editors_Added;
            Editors.Removed += Editors_Removed;
        }

        /// <summary>
        /// 終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            Editors.Added -= Editors_Added;
            Editors.Removed -= Editors_Removed;
        }

        /// <summary>
        /// マウスダウン時のイベント処理を行います。
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            SimpleProfileChartMouseEventArgs mouseEventArgs = CreateMouseEventArgs(e);

            // A press is claimed in this order: an editor that owns the figure under the cursor,
            // then the selector, then the canceller, and only then the builder.
            var figure = Selector.GetNearFigure(Editors.Select(editor => editor.Figure), e.Location);
            if (figure != null)
            {
                foreach (ISimpleProfileFigureEditor editor in Editors)
                {
                    if (editor.Figure == figure && editor.MouseDown(sender, mouseEventArgs))
                    {
                        // The builder is suspended so that a press an editor handled does not also
                        // start or continue building a figure.
                        Builder.ActiveBuilder?.Suspend();
                        return;
                    }
                }
            }
            if (Selector.MouseDown(sender, mouseEventArgs))
            {
                Builder.ActiveBuilder?.Suspend();
                return;
            }
            else if (SelectionCanceller.MouseDown(sender, mouseEventArgs))
            {
                Builder.ActiveBuilder?.Suspend();
                return;
            }
            else if (Builder.ActiveBuilder != null)
            {
                Builder.ActiveBuilder.Resume();
                Builder.ActiveBuilder.MouseDown(sender, mouseEventArgs);
            }
        }

        /// <summary>
        /// マウスアップ時のイベント処理を行います。
        /// </summary>
        public void MouseUp(object sender, MouseEventArgs e)
        {
            SimpleProfileChartMouseEventArgs mouseEventArgs = CreateMouseEventArgs(e);

            // The selector and canceller get the release only while a press they accepted is
            // pending; otherwise the release falls through to the active editor or the builder.
            if (Selector.IsNextActionWaiting)
            {
                if (Selector.MouseUp(sender, mouseEventArgs))
                {
                    Builder.ActiveBuilder?.Suspend();
                    return;
                }
            }
            if (SelectionCanceller.IsNextActionWaiting)
            {
                if (SelectionCanceller.MouseUp(sender, mouseEventArgs))
                {
                    Builder.ActiveBuilder?.Suspend();
                    return;
                }
            }
            if (ActiveEditor != null)
            {
                Builder.ActiveBuilder?.Suspend();
                ActiveEditor.MouseUp(sender, mouseEventArgs);
                // Zoom is re-enabled in both directions after an edit, because the hover path
                // below turns it off while an editor handles the cursor.
                Chart.Chart.Zoom.Direction = ZoomDirections.Both;
            }
            else if (Builder.ActiveBuilder != null)
            {
                Builder.ActiveBuilder.Resume();
                Builder.ActiveBuilder.MouseUp(sender, mouseEventArgs);
            }
        }

        /// <summary>
        /// マウス移動のイベント処理を行います。
        /// </summary>
        public void MouseMove(object sender, MouseEventArgs e)
        {
            SimpleProfileChartMouseEventArgs mouseEventArgs = CreateMouseEventArgs(e);

            // The waiting flags are captured here so that the hover checks at the end skip a
            // selector or canceller that has already seen this move.
            bool isNextActionWaiting = Selector.IsNextActionWaiting;
            if (isNextActionWaiting)
            {
                if (Selector.MouseMove(sender, mouseEventArgs))
                {
                    Builder.ActiveBuilder?.Suspend();
                    return;
                }
            }
            bool isCancellerWaiting = SelectionCanceller.IsNextActionWaiting;
            if (isCancellerWaiting)
            {
                if (SelectionCanceller.MouseMove(sender, mouseEventArgs))
                {
                    Builder.ActiveBuilder?.Suspend();
                    return;
                }
            }
            if (ActiveEditor != null)
            {
                Builder.ActiveBuilder?.Suspend();
                ActiveEditor.MouseMove(sender, mouseEventArgs);
                return;
            }
            else if (Builder.ActiveBuilder != null)
            {
                Builder.ActiveBuilder.Resume();
                // A true result means the builder consumed the move, so no hover feedback is
                // computed.
                bool isTargeted = Builder.ActiveBuilder.MouseMove(sender, mouseEventArgs);
                if (isTargeted)
                    return;
            }

            var figure = Selector.GetNearFigure(Editors.Select(editor => editor.Figure), e.Location);
            if (figure != null)
            {
                foreach (ISimpleProfileFigureEditor editor in Editors)
                {
                    // An editor that is already editing gets the move even when the near figure
                    // belongs to another editor.
                    if (editor.IsEditing || editor.Figure == figure)
                    {
                        if (editor.MouseMove(sender, mouseEventArgs))
                        {
                            // Chart zoom is switched off so that the drag that follows edits the
                            // figure instead of zooming the chart.
                            Chart.Chart.Zoom.Direction = ZoomDirections.None;
                            Builder.ActiveBuilder?.Suspend();
                            return;
                        }
                    }
                }
            }
            // Zoom is restored before the hover checks; Selector.MouseMove turns it off again if a
            // figure lies under the cursor.
            Chart.Chart.Zoom.Direction = ZoomDirections.Both;
            if (!isNextActionWaiting)
            {
                if (Selector.MouseMove(sender, mouseEventArgs))
                {
                    Builder.ActiveBuilder?.Suspend();
                    return;
                }
            }
            if (!isCancellerWaiting)
            {
                if (SelectionCanceller.MouseMove(sender, mouseEventArgs))
                {
                    Builder.ActiveBuilder?.Suspend();
                    return;
                }
            }
            Chart.Chart.Zoom.Direction = ZoomDirections.Both;
        }

        /// <summary>
        /// マウスエンターに関するイベント処理を行います。
        /// </summary>
        public void MouseEnter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// マウスリーブに関するイベント処理を行います。
        /// </summary>
        public void MouseLeave(object sender, EventArgs e)
        {
            // Only the active builder is told that the cursor left the chart.
            if (Builder?.ActiveBuilder != null)
            {
                Builder.ActiveBuilder.MouseLeave(sender, e);
            }
        }

        /// <summary>
        /// マウスホイール時のイベント処理を行います。
        /// </summary>
        public void MouseWheel(object sender, MouseEventArgs e)
        {
        }

        private void Editors_Added(object sender, D2Model.MD3EventArgs<ISimpleProfileFigureEditor> e)
        {
            e.Data.Begin += BeginEdit;
            e.Data.End += EndEdit;
        }

        private void Editors_Removed(object sender, D2Model.MD3EventArgs<ISimpleProfileFigureEditor> e)
        {
            e.Data.Begin -= BeginEdit;
            e.Data.End -= EndEdit;
        }

        private void BeginEdit(object sender, System.EventArgs e)
        {
            // The editor that raises Begin is the sender; EndEdit clears ActiveEditor no matter
            // which editor ends.
            ActiveEditor = (ISimpleProfileFigureEditor)sender;
        }

        private void EndEdit(object sender, System.EventArgs e)
        {
            ActiveEditor = null;
        }

        private SimpleProfileChartMouseEventArgs CreateMouseEventArgs(MouseEventArgs e)
        {
            var pos = Chart.PositionToValueD(e.Location);
            // XUnit and YUnit are read at each event, so a change to them applies from the next
            // event.
            return new SimpleProfileChartMouseEventArgs(e, XUnit, YUnit, Chart);
        }
    }
}
