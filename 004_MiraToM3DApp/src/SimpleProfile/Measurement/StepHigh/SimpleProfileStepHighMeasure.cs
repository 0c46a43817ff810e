/*
 * Exposes one of two step-height measurers, chosen by the method command's selected value, behind
 * a single measure interface. Initialize creates the chosen measurer, forwards its Measuring and
 * Measured events as its own, hands it the profile line, starts it and listens for the method
 * command. Executing that command tears everything down and rebuilds it with the newly selected
 * method. Each Initialize subscribes the command handler once and each Uninitialize removes it
 * once, so the two calls are paired.
 */
using System;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.StepHigh
{
    internal class SimpleProfileStepHighMeasure : ISimpleProfileMeasure
    {
        #region Constructors

        public SimpleProfileStepHighMeasure(SimpleProfileStepHighCommandSet commands, ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors)
        {
            this.Commands = commands;
            this.Chart = chart;
            this.Builder = builder;
            this.DrawingFigures = drawingFigures;
            this.Editors = editors;
        }

        #endregion

        #region Events

        public event EventHandler Measuring;

        public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        #endregion

        #region Fields

        private SimpleProfileLine profileLine;

        #endregion

        #region Properties
        // 프로파일 선
        public SimpleProfileLine ProfileLine
        {
            get
            {
                return this.profileLine;
            }

            set
            {
                this.profileLine = value;

                // Before Initialize there is no measurer, so the line is only stored and handed
                // over in Initialize.
                if (this.CurrentMeasure != null)
                {
                    this.CurrentMeasure.ProfileLine = this.profileLine;
                }
            }
        }

        // 현재 측정기를 가져오거나 설정한다.
        private ISimpleProfileStepHighMeasure CurrentMeasure { get; set; }

        #endregion

        #region Services

        // 차트 컨트롤 세트를 가져온다.
        private ChartControlSet Chart { get; }

        // 그리기 그림 컬렉션을 가져온다.
        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }

        // 그림 빌더를 가져온다.
        private SimpleProfileFigureBuilder Builder { get; }

        // 그림 편집기 컬렉션을 가져온다.
        private SimpleProfileFigureEditorCollection Editors { get; }

        // 측정기 명령 세트를 가져온다.
        private SimpleProfileStepHighCommandSet Commands { get; }

        #endregion

        #region Methods

        // 초기화
        public void Initialize()
        {
            var method = this.Commands.MethodCommand.SelectedValue;
            switch (method)
            {
                // Area2 and any unlisted value select the area measurer; only AreaAndPoint selects
                // the point measurer.
                case SimpleProfileStepHighMethodIndex.Area2:
                default:
                    this.CurrentMeasure = new SimpleProfileAreaStepHighMeasure(this.Chart, this.DrawingFigures, this.Builder, this.Editors);
                    break;

                case SimpleProfileStepHighMethodIndex.AreaAndPoint:
                    this.CurrentMeasure = new SimpleProfilePointStepHighMeasure(this.Chart, this.DrawingFigures, this.Builder, this.Editors);
                    break;
            }

            this.CurrentMeasure.Measuring += this.CurrentMeasure_Measuring;
            this.CurrentMeasure.Measured += this.CurrentMeasure_Measured;

            // The line is assigned before the measurer's Initialize, so its first builder is
            // created with this line.
            this.CurrentMeasure.ProfileLine = this.ProfileLine;
            this.CurrentMeasure.Initialize();

            this.Commands.MethodCommand.Execute += this.MethodCommand_Execute;
        }

        // 초기화를 해제한다.
        public void Uninitialize()
        {
            if (this.CurrentMeasure != null)
            {
                this.CurrentMeasure.Measuring -= this.CurrentMeasure_Measuring;
                this.CurrentMeasure.Measured -= this.CurrentMeasure_Measured;

                this.CurrentMeasure.Uninitialize();
                this.CurrentMeasure = null;
            }

            // Unsubscribes even when no measurer exists, matching the subscription made at the end
            // of Initialize.
            this.Commands.MethodCommand.Execute -= this.MethodCommand_Execute;
        }

        // 초기화한다.
        public void Reset()
        {
            // Restarts the current measurer with the same method, keeping event and command
            // subscriptions; before Initialize both calls do nothing.
            this.CurrentMeasure?.Uninitialize();
            this.CurrentMeasure?.Initialize();
        }

        // 측정 중인 경우 이벤트를 전달한다.
        private void CurrentMeasure_Measuring(object sender, EventArgs e)
        {
            // Re-raised with this wrapper as sender, so listeners never see which concrete
            // measurer is active.
            this.Measuring?.Invoke(this, e);
        }

        // 측정된 경우 이벤트를 전달한다.
        private void CurrentMeasure_Measured(object sender, SimpleProfileMeasuredEventArgs e)
        {
            this.Measured?.Invoke(this, e);
        }

        // 방식 명령을 실행한 경우 초기화 및 초기화를 해제한다.
        private void MethodCommand_Execute(object sender, EventArgs e)
        {
            // Unsubscribing first keeps exactly one command handler attached while a measurer for
            // the newly selected method is built.
            this.Uninitialize();
            this.Initialize();
        }

        #endregion

    }

}
