/*
 * Runs an interactive two-point height measurement on a profile chart: the user places one
 * snapping point, then a second, and a SimpleProfile2PointsHeightResult is passed out through
 * Measured. Initialize makes a first point builder the active builder. Its Built handler turns the
 * placed point into an editable figure, draws a horizontal guide at that point's height and
 * installs a second builder, whose Built handler creates the result. Uninitialize removes
 * whichever of these builders, editor and guide exist. Completion and cancel both run Uninitialize
 * then Initialize, so a new measurement can start at once.
 */
using System;

using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Height;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Height
{
    /// <summary>
    /// 2点に平行な測定ラインからの段差測定サービスです。
    /// </summary>
    internal class SimpleProfile2PointsHeightMeasure : ISimpleProfileHeightMeasure
    {
        /// <summary>
        /// 指定したチャートと図形コレクションを使用して、新しいインスタンスを作成します。
        /// </summary>
        /// <param name="chart">使用するチャートコントロール。</param>
        /// <param name="drawingFigures">使用する図形コレクション。</param>
        /// <param name="builder">使用する図形ビルダーコレクション。</param>
        /// <param name="editors">使用する図形エディタコレクション。</param>
        public SimpleProfile2PointsHeightMeasure(ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors)
        {
            this.Chart = chart;
            this.Builder = builder;
            this.DrawingFigures = drawingFigures;
            this.Editors = editors;
        }

        /// <summary>
        /// 測定図形作成開始後に発生するイベント。
        /// </summary>
        public event EventHandler Measuring;
        /// <summary>
        /// 測定完了後に発生するイベント。
        /// </summary>
        public event EventHandler<MD3EventArgs<ISimpleProfileResult>> Measured;

        /// <summary>
        /// Backing field for ProfileLine; each point builder copies this value when it is created,
        /// so a later change reaches the builders only through the rebuild in the setter.
        /// </summary>
        private SimpleProfileLine profileLine;
        /// <summary>
        /// 測定の基準となるラインを取得または設定します。
        /// </summary>
        public SimpleProfileLine ProfileLine
        {
            get { return this.profileLine; }
            set 
            { 
                this.profileLine = value; 
                // Only rebuild after Initialize has run; before that, the next Initialize call
                // picks up the new line anyway.
                if (this.initiailized)
                {
                    this.Uninitialize();
                    this.Initialize();
                }
            }
        }

        /// <summary>
        /// builder1 places the first point and builder2 the second; at most one of them is non-null
        /// outside a Built handler, and that one is set as Builder.ActiveBuilder.
        /// </summary>
        private SimpleProfileSnappingPointBuilder builder1;
        private SimpleProfileSnappingPointBuilder builder2;

        /// <summary>
        /// Keeps the first point movable while the second is being placed; the result reads the
        /// first point's position from this editor's Figure.
        /// </summary>
        private SimpleProfileSnappingPointEditor editor1;

        /// <summary>
        /// Horizontal guide drawn at the first point's Y; it is removed while the first point is
        /// dragged and put back at the new height afterwards.
        /// </summary>
        private SimpleProfileHorizontalLine height1Line;

        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }

        private SimpleProfileFigureBuilder Builder { get; }

        private SimpleProfileFigureEditorCollection Editors { get; }

        private ChartControlSet Chart { get; }

        /// <summary>
        /// True between Initialize and Uninitialize; ProfileLine checks it to decide whether a
        /// rebuild is needed.
        /// </summary>
        private bool initiailized;

        /// <summary>
        /// サービスのリソース初期化処理を実行します。
        /// </summary>
        public void Initialize()
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // A fresh builder is created on every Initialize, so it takes the current
                // ProfileLine.
                this.builder1 = new SimpleProfileSnappingPointBuilder(this.DrawingFigures)
                {
                    ProfileLine = this.ProfileLine,
                };

                this.builder1.GuideLineHorizontalVisible = true;
                this.builder1.GuideLineVerticalVisible = true;

                this.builder1.Building += this.Builder_Building;
                this.builder1.Built += this.Builder1_Built;

                // Making it the active builder is what routes the user's chart input to this
                // builder.
                this.Builder.ActiveBuilder = this.builder1;

                this.initiailized = true;
            }
        }

        /// <summary>
        /// サービスのリソース終了化処理を実行します。
        /// </summary>
        public void Uninitialize()
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Both builders are disposed because Uninitialize can be reached while either step
                // is in progress, for example from a cancel or a ProfileLine change.
                this.DisposeBuilder1();
                this.DisposeBuilder2();

                if (this.editor1 != null)
                {
                    //1箇所目の点は直接描画で完成されているので、一端削除して再ビルド
                    this.editor1.Begin -= this.Editor1_Begin;
                    this.editor1.End -= this.Editor1_End;
                    this.Editors.Remove(this.editor1);
                    this.DrawingFigures.RemoveFigure(this.editor1.Figure);
                    this.editor1 = null;
                }

                // height1Line exists only after the first point is placed, so it is null after a
                // fresh Initialize.
                if (this.height1Line != null)
                {
                    this.DrawingFigures.RemoveFigure(this.height1Line);
                    this.height1Line = null;
                }

                this.initiailized = false;
            }
        }

        //次の測定点ビルダーを破棄します。
        private void DisposeBuilder1()
        {
            // Safe to call more than once: after the first call the field is null and this returns
            // immediately.
            if (this.builder1 == null)
                return;

            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Clears the active builder only if it is still this one, so a builder installed
                // by other code is left in place.
                if (this.Builder.ActiveBuilder == this.builder1)
                    this.Builder.ActiveBuilder = null;

                // Handlers are detached before Dispose so the discarded builder can no longer call
                // back into this service.
                this.builder1.Building -= this.Builder_Building;
                this.builder1.Built -= this.Builder1_Built;

                this.builder1.Dispose();
                this.builder1 = null;
            }
        }

        //次の測定点ビルダーを破棄します。
        private void DisposeBuilder2()
        {
            if (this.builder2 == null)
                return;

            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                if (this.Builder.ActiveBuilder == this.builder2)
                    this.Builder.ActiveBuilder = null;

                this.builder2.Building -= this.Builder_Building;
                this.builder2.Built -= this.Builder2_Built;
                this.builder2.Canceling -= this.Builder_Canceling;

                this.builder2.Dispose();
                this.builder2 = null;
            }
        }

        //図形作成中
        void Builder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            // Redraw on each building step so the figure being drawn follows the pointer.
            this.Chart.Chart.BeginRedraw();
        }

        //点作成完了（作成完了）
        void Builder1_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Measuring is raised when the first point is finished, before any other state
                // changes.
                this.Measuring?.Invoke(this, EventArgs.Empty);

                // builder1 is disposed before builder2 is installed, so only one point builder is
                // active at a time.
                this.DisposeBuilder1();

                var figure = (SimpleProfileSnappingPoint)e.Figure;
                //エディタ２順目では、移動可能点で表示するため、エディタを作成
                this.editor1 = new SimpleProfileSnappingPointEditor(this, this.DrawingFigures);

                this.editor1.GuideLineHorizontalVisible = true;
                this.editor1.GuideLineVerticalVisible = true;

                // The editor takes over the figure produced by the builder rather than a copy, so
                // dragging it moves the point that the result will read.
                this.editor1.Figure = figure;

                this.Editors.Add(this.editor1);
                // The editor's figure is added to the drawing figures because builder1, which drew
                // it, has been disposed.
                this.DrawingFigures.AddFigure(true, this.editor1.Figure);

                this.editor1.Begin += this.Editor1_Begin;
                this.editor1.End += this.Editor1_End;

                // Second builder for the other end of the measurement; unlike builder1 it also
                // handles Canceling, which restarts the whole measurement.
                this.builder2 = new SimpleProfileSnappingPointBuilder(this.DrawingFigures)
                {
                    ProfileLine = this.ProfileLine,
                };

                this.builder2.GuideLineHorizontalVisible = true;
                this.builder2.GuideLineVerticalVisible = true;

                this.builder2.Building += this.Builder_Building;
                this.builder2.Built += this.Builder2_Built;
                this.builder2.Canceling += this.Builder_Canceling;

                this.Builder.ActiveBuilder = this.builder2;

                //2箇所目の測定用の高さを入力しやすくするために表示する線
                this.height1Line = new SimpleProfileHorizontalLine
                {
                    Y = figure.Point.Y
                };
                // Added as an additional figure, separate from the measurement figures the editor
                // owns.
                this.DrawingFigures.AddAdditionalFigure(this.height1Line);

                this.Chart.Chart.BeginRedraw();
            }
        }

        //点作成完了（測定終了）
        void Builder2_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                var figure = (ISimpleProfilePoint)e.Figure;

                //X値は最初に測定した点と次に作った測定点の中心
                double x1 = this.editor1.Figure.Point.X;
                double x2 = figure.Point.X;
                // The two X values are ordered so the midpoint can be written as an offset from
                // the smaller one.
                if (x2 < x1)
                {
                    var x = x1;
                    x1 = x2;
                    x2 = x;
                }
                // Midpoint of the two points: for x1 = 30 and x2 = 10 the swap gives x1 = 10, x2 =
                // 30, so x0 = (30 - 10) / 2 + 10 = 20.
                var x0 = (x2 - x1) / 2 + x1;

                var verticalSegment = new SimpleProfileVerticalSegment { X = x0 };
                // Both points are copied into new height points here, before Uninitialize sets
                // editor1 to null and removes its figure; reading editor1 after that call would
                // fail.
                var point0 = new SimpleProfileHeightSnappingPoint();
                point0.CopyValue(this.editor1.Figure);

                var point2 = new SimpleProfileHeightSnappingPoint();
                point2.CopyValue(figure);

                // The result gets the copies and the midpoint segment, not the live figures that
                // Uninitialize is about to remove.
                var result = new SimpleProfile2PointsHeightResult(this.ProfileLine, point0, point2, verticalSegment);

                // State is torn down before Measured is raised and rebuilt after it, so handlers
                // see no half-built measurement and a new one is ready when they return.
                this.Uninitialize();
                this.Measured?.Invoke(this, new MD3EventArgs<ISimpleProfileResult>(result));
                this.Initialize();

                this.Chart.Chart.BeginRedraw();
            }
        }

        //1点目編集開始
        void Editor1_Begin(object sender, System.EventArgs e)
        {
            //1点目の高さを入力されている線を消す
            this.DrawingFigures.RemoveFigure(this.height1Line);
        }

        //1点目編集終了
        void Editor1_End(object sender, System.EventArgs e)
        {
            //2箇所目の測定用の高さを入力しやすくするために表示する線
            this.height1Line.Y = this.editor1.Figure.Point.Y;
            // Put back at the edited point's Y, so the guide matches the first point's new height.
            this.DrawingFigures.AddAdditionalFigure(this.height1Line);
        }

        /// <summary>
        /// 図形作成の中断
        /// </summary>
        void Builder_Canceling(object sender, System.EventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Cancelling during the second point throws away the first point too, and builder1
                // is made active again.
                this.Uninitialize();
                this.Initialize();

                this.Chart.Chart.BeginRedraw();
            }
        }
    }
}
