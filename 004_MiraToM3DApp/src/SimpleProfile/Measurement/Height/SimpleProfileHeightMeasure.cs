/*
 * Chooses and drives one concrete height measurement at a time and turns its result into a
 * labelled measured event. Initialize picks the free, two-point or max/min measure from Method and
 * the auto-follow switch, hooks its events and starts it; Uninitialize reverses this. Changing
 * Method or toggling auto-follow rebuilds the child, and ProfileLine is forwarded to it. A
 * non-null CurrentMeasure marks the state as live.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Height;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Height
{
    internal class SimpleProfileHeightMeasure : ISimpleProfileMeasure
    {
        private SimpleProfileLine profileLine = null;
        /// <summary>
        /// Defaults to Free; the setter rebuilds only on an actual change.
        /// </summary>
        private MeasurementMethod method = MeasurementMethod.Free;



        public event EventHandler Measuring;

        /// <summary>
        /// Carries the child's result together with its height label.
        /// </summary>
        public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        /// <summary>
        /// Stores collaborators only; no child measure exists until Initialize.
        /// </summary>
        public SimpleProfileHeightMeasure(SimpleProfileHeightCommandSet commands,
                                          ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder,
                                          SimpleProfileFigureEditorCollection editors)
        {
            Commands = commands;
            Chart = chart;
            Builder = builder;
            DrawingFigures = drawingFigures;
            Editors = editors;
        }

        /// <summary>
        /// 基準プロファイル線を取得または設定する
        /// </summary>
        public SimpleProfileLine ProfileLine
        {
            get { return profileLine; }
            set
            {
                // The child rebuilds itself when it is already initialized; if no child exists,
                // Initialize passes the line on later.
                profileLine = value;
                if(CurrentMeasure != null) CurrentMeasure.ProfileLine = profileLine;
            }
        }

        /// <summary>
        /// 計測方法を取得または設定する
        /// </summary>
        public MeasurementMethod Method
        {
            get { return method; }
            set
            {
                // Setting the same value does nothing; a new value swaps the child only when one
                // is live, otherwise it takes effect at the next Initialize.
                if(value != method)
                {
                    method = value;
                    if(CurrentMeasure != null)
                    {
                        Uninitialize();
                        Initialize();
                    }
                }
            }
        }

        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }
        private SimpleProfileFigureBuilder Builder { get; }
        private SimpleProfileFigureEditorCollection Editors { get; }
        private ChartControlSet Chart { get; }
        /// <summary>
        /// Non-null exactly between Initialize and Uninitialize.
        /// </summary>
        private ISimpleProfileHeightMeasure CurrentMeasure { get; set; } = null;
        private SimpleProfileHeightCommandSet Commands { get; }



        public void Initialize()
        {
            // Does nothing while a child exists, so repeated calls do not stack event handlers.
            if(CurrentMeasure == null)
            {
                switch(method)
                {
                    case MeasurementMethod.Free:
                        // 2点連動スイッチの状態を参照
                        if(Commands.AutoFollow.Checked)
                        {
                            // With auto-follow checked, the two-point measure is used; it is not
                            // given the section-data checkbox.
                            CurrentMeasure = new SimpleProfile2PointsHeightMeasure(Chart, DrawingFigures, Builder, Editors);
                        }
                        else
                        {
                            // Only this measure receives the section-data checkbox.
                            CurrentMeasure = new SimpleProfileFreeHeightMeasure(Commands.WithoutSectionData, Chart, DrawingFigures, Builder, Editors);
                        }
                        break;
                    case MeasurementMethod.MaxMin:
                        CurrentMeasure = new SimpleProfileMaxMinHeightMeasure(Chart, DrawingFigures, Builder, Editors);
                        break;
                }

                // Events are hooked and ProfileLine set before the child's Initialize, so the
                // child's builders start with the current line.
                CurrentMeasure.Measuring += CurrentMeasure_Measuring;
                CurrentMeasure.Measured += CurrentMeasure_Measured;
                CurrentMeasure.ProfileLine = ProfileLine;
                CurrentMeasure.Initialize();
                // The checkbox is enabled exactly when auto-follow is off, matching the case where
                // the free measure can be chosen.
                Commands.WithoutSectionData.Enabled = !Commands.AutoFollow.Checked;
                // Subscribed here and removed in Uninitialize, so toggling auto-follow triggers a
                // rebuild only while live.
                Commands.AutoFollow.Execute += AutoFollow_Execute;
            }
        }

        /// <summary>
        /// 2点連動スイッチのExecute時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoFollow_Execute(object sender, EventArgs e)
        {
            // Rebuilding re-runs the selection in Initialize, so under the Free method the new
            // switch state swaps between the two-point and free measures.
            Commands.WithoutSectionData.Enabled = !Commands.AutoFollow.Checked;
            Uninitialize();
            Initialize();
        }

        public void Uninitialize()
        {
            // Unhooks everything before the child tears down and is dropped; does nothing when no
            // child exists.
            if(CurrentMeasure != null)
            {
                Commands.AutoFollow.Execute -= AutoFollow_Execute;
                CurrentMeasure.Measuring -= CurrentMeasure_Measuring;
                CurrentMeasure.Measured -= CurrentMeasure_Measured;
                CurrentMeasure.Uninitialize();
                CurrentMeasure = null;
            }
        }

        public void Reset()
        {
            // Restarts the current child in place, keeping the same instance and its
            // subscriptions; unlike Uninitialize plus Initialize it does not re-pick the measure
            // type.
            CurrentMeasure?.Uninitialize();
            CurrentMeasure?.Initialize();
        }

        private void CurrentMeasure_Measuring(object sender, EventArgs e)
        {
            Measuring?.Invoke(this, e);
        }

        private void CurrentMeasure_Measured(object sender, MD3EventArgs<ISimpleProfileResult> e)
        {
            // The cast requires every child to report a SimpleProfileHeightResult; a single label
            // shows its Height, aligned middle-right.
            var result = (SimpleProfileHeightResult)e.Data;
            var label = new SimpleProfileResultLabel((ISimpleProfileResult)result, result.Height, System.Drawing.ContentAlignment.MiddleRight);
            Measured?.Invoke(this, new SimpleProfileMeasuredEventArgs(e.Data, new[] { label }));
        }

        /// <summary>
        /// 計測方式
        /// </summary>
        public enum MeasurementMethod
        {
            /// <summary>
            /// 任意
            /// </summary>
            Free,
            /// <summary>
            /// 最高と最低
            /// </summary>
            MaxMin,
        }
    }
}
