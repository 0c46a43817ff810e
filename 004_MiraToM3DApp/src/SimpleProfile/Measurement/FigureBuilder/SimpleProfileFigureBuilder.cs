/*
 * Provides the shared machinery for mouse-driven builders that create profile figures. Subclasses
 * decide what each mouse event means and call ReportProgress to show preview figures, Complete to
 * deliver a finished figure through Built, and Cancel to raise Canceling. ReportProgress keeps two
 * arrays, guide figures and additional figures, in step with the drawing collection by adding and
 * removing them there, and Dispose removes whatever is still registered. Suspend hides the
 * previews and sets a flag the subclasses check before acting on input; Resume only clears that
 * flag.
 */
using System;
using System.Linq;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder
{
    /// <summary>
    /// フィギュアビルダーの抽象基底クラスです。
    /// </summary>
    internal abstract class SimpleProfileFigureBuilder : ISimpleProfileFigureBuilder, IDisposable
    {
        /// <summary>
        /// Drawer が更新するフィギュアビルダーの構築進捗イベントです。
        /// </summary>
        public event EventHandler<SimpleProfileFigureBuildingEventArgs> Building;

        /// <summary>
        /// Drawer が更新するフィギュアビルダーの構築完了イベントです。
        /// </summary>
        public event EventHandler<SimpleProfileFigureBuiltEventArgs> Built;

        /// <summary>
        /// Drawer が更新するフィギュアビルダーの構築キャンセルイベントです。
        /// </summary>
        public event EventHandler Canceling;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="drawingFigures">描画用の図形データリスト。</param>
        protected SimpleProfileFigureBuilder(SimpleProfileDrawingFigureCollection drawingFigures)
        {
            // The collection is shared with the drawing side; this class adds its own preview
            // arrays to it and removes them again.
            this.DrawingFigures = drawingFigures;
        }

        /// <summary>
        /// Removes any preview arrays still registered, then drops the collection; afterwards
        /// ReportProgress touches no collection but still raises Building.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.GuideFigures != null)
            {
                this.DrawingFigures.RemoveFigure(this.GuideFigures);
                this.GuideFigures = null;
            }

            if (this.AdditionalFigures != null)
            {
                this.DrawingFigures.RemoveFigure(this.AdditionalFigures);
                this.AdditionalFigures = null;
            }

            this.DrawingFigures = null;
        }

        /// <summary>
        /// 断面プロファイルデータ。
        /// </summary>
        public virtual SimpleProfileLine ProfileLine { protected get; set; }

        /// <summary>
        /// 構築処理を停止しているかどうか。
        /// true の場合、フィギュアビルダーはマウスイベントをすべてスルーします。
        /// </summary>
        public bool IsSuspending { get; private set; }

        /// <summary>
        /// A second call does nothing. Previews are cleared before the flag is set, and clearing
        /// raises a Building event with null figures.
        /// </summary>
        public void Suspend()
        {
            if (this.IsSuspending)
            {
                return;
            }
            if (this.GuideFigures != null || this.AdditionalFigures != null)
            {
                this.ReportProgress(null, null, null);
            }
            this.IsSuspending = true;
        }

        /// <summary>
        /// Previews are not restored here; they come back only when a subclass reports them again.
        /// </summary>
        public void Resume()
        {
            this.IsSuspending = false;
        }

        public abstract bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e);

        public abstract bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e);

        public abstract bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e);

        public abstract bool MouseLeave(object sender, EventArgs e);

        /// <summary>
        /// 構築の進捗を報告する。
        /// </summary>
        protected void ReportProgress(
            ISimpleProfileFigure buildingFigure,
            ISimpleProfileFigure[] guideFigures,
            ISimpleProfileFigure[] additionalFigures)
        {
            if (this.DrawingFigures != null)
            {
                var newGuideFigure = guideFigures;
                var oldGuideFigure = this.GuideFigures;
                if (oldGuideFigure != null)
                {
                    // SequenceEqual compares elements, so a fresh array holding the same figures
                    // as before leaves the collection alone; a null or different array removes the
                    // old one and registers the new one, if any.
                    if (newGuideFigure == null || !oldGuideFigure.SequenceEqual(newGuideFigure))
                    {
                        this.DrawingFigures.RemoveFigure(oldGuideFigure);
                        this.GuideFigures = newGuideFigure;
                        if (this.GuideFigures != null)
                        {
                            this.DrawingFigures.AddGuideFigure(this.GuideFigures);
                        }
                    }
                }
                else
                {
                    // With nothing registered yet, a non-null array is added, and null changes
                    // nothing.
                    if (newGuideFigure != null)
                    {
                        this.GuideFigures = newGuideFigure;
                        this.DrawingFigures.AddGuideFigure(this.GuideFigures);
                    }
                }

                // Additional figures follow the same rule but are registered through
                // AddAdditionalFigure, so the two groups go through different collection methods.
                var newAdditionalFigures = additionalFigures;
                var oldAdditionalFigures = this.AdditionalFigures;
                if (oldAdditionalFigures != null)
                {
                    if (newAdditionalFigures == null || !oldAdditionalFigures.SequenceEqual(newAdditionalFigures))
                    {
                        this.DrawingFigures.RemoveFigure(oldAdditionalFigures);
                        this.AdditionalFigures = newAdditionalFigures;
                        if (this.AdditionalFigures != null)
                        {
                            this.DrawingFigures.AddAdditionalFigure(this.AdditionalFigures);
                        }
                    }
                }
                else
                {
                    if (newAdditionalFigures != null)
                    {
                        this.AdditionalFigures = newAdditionalFigures;
                        this.DrawingFigures.AddAdditionalFigure(this.AdditionalFigures);
                    }
                }
            }

            // The event carries the arrays now stored, not always the ones passed in: an equal
            // array leaves the earlier array instance in place.
            this.Building?.Invoke(this, new SimpleProfileFigureBuildingEventArgs(buildingFigure, this.GuideFigures, this.AdditionalFigures));
        }

        /// <summary>
        /// 構築処理を完了する。
        /// </summary>
        protected void Complete(ISimpleProfileFigure figure, SimpleProfileChartMouseEventArgs mouse)
        {
            // Completing neither clears previews nor resets builder state; the figure and the
            // mouse event that finished it go to Built listeners.
            this.Built?.Invoke(this, new SimpleProfileFigureBuiltEventArgs(figure, mouse));
        }

        /// <summary>
        /// 構築処理をキャンセルする。
        /// </summary>
        protected void Cancel()
        {
            // Only the event is raised; previews stay in the collection.
            var handler = this.Canceling;
            handler?.Invoke(this, EventArgs.Empty);
        }

        private SimpleProfileDrawingFigureCollection DrawingFigures { get; set; }

        /// <summary>
        /// Array currently registered through AddGuideFigure; null when none is.
        /// </summary>
        private ISimpleProfileFigure[] GuideFigures { get; set; }

        /// <summary>
        /// Array currently registered through AddAdditionalFigure; null when none is.
        /// </summary>
        private ISimpleProfileFigure[] AdditionalFigures { get; set; }

        /// <summary>
        /// ドラッグの判定。
        /// </summary>
        protected static bool IsMouseDrag(System.Drawing.Point a, System.Drawing.Point b)
        {
            // The squared pixel distance is compared with 2 squared, so no square root is needed:
            // a move from (0,0) to (2,0) gives 4 and is not a drag, while (2,1) gives 5 and is.
            var dx = a.X - b.X;
            var dy = a.Y - b.Y;
            var dist2 = dx * dx + dy * dy;
            return dist2 > 2 * 2;
        }
    }

    /// <summary>
    /// <see cref="ISimpleProfileFigureBuilder.Building"/> のイベントです。
    /// </summary>
    internal class SimpleProfileFigureBuildingEventArgs : EventArgs
    {
        /// <summary>
        /// Shorthand that takes the guide figures as params and leaves AdditionalFigures null.
        /// </summary>
        public SimpleProfileFigureBuildingEventArgs(ISimpleProfileFigure buildingFigure, params ISimpleProfileFigure[] guideFigures)
            : this(buildingFigure, guideFigures, null)
        {
        }

        public SimpleProfileFigureBuildingEventArgs(ISimpleProfileFigure buildingFigure, ISimpleProfileFigure[] guideFigures, ISimpleProfileFigure[] additionalFigures)
        {
            this.BuildingFigure = buildingFigure;
            this.GuideFigures = guideFigures;
            this.AdditionalFigures = additionalFigures;
        }

        public ISimpleProfileFigure BuildingFigure { get; }

        public ISimpleProfileFigure[] GuideFigures { get; }

        public ISimpleProfileFigure[] AdditionalFigures { get; }
    }

    /// <summary>
    /// <see cref="ISimpleProfileFigureBuilder.Built"/> のイベントです。
    /// </summary>
    internal class SimpleProfileFigureBuiltEventArgs : EventArgs
    {
        public SimpleProfileFigureBuiltEventArgs(ISimpleProfileFigure figure, SimpleProfileChartMouseEventArgs mouse)
        {
            this.Figure = figure;
            this.Mouse = mouse;
        }

        public ISimpleProfileFigure Figure { get; }

        public SimpleProfileChartMouseEventArgs Mouse { get; }
    }
}
