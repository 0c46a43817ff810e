/*
 * Delegates circle measurement to one of two sub-tools, a three-point tool or a three-section
 * tool, chosen by the method command's selected value. Initialize subscribes to the clear and
 * method commands, picks the sub-tool, initializes it and passes it the profile. Changing the
 * method later uninitializes the old sub-tool and initializes the new one with the stored profile.
 * Drawing and chart-ready calls go to whichever sub-tool is current, and that sub-tool's
 * BaseDataCreated event is re-raised from this object with this object as sender. Uninitialize
 * detaches every handler and clears the current sub-tool and profile.
 */
using System;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend.SyteVex;
using MiraTo.M3DUI.Profile.Extend.SyteVex;
using MiraTo.M3DUI.Profile;


namespace MiraTo.M3DApp.Profile.Extend.SyteVex.Circle
{
    class ExtendSyteVexCircleTool : IExtendSyteVexTool
    {
        /// <summary>
        /// Both sub-tools are created once in the constructor and reused across method switches
        /// rather than being recreated.
        /// </summary>
        private readonly ExtendSyteVexCirclePointsTool pointTool;
        private readonly ExtendSyteVexCircleSectionsTool sectionTool;
        /// <summary>
        /// The sub-tool that receives profile, drawing and chart calls; it is null before
        /// Initialize and after Uninitialize.
        /// </summary>
        private ExtendProfileToolBase currentTool;
        /// <summary>
        /// Held here so that it can be handed to a newly selected sub-tool when the method changes.
        /// </summary>
        private ProfileResult currentProfile = null;
        private ExtendSyteVexCircleCommandSet commands;

        /// <summary>
        /// CircleオプションのToolのインスタンスを初期化します。
        /// </summary>
        public ExtendSyteVexCircleTool(D3MeasurementDocument _document, ExtendSyteVexCircleCommandSet _commands, ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation, IProfileChartControl _profileChartControl, ExtendProfileSetting _setting)
        {
            this.pointTool = new ExtendSyteVexCirclePointsTool(_document, _chartOperator, _extendOperation, _profileChartControl, _setting);
            this.sectionTool = new ExtendSyteVexCircleSectionsTool(_document, _chartOperator, _extendOperation, _profileChartControl, _setting);
            this.commands = _commands;
        }
        /// <summary>
        /// Circleオプションの輪郭の算出が完了した時に発生します。
        /// </summary>
        public event EventHandler<ExtendDepthBaseDataCreatedEventArgs> BaseDataCreated;

        /// <summary>
        /// 現在の測定結果のプロファイルデータを取得・設定します。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfile;
            }
            set
            {
                this.currentProfile = value;
                // Before a sub-tool is chosen, the value is only stored; it is passed on when
                // Initialize or a method switch picks a sub-tool.
                if(this.currentTool != null)
                {
                    this.currentTool.CurrentProfileResult = value;
                }
              
            }
        }
        /// <summary>
        /// Circleオプションのツールの初期化を行います。
        /// </summary>
        public void Initialize(ProfileResult currentProfileRresult)
        {
            this.commands.ClearCommand.Execute += clearCommand_Execute;
            this.commands.MethodCommand.Execute += methodCommand_Execute;

            switch (this.commands.MethodCommand.SelectedValue)
            {
                case ExtendSyteVexCircleMethods.Points3:
                    this.currentTool = this.pointTool;
                    break;
                case ExtendSyteVexCircleMethods.Sections3:
                    this.currentTool = this.sectionTool;
                    break;
            }
            // The sub-tool is initialized before it gets the profile; the setter on the next line
            // forwards the profile only because currentTool is already assigned.
            this.currentTool.Initialize();
            this.CurrentProfileResult = currentProfileRresult;
            ((IExtendSyteVexCircleTool)this.currentTool).BaseDataCreated += ExtendSyteVexCircleTool_BaseDataCreated;

        }

        /// <summary>
        /// Circleオプションのツールの終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            this.commands.ClearCommand.Execute -= clearCommand_Execute;
            this.commands.MethodCommand.Execute -= methodCommand_Execute;
            ((IExtendSyteVexCircleTool)this.currentTool).BaseDataCreated -= ExtendSyteVexCircleTool_BaseDataCreated;

            // Handlers are detached before the sub-tool is uninitialized, and currentTool is
            // cleared last so that later DrawChart and ChartViewInitialized calls do nothing.
            this.currentTool.Uninitialize();
            this.currentProfile = null;
            this.currentTool = null;
        }

        /// <summary>
        /// Circleオプションのツールのグラフの描写処理を行います。
        /// </summary>
        public void DrawChart(Graphics3D _g)
        {
            if (this.currentTool != null)
            {
                this.currentTool.DrawChart(_g);
            }
        }

        /// <summary>
        /// Circleオプションのツールのチャートの初期化が完了した時に呼ばれる処理です。
        /// </summary>
        public void ChartViewInitialized()
        {
            if (this.currentTool != null)
            {
                this.currentTool.ChartViewInitialized();
            }
        }

        private void methodCommand_Execute(object sender, EventArgs e)
        {
            // The outgoing sub-tool's event is unhooked first, so BaseDataCreated is forwarded
            // only from the active sub-tool.
            if (this.currentTool != null)
            {
                ((IExtendSyteVexCircleTool)this.currentTool).BaseDataCreated -= ExtendSyteVexCircleTool_BaseDataCreated;
                this.currentTool.Uninitialize();
            }
            switch (this.commands.MethodCommand.SelectedValue)
            {
                case ExtendSyteVexCircleMethods.Points3:
                    this.currentTool = this.pointTool;
                    break;
                case ExtendSyteVexCircleMethods.Sections3:
                    this.currentTool = this.sectionTool;
                    break;
            }
            
            this.currentTool.Initialize();
            // The new sub-tool gets the profile held here, so switching methods keeps the same
            // measurement result.
            this.currentTool.CurrentProfileResult = this.currentProfile;
            ((IExtendSyteVexCircleTool)this.currentTool).BaseDataCreated += ExtendSyteVexCircleTool_BaseDataCreated;

        }

        /// <summary>
        /// Asks the active sub-tool to discard its measurement points.
        /// </summary>
        private void clearCommand_Execute(object sender, EventArgs e)
        {
            ((IExtendSyteVexCircleTool)this.currentTool).ClearMeasurementPoints();
        }

        private void ExtendSyteVexCircleTool_BaseDataCreated(object sender, ExtendDepthBaseDataCreatedEventArgs e)
        {
            // The event is re-raised only when it has a subscriber, and the sender becomes this
            // tool rather than the sub-tool.
            if (this.BaseDataCreated != null)
            {
                this.BaseDataCreated(this, e);
            }
        }

    }

}
