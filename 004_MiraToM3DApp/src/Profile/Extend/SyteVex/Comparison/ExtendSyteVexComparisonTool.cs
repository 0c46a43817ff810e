/*
 * Lets the user store the current profile's average heights as a named reference section, pick one
 * stored reference, and overlay it on the profile chart for comparison. The chosen reference is
 * cloned, converted into the current profile's XY and Z units and handed to the comparison
 * operation. That operation sits in the mouse operation's editing list while the tool is active.
 * DrawChart draws the converted section in the guide color, and the measure command raises
 * BaseDataCreated with it and then clears it.
 */
using Steema.TeeChart.Drawing;
using System;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend.Component;
using MiraTo.M3DApp.Profile.Extend.Depth;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.SyteVex;
using MiraTo.M3DUI.Resources;


namespace MiraTo.M3DApp.Profile.Extend.SyteVex.Comparison
{
    /// <summary>
    ///  比較モードの計測ツールのクラスです。
    /// </summary>
    class ExtendSyteVexComparisonTool : IExtendSyteVexTool
    {
        private ProfileResult currentProfile = null;
        private ExtendSyteVexComparisonCommandSet commands;
        private D3MeasurementDocument document;
        /// <summary>
        /// Holds the unit-converted reference section that is drawn and passed on by the measure
        /// command.
        /// </summary>
        private readonly ExtendSyteVexComparisonOperation operation;
        private readonly ExtendProfileMouseOperation extendOperation;
        private readonly IProfileChartControl profileChartControl;
        private readonly ExtendProfileSetting setting;
        /// <summary>
        /// The shared list of stored references. Its CurrentData is the user's selection and stays
        /// set even after the operation's section is cleared.
        /// </summary>
        private readonly ExtendSyteVexComparisonSectionDataList baseSectionDatas;

        /// <summary>
        /// ExtendSyteVexComparisonToolクラスの新しいインスタンスを初期化します。
        /// </summary>
        public ExtendSyteVexComparisonTool(D3MeasurementDocument _document,  ExtendSyteVexComparisonCommandSet _commands, ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation, IProfileChartControl _profileChartControl, ExtendProfileSetting _setting, ExtendSyteVexComparisonSectionDataList baseSectionDatas)
        {
            this.document = _document;
            this.commands = _commands;
            this.setting = _setting;
            this.profileChartControl = _profileChartControl;
            this.baseSectionDatas = baseSectionDatas;

            this.extendOperation = _extendOperation;
            this.operation = new ExtendSyteVexComparisonOperation(_profileChartControl.ChartControls);
        }

        /// <summary>
        ///  輪郭の算出が完了した時に発生します。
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
                // A new profile may use other units, so the reference is converted again and the
                // view is refreshed.
                this.currentProfile = value;
                this.operation.CurrentProfileResult = this.currentProfile;
                this.InitializeSectionData();
                this.UpdateView();

            }
        }

        /// <summary>
        /// 計測ツールの初期化を行います。
        /// </summary>
        public void Initialize(ProfileResult currentProfileRresult)
        {
            this.commands.RegisterBasisCommand.Execute += RegisterBasisCommand_Execute;
            this.commands.LoadCommand.Execute += LoadCommand_Execute;
            this.commands.MeasureCommand.Execute += MeasureCommand_Execute;

            // Added at the front of the editing operations; Uninitialize removes it again.
            this.extendOperation.InsertEdittingOperationToFirst(this.operation);

            // The field is set directly rather than through the setter, and the same three steps
            // follow.
            this.currentProfile = currentProfileRresult;
            this.operation.CurrentProfileResult = this.currentProfile;
            this.InitializeSectionData();
            this.UpdateView();


        }

        /// <summary>
        /// 計測ツールの終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            this.commands.RegisterBasisCommand.Execute -= RegisterBasisCommand_Execute;
            this.commands.LoadCommand.Execute -= LoadCommand_Execute;
            this.commands.MeasureCommand.Execute -= MeasureCommand_Execute;

            this.extendOperation.RemoveEdittingOperation(this.operation);
            // Clearing the section makes DrawChart draw nothing once the tool is inactive.
            this.operation.CurrentSectionData = null;
        }

        /// <summary>
        /// グラフの描写処理を行います。
        /// </summary>
        public void DrawChart(Graphics3D _g)
        {
            if (this.operation.CurrentSectionData != null)
            {
                // The using block disposes the pen, and the finally block restores the chart's
                // original pen even if drawing throws.
                using (var pen = new ChartPen(setting.GuideColor))
                {
                    pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(1);
                    var oriPen = _g.Pen;
                    _g.Pen = pen;
                    try
                    {
                        var drawer = new ExtendSectionDataDrawer();
                        // The section values are already in the profile's units, and those units
                        // are passed for plotting.
                        drawer.Draw(this.profileChartControl.ChartControls, _g, this.currentProfile.XYCalibration.Unit, this.currentProfile.ZCalibration.Unit, this.operation.CurrentSectionData.SectionData);

                    }
                    finally
                    {

                        _g.Pen = oriPen;
                    }
                }
            }
        }

        /// <summary>
        /// チャートの初期化が完了した時に呼ばれる処理です。
        /// </summary>
        public void ChartViewInitialized()
        {
            //何もしません
        }

        private void MeasureCommand_Execute(object sender, EventArgs e)
        {
            // Nothing happens when the event has no subscriber, and in that case the section is
            // kept.
            if (this.BaseDataCreated != null)
            {
                this.BaseDataCreated(this, new ExtendDepthBaseDataCreatedEventArgs(this.operation.CurrentSectionData));
                // After the event is raised the section is cleared, so each loaded section is used
                // once. MeasureCommand is then disabled and the load hint is shown until a
                // reference is loaded or the profile changes.
                this.operation.CurrentSectionData = null;
                this.UpdateView();
            }
        }

        private void LoadCommand_Execute(object sender, EventArgs e)
        {
            using (var form = new ExtendSyteVexBaseProfileListForm())
            {
                // Deleting the entry in use first clears the selection and the drawn section. The
                // entry is then removed from the list and its file is deleted.
                form.Delete += (_sender, _e) =>
                    {
                        var name = form.Selected;
                        var data = this.baseSectionDatas.GetData(name);

                        if (this.baseSectionDatas.CurrentData == data)
                        {
                            this.baseSectionDatas.CurrentData = null;
                            this.InitializeSectionData();
                            this.UpdateView();

                        }

                        this.baseSectionDatas.RemoveAt(name);
                    };
                // Names are listed in the list's index order.
                var names = new string[this.baseSectionDatas.Count];
                for(var i = 0;i < this.baseSectionDatas.Count; i++)
                {
                    names[i] = this.baseSectionDatas[i].Name;
                }
                form.SetDatas(names);
                if(this.baseSectionDatas.CurrentData != null)
                {
                    form.Selected = this.baseSectionDatas.CurrentData.Name;
                }

                // Only OK changes the selection. form.Selected must name an existing entry,
                // otherwise GetData throws.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.baseSectionDatas.CurrentData = this.baseSectionDatas.GetData(form.Selected);
                    this.InitializeSectionData();
                    this.UpdateView();
                }
            }

        }

        private void RegisterBasisCommand_Execute(object sender, EventArgs e)
        {
            // The default name is the document's display name without its extension, with (1), (2)
            // and so on appended until it is unused. For example, with part and part(1) already
            // stored, the default is part(2).
            var name = System.IO.Path.GetFileNameWithoutExtension(this.document.DisplayName);
            var tmpName = name;
            if (this.baseSectionDatas.ContainsName(tmpName))
            {
                var count = 1;
                do
                {
                    tmpName = string.Format("{0}({1})", name, count.ToString());
                    count++;
                } while (this.baseSectionDatas.ContainsName(tmpName));
            }
            var dataName = tmpName;

            string file = null;

            using (var form = new ExtendSyteVexBaseProfileRegisterForm())
            {
                form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;


                form.DataText = dataName;
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                dataName = form.DataText;
                // While the entered name is taken, the user is asked: Yes overwrites by reusing
                // the stored entry's file path, No reopens the form for another name, and Cancel
                // abandons registration.
                while (this.baseSectionDatas.ContainsName(dataName))
                {
                    var dialogResult = M3DMessageBox.Show(string.Format(SyteVexResource.MessageSameNameRegisterd, dataName), MessageResource.MessageTitle, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                    else if (dialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        file = this.baseSectionDatas.GetData(dataName).FileName;
                        break;
                    }
                    else
                    {
                        // Switching to Manual makes the reopened form use its Location instead of
                        // being centred again.
                        form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                        dataName = form.DataText;
                    }

                }

            };
            // The wait cursor is shown during the build and save, and the finally block always
            // restores the default cursor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // The Y values are copied so that the stored reference does not share the
                // profile's array.
                var yList = this.currentProfile.AveHeightList;
                var yList2 = new double[yList.Length];
                Array.Copy(yList, yList2, yList.Length);
                var xList = new double[this.currentProfile.AveHeightList.Length];
                for (var i = 0; i < xList.Length; i++)
                {
                    // Each index's X comes from IndexToX, giving one X value for each average
                    // height.
                    xList[i] = this.currentProfile.IndexToX(i);
                }

                var zUnit = this.currentProfile.ZCalibration.Unit;
                var xyUnit = this.currentProfile.XYCalibration.Unit;

                // X is stored in the XY calibration unit and Y in the Z unit;
                // InitializeSectionData converts from these units later.
                var sectionData = new ExtendDepthSectionData(
                    new ExtendSectionData(xList, yList2, xyUnit, zUnit)
                  );

                // file is null for a new name, so Save creates a new file; when overwriting, it is
                // the existing path.
                var data = new ExtendSyteVexComparisonSectionData(file, dataName, sectionData);

                this.baseSectionDatas.Add(data);
                // If the entry in use has the same name, it is replaced by the new data and the
                // overlay is refreshed; otherwise the selection stays as it was.
                if (this.baseSectionDatas.CurrentData != null && this.baseSectionDatas.CurrentData.Name == data.Name)
                {
                    this.baseSectionDatas.CurrentData = data;
                    this.InitializeSectionData();
                    this.UpdateView();
                }
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            }
        }


        private void UpdateView()
        {
            // Measuring needs both a profile and a converted section; registering needs only a
            // profile.
            this.commands.MeasureCommand.Enabled = (this.currentProfile != null && this.operation.CurrentSectionData != null);
            this.commands.RegisterBasisCommand.Enabled = this.currentProfile != null;

            // The hint asks the user to load a reference while none is shown; once a reference is
            // shown, the hint changes.
            if (this.operation.CurrentSectionData == null)
            {
                this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(SyteVexResource.MessageComparisonLoadBasisProfile);
            }
            else
            {
                this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(SyteVexResource.MessageComparisonSetBasisProfile);

            }

        }

        private void InitializeSectionData()
        {
            if (this.currentProfile == null || this.baseSectionDatas.CurrentData == null)
            {
                this.operation.CurrentSectionData = null;
            }
            else
            {
                // The data is cloned so that the unit conversion leaves the stored entry in its
                // saved units.
                var data = (ExtendDepthSectionData)this.baseSectionDatas.CurrentData.SectionData.Clone();
                data.ConvertUnit(this.currentProfile.XYCalibration.Unit, this.currentProfile.ZCalibration.Unit);
                this.operation.CurrentSectionData = data;
            }
        }


    }
}
