/*
 * Lets the user measure a radius on a profile curve by clicking two or three points on a chart,
 * and keeps the measured value in step with the document's result list. Mouse events from a
 * plotting operation update the shared list of plotted profile indices. Each change rebuilds a
 * ProfileRadiusEllipse, and when it is complete a RadiusResult is shown in the 2D and 3D value
 * panels and drawn after each chart paint. Initialize must run before use, and Uninitialize undoes
 * each chart and command change it made; the constructor's result-list subscriptions last until
 * Dispose. The plotted points can also be saved as a condition of X positions and replayed later,
 * across mode switches or through serialization.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace MiraTo.M3DApp.Profile.Radius
{
	using MiraTo.D3Measurement;
	using MiraTo.D3Measurement.Radius;
	using MiraTo.M3DUI;
	using MiraTo.M3DUI.Profile;
	using MiraTo.M3DUI.Profile.D2;
	using MiraTo.M3DUI.Profile.D3;
	using MiraTo.M3DUI.Profile.Radius;
	using MiraTo.M3DUI.Resources;
	using MiraTo.M3DApp.Common;
	using MiraTo.M3DApp.Common.ControlOperation;
	using MiraTo.M3DApp.Common.Forms;
	using MiraTo.M3DApp.Common.DataPersister;
	using MiraTo.M3DApp.Common.DataSerialization;
	using MiraTo.M3DApp.Common.MeasurementCondition;
	using MiraTo.M3DApp.Common.MeasurementResult;
	using MiraTo.M3DApp.Common.Utility;
	using MiraTo.M3DApp.Profile.ChartDrawing;
	using Steema.TeeChart;
	using Steema.TeeChart.Drawing;

    /// <summary>
	/// プロファイル曲線上の半径の測定
	/// </summary>
	public class ProfileRadiusController : ISubProfileController, IMeasurementConditionMemory
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_document"></param>
		/// <param name="_chartCommands"></param>
		/// <param name="_d2ProfileCommands"></param> 
		/// <param name="_resultListCommands"></param>
		/// <param name="_resultCountManager"></param>
		/// <param name="_chartOperator"></param>
		/// <param name="_profileChartControl"></param>
		public ProfileRadiusController
			(D3MeasurementDocument _document,
			ProfileChartCommandSet _chartCommands, D2ProfileCommandSet _d2ProfileCommands,
			ResultListCommandSet _resultListCommands, ResultCountManager _resultCountManager,
			ProfileChartOperator _chartOperator,
			IProfileChartControl _profileChartControl, ID2ProfileControl _d2ProfileControl, ID3ProfileControl _d3ProfileControl,
			ProfileChartDrawingSetting _drawingSetting)
		{
			document = _document;

			chartCommands = _chartCommands;
			d2ProfileCommands = _d2ProfileCommands;
			resultListCommands = _resultListCommands;
			resultCountManager = _resultCountManager;

			chartOperator = _chartOperator;
			// Only the chart control set is kept from the profile chart control; every drawing and
			// coordinate conversion below goes through it.
			chartControl = _profileChartControl.ChartControls;
			d2ProfileControl = _d2ProfileControl;
			d3ProfileControl = _d3ProfileControl;

			// These two subscriptions last for the controller's whole lifetime, not just while the
			// mode is active. So figures for radius results are added and removed even while
			// another measurement mode is shown. Dispose detaches them.
			document.Results.Added += new ResultCollectionEventHandler(Results_Added);
			document.Results.Removed += new ResultCollectionEventHandler(Results_Removed);

			figures = new ChartFigureManager();

			// The operation manager routes chart mouse input to whichever operation is set;
			// Initialize sets this controller's operation and Uninitialize sets null.
			operationManager = new M3DControlOperationManager(chartControl.Chart);

			// The same pointIndices list instance is handed to the plotting operation. The
			// controller only changes that list in place (Clear, Add, indexed set) and, being
			// readonly, never replaces it, so a reference held there stays current.
			ChartPlottingOperation plottingOperation = new ChartPlottingOperation(chartControl.Chart, chartControl.FollowLine, pointIndices);

			// The figure-plotting operation raises the four mouse events handled below: move shows
			// a guide, plot adds a point, drag moves the point at DraggingIndex, leave hides the
			// guide.
			operation = new MeasurementValueFigurePlottingOperation(chartControl, figures, plottingOperation);
			operation.CursorMove += new EventHandler<MouseEventArgs>(operation_CursorMove);
			operation.Plot += new EventHandler<MouseEventArgs>(operation_Plot);
			operation.PointDrag += new EventHandler<MouseEventArgs>(operation_Drag);
			operation.CursorLeave += new EventHandler(operation_CursorLeave);

			this.DrawingSetting = _drawingSetting;
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Dispose()
		{
			// Detaches only the handlers attached in the constructor; the command and chart
			// handlers attached in Initialize are detached in Uninitialize.
			document.Results.Added -= new ResultCollectionEventHandler(Results_Added);
			document.Results.Removed -= new ResultCollectionEventHandler(Results_Removed);

			operation.CursorMove -= new EventHandler<MouseEventArgs>(operation_CursorMove);
			operation.Plot -= new EventHandler<MouseEventArgs>(operation_Plot);
			operation.PointDrag -= new EventHandler<MouseEventArgs>(operation_Drag);
			operation.CursorLeave -= new EventHandler(operation_CursorLeave);
		}
		#endregion

		#region プロファイル曲線
		/// <summary>
		/// 基準線などがある（ラインのある）プロファイル曲線
		/// </summary>
		public D3Measurement.Profile.ProfileResult CurrentProfileResult
		{
			get { return currentProfileResult; }
			set
			{
				// Any plotted indices belong to the old profile's sampling. So the setter passes
				// the new profile to the operation and then discards all points, both ellipses and
				// the shown result.
				currentProfileResult = value;
				operation.CurrentProfileResult = value;
				ClearPoints();
			}
		}
		#endregion

		/// <summary>
		/// プロファイルの切り替えの開始
		/// </summary>
		public bool ProfileLineChanging
		{
			set
			{
			}
		}

		/// <summary>
		/// 指示カウントの変更
		/// </summary>
		public event EventHandler PointedCountChanged;
		/// <summary>
		/// 指示数
		/// </summary>
		public int PointedCount
		{
			// Counts plotted points, from zero up to the number the chosen method needs.
			get { return pointIndices.Count; }
		}

		/// <summary>
		/// 測定点数
		/// </summary>
		public ProfileRadiusPoints Points
		{
			get { return points; }
		}

        #region 測定条件の保持

        public bool IsMeasurementConditionHolding
        {
            // When set, Uninitialize snapshots the plotted condition and the chart's ratio and
            // magnification settings, and Initialize and ChartViewInitialized replay them.
            get { return this.isMeasurementConditionHolding; }
            set { this.isMeasurementConditionHolding = value; }
        }

        #endregion

        #region パラメータ設定

		/// <summary>
		/// 描画設定を保持
		/// </summary>
		private ProfileChartDrawingSetting DrawingSetting { get; set; }

		#endregion

		#region ISubProfileController

		/// <summary>
        /// 初期化
        /// </summary>
        /// <param name="param"></param>
        public void Initialize(IControllerInitializeParameter param)
		{
			// The count before any change is kept so the finally block raises PointedCountChanged
			// only if the number of plotted points really changed.
			int oldCount = pointIndices.Count;
			try
			{
				// Mouse zoom is switched off while points are plotted so a click or drag does not
				// start a zoom; the original button is restored in Uninitialize. The base-line
				// commands and all four cursors are likewise disabled here and re-enabled on exit.
				originalZoomButton = chartControl.Chart.Zoom.MouseButton;
				chartControl.Chart.Zoom.MouseButton = MouseButtons.None;
				d2ProfileCommands.ParallelLinesCommand.Enabled = false;
				d2ProfileCommands.SetNewBaseLineCommand.Enabled = false;
				chartControl.VCursor1.Active = false;
				chartControl.VCursor2.Active = false;
				chartControl.HCursor1.Active = false;
				chartControl.HCursor2.Active = false;

				operationManager.SetOperation(operation);

				chartControl.Chart.M3DChartAfterDraw += new PaintChartEventHandler(Chart_AfterDraw);

				// Called once directly so points matches the command's current selection before
				// the handler is attached for later changes; for either known selection this also
				// clears any plotted points.
				RadiusPointsCommand_Execute(null, null);
				chartCommands.RadiusPointsCommand.Execute += new EventHandler(RadiusPointsCommand_Execute);
				chartCommands.ClearRadiusPointsCommand.Execute += new EventHandler(ClearPointsCommand_Execute);

				resultListCommands.AddCommand.Execute += new EventHandler(AddCommand_Execute);
				document.Results.SelectChanged += new EventHandler(Results_SelectChanged);

				// Switches both views' value panels to the radius layout that UpdateResult writes
				// into.
				d2ProfileControl.ShowValueControl(ProfileChartModeIndex.Radius);
				d3ProfileControl.ShowValueControl(ProfileChartModeIndex.Radius);

				ClearPoints();

				// If a radius result is already selected in the list, its source profile becomes
				// current and its value is shown. The profile is set first because the setter
				// clears the current result.
				if (document.Results.IsSelected(typeof(RadiusResult)))
				{
					RadiusResult currentResult = (RadiusResult)document.Results.SelectedResult;

					CurrentProfileResult = currentResult.SourceProfile;

					SetCurrentResult(currentResult);
				}

                // Memory from an earlier session is dropped so Restore cannot replay indices taken
                // on another profile.
                this.memoryPointIndices.Clear();

                // 前回保持した測定結果を復元
                if (this.isMeasurementConditionHolding && (this.beforeMeasCondition != null))
                {
                    // The saved points are replayed with a throwaway args object, so a failed
                    // replay is not reported here. The chart settings are then written back in a
                    // fixed order. The original-ratio option is turned off first when the saved
                    // state had it off. The two magnifications are set next, and the saved ratio
                    // state is applied last if it still differs.
                    this.RestoreMeasurementCondition(
                        this.beforeMeasCondition, new MeasurementConditionRestoreArgs());

                    if (this.chartCommands.OriginalRatioCommand.Checked && !beforeOriginalRatio)
                    {
                        this.chartCommands.OriginalRatioCommand.Checked = false;
                    }

                    if (this.beforeHorizontalMagnification != this.chartCommands.HorizontalMagnificationCommand.Value)
                    {
                        this.chartCommands.HorizontalMagnificationCommand.Value = this.beforeHorizontalMagnification;
                    }

                    if (this.beforeVerticalMagnification != this.chartCommands.VerticalMagnificationCommand.Value)
                    {
                        this.chartCommands.VerticalMagnificationCommand.Value = this.beforeVerticalMagnification;
                    }

                    if (this.beforeOriginalRatio != this.chartCommands.OriginalRatioCommand.Checked)
                    {
                        this.chartCommands.OriginalRatioCommand.Checked = this.beforeOriginalRatio;
                    }
                }
			}
			finally
			{
				if ((oldCount != pointIndices.Count))
				{
					if (PointedCountChanged != null)
					{
						PointedCountChanged(this, EventArgs.Empty);
					}
				}

                // Set even if a step above throws, so Uninitialize still saves the condition for
                // this session.
                this.isInitialized = true;
			}
		}

        /// <summary>
        /// 終了
        /// </summary>
        public void Uninitialize()
		{
            try
            {
                // The snapshot is taken only after a completed Initialize, so an Uninitialize
                // without a matching Initialize cannot overwrite the saved condition. With holding
                // off, the saved condition is dropped so nothing is replayed next time.
                if (this.isInitialized)
                {
                    // 測定条件を保持
                    if (this.isMeasurementConditionHolding)
                    {
                        // The cast holds because GetMeasurementCondition always returns this
                        // class's nested MeasurementCondition.
                        this.beforeMeasCondition = (MeasurementCondition)this.GetMeasurementCondition();

                        this.beforeOriginalRatio = chartCommands.OriginalRatioCommand.Checked;
                        this.beforeVerticalMagnification = chartCommands.VerticalMagnificationCommand.Value;
                        this.beforeHorizontalMagnification = chartCommands.HorizontalMagnificationCommand.Value;
                    }
                    else
                    {
                        this.beforeMeasCondition = null;
                    }
                }

                // The remaining steps reverse Initialize: basic value panels, handler removal, no
                // mouse operation, cursors back on and the saved zoom button.
                d2ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);
                d3ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);

                chartCommands.RadiusPointsCommand.Execute -= new EventHandler(RadiusPointsCommand_Execute);
                chartCommands.ClearRadiusPointsCommand.Execute -= new EventHandler(ClearPointsCommand_Execute);

                resultListCommands.AddCommand.Execute -= new EventHandler(AddCommand_Execute);
                document.Results.SelectChanged -= new EventHandler(Results_SelectChanged);

                chartControl.Chart.M3DChartAfterDraw -= new PaintChartEventHandler(Chart_AfterDraw);

                operationManager.SetOperation(null);

                chartControl.VCursor1.Active = true;
                chartControl.VCursor2.Active = true;
                chartControl.HCursor1.Active = true;
                chartControl.HCursor2.Active = true;

                d2ProfileCommands.ParallelLinesCommand.Enabled = true;
                // The new-base-line command is re-enabled only if the parallel-lines command is
                // checked.
                d2ProfileCommands.SetNewBaseLineCommand.Enabled = d2ProfileCommands.ParallelLinesCommand.Checked;

                chartControl.Chart.Zoom.MouseButton = originalZoomButton;

                // A repaint removes the plotted squares and the guide from the chart, since
                // Chart_AfterDraw is no longer attached.
                chartOperator.Invalidate();

                memoryPointIndices.Clear();
            }
            finally
            {
                this.isInitialized = false;
            }
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="g"></param>
		public void DrawChart(Graphics3D g)
		{
			// Without a profile nothing can be positioned, so registered figures are only hidden
			// and nothing is drawn.
			if (CurrentProfileResult == null)
			{
				foreach (RadiusResult result in figures.MeasurementResults)
				{
					((ProfileRadiusFigure)figures[result][0]).Visible = false;
				}
				return;
			}
			// Drawing is clipped to the chart's display area, and UnClip in finally removes the
			// clip even if a figure throws.
			g.ClipRectangle(chartControl.DisplayChartBounds);

			try
			{
				// The 5x5 marker size is scaled for the display, and each marker is centred on its
				// point. For example, a 5x5 size gives a half of 2, so the square starts at X-2
				// and runs 5 pixels.
				Size pointSize = M3DApplicationScale.GetProfileChartFigureDrawingSize(PointSize);

				int width = pointSize.Width;
				int height = pointSize.Height;
				int halfWidth = width / 2;
				int halfHeight = height / 2;

				using (Brush brush = new SolidBrush(chartControl.HCursor1.Color))
				{
					foreach (int index in pointIndices)
					{
						PointF ptMeasure = GetMeasurePoint(index);
						Point pt = chartControl.ValueToPosition(ptMeasure);
						g.FillRectangle(brush, pt.X - halfWidth, pt.Y - halfHeight, width, height);
					}
				}

				// The axes use the profile's XY unit for X and its Z unit for Y, while radius
				// figures use the combined unit from RadiusResult.GetUnit. So the guide's centre
				// is converted from axis units into that unit before drawing.
				CalibrationUnit xyUnit = currentProfileResult.XYCalibration.Unit;
				CalibrationUnit zUnit = currentProfileResult.ZCalibration.Unit;
				CalibrationUnit resultUnit = RadiusResult.GetUnit(currentProfileResult.XYCalibration, currentProfileResult.ZCalibration);

				ProfileChartGraphics gr = new ProfileChartGraphics(chartControl, g);
				gr.XAxisUnit = xyUnit;
				gr.YAxisUnit = zUnit;

				// The guide is the gray circle the hovered point would give if added; it carries
				// no label.
				if (guideEllipse != null)
				{
					ChartCircle moveGuide = new ChartCircle();
					moveGuide.Unit = resultUnit;
					moveGuide.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(moveGuide.Thickness);
					moveGuide.Color = Color.Gray;

					moveGuide.Center = CalibrationUtility.Convert(guideEllipse.Center, xyUnit, zUnit, resultUnit, resultUnit);
					moveGuide.Radius = guideEllipse.Radius;
					moveGuide.Draw(gr);
				}

				// 半径
				if (ellipse != null && ellipse.Filled)
				{
					// The in-progress measurement is drawn as a temporary figure in the
					// measuring-line colour with its label shown. It is rebuilt on every paint and
					// never registered with figures.
					ProfileRadiusFigure drawFigure = new ProfileRadiusFigure(ellipse.MakeRadiusResult());
					drawFigure.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(drawFigure.Thickness);
					drawFigure.Color = DrawingSetting.MeasuringLineColor;
					drawFigure.Label.Visible = true;
					drawFigure.Label.Font = M3DApplicationScale.ScaleFont(DrawingSetting.LabelFont);
					drawFigure.Draw(gr);
				}

				// colorIndex advances only for figures on the current profile line, so visible
				// figures take consecutive palette colours however many hidden results sit between
				// them.
				int colorIndex = 0;

				foreach (RadiusResult result in figures.MeasurementResults)
				{
					ProfileRadiusFigure figure = (ProfileRadiusFigure)figures[result][0];

					if (!CurrentProfileResult.IsSameProfileLine(result.SourceProfile))
					{
						figure.Visible = false;
					}
					else
					{
						figure.Visible = true;
						// The selected result gets line type 2 and others line type 1, which the
						// scale helper turns into different line widths.
						int lineType = (result == document.Results.SelectedResult) ? 2 : 1;
						figure.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidth(lineType);
						figure.Color = DrawingSetting.GetLineColor(colorIndex);
						colorIndex++;
						// IsPointed switches the measurement line to the highlight colour;
						// otherwise it uses the figure's own colour.
						figure.MeasurementLineColor = figure.IsPointed ? DrawingSetting.LineHighlightColor : figure.Color;
						figure.Label.Font = M3DApplicationScale.ScaleFont(DrawingSetting.LabelFont);
						figure.Draw(gr);
					}
				}
			}
			finally
			{
				g.UnClip();
			}
		}

		/// <summary>
		/// 作業データ・測定値・測定結果をクリアする
		/// </summary>
		public void ClearWorkData()
		{
			// ClearPoints already empties the indices and both ellipses, and it also resets the
			// shown result.
			ClearPoints();
			pointIndices.Clear();
            ellipse = null;
			guideEllipse = null;
		}

		/// <summary>
		/// 測定数値の表示を更新する
		/// </summary>
		public void UpdateResult()
		{
			// The same text goes to the 2D and 3D panels; with no result both are blanked.
			if (currentResult != null)
			{
				d2ProfileControl.ShowRadiusResult(MeasurementValueStringMaker.GetMeasurementString(currentResult.Radius));
				d3ProfileControl.ShowRadiusResult(MeasurementValueStringMaker.GetMeasurementString(currentResult.Radius));
			}
			else
			{
				d2ProfileControl.ShowRadiusResult("");
				d3ProfileControl.ShowRadiusResult("");
			}
		}

		#region プロファイルの切り替え中

		/// <summary>
		/// プロファイル切り替え時の計算をしない部分の処理
		/// </summary>
		public void BeginUpdateCurrentProfileResult()
		{
			// Nothing to do.
		}

		/// <summary>
		/// プロファイル切り替え時の計算をしない部分の処理
		/// </summary>
		public void EndUpdateCurrentProfileResult()
		{
			// Nothing to do.
		}

		#endregion

		#region メモリ関係

		/// <summary>
		/// 測定条件メモリ
		/// </summary>
		public void Memory()
		{
			// Memory is taken only for a complete measurement; otherwise the emptied list makes
			// Restore fall back to the selected result. memoryPoints records the method so Restore
			// replays only under the same point count.
			memoryPointIndices.Clear();
			if (ellipse != null && ellipse.Filled)
			{
				memoryPointIndices.AddRange(pointIndices.ToArray());
                this.memoryPoints = this.points;
			}
		}

		/// <summary>
		/// 測定条件リストア
		/// </summary>
		public void Restore()
        {
            // Restore replays the indices saved by Memory when a profile is shown and the method
            // is unchanged; otherwise it shows the selected radius result, if any. Either way the
            // memory is emptied in finally, so it replays at most once.
            int oldCount = pointIndices.Count;
			try
			{
				// 測定結果が表示されていない場合は無視
				if (currentProfileResult == null)
				{
					return;
				}

				// メモリした点があり点数が同じならメモリした点で測定
				if (memoryPointIndices.Count > 0 && this.points == this.memoryPoints)
				{
					pointIndices.Clear();
					pointIndices.AddRange(memoryPointIndices.ToArray());

					// The saved indices are rebuilt into an ellipse and checked again. On failure
					// the indices are cleared, but the previous ellipse and result stay as they
					// were.
					ProfileRadiusEllipse memoryEllipse = MakeMeasureEllipse(pointIndices);

					if (!memoryEllipse.Check())
					{
						pointIndices.Clear();
						return;
					}

                    ellipse = memoryEllipse;

					if (ellipse.Filled)
					{
						RadiusResult result = ellipse.MakeRadiusResult();
						SetCurrentResult(result);
					}

					chartOperator.Invalidate();
				}
				else
				{
					// 測定結果を対象にする
					IMeasurementResult selectResult = document.Results.SelectedResult;
					// Any other kind of selection leaves the current result unchanged.
					if (selectResult is RadiusResult)
					{
						SetCurrentResult((RadiusResult)selectResult);
					}
				}
			}
			finally
			{
				memoryPointIndices.Clear();
				if ((oldCount != pointIndices.Count))
				{
					if (PointedCountChanged != null)
					{
						PointedCountChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		#endregion

        /// <summary>
        /// IMeasurementConditionMemoryの実装
        /// </summary>
        /// <returns></returns>
        public IMeasurementCondition GetMeasurementCondition()
        {
            // Points are stored as calibrated X positions, not indices, together with the XY unit,
            // so a condition can be replayed on a profile with a different unit or sampling.
            // Without a profile only the method is stored and the point list stays empty.
            MeasurementCondition condition = new MeasurementCondition();

            condition.ProfileRadiusPoints = points;

            if (currentProfileResult != null)
            {
                condition.CalibrationUnit = currentProfileResult.XYCalibration.Unit;

                foreach (int index in pointIndices)
                {
                    double x = currentProfileResult.IndexToX(index);
                    condition.Points.Add((double)x);
                }                
            }

            return condition;
        }

        /// <summary>
        /// IMeasurementConditionMemoryの実装
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="args"></param>
        public void RestoreMeasurementCondition(IMeasurementCondition condition, MeasurementConditionRestoreArgs args)
        {
            // A condition of any other class is ignored without calling Fail or Success on args.
            if (condition is MeasurementCondition == false)
            {
                return;
            }

            MeasurementCondition radiusCondition = (MeasurementCondition)condition;

            int oldCount = pointIndices.Count;

            try
            {
                // 半径算出法を復元
                switch (radiusCondition.ProfileRadiusPoints)
                {
                    case ProfileRadiusPoints.Points2:

                        // The method command is changed only when its selection differs; a stored
                        // value outside the two cases leaves the method as it is.
                        if (this.chartCommands.RadiusPointsCommand.SelectedValue != ProfileRadiusPointsIndex.Points2)
                        {
                            this.chartCommands.RadiusPointsCommand.PerformChangeSelectedValue(ProfileRadiusPointsIndex.Points2);
                        }

                        break;

                    case ProfileRadiusPoints.Points3:

                        if (this.chartCommands.RadiusPointsCommand.SelectedValue != ProfileRadiusPointsIndex.Points3)
                        {
                            this.chartCommands.RadiusPointsCommand.PerformChangeSelectedValue(ProfileRadiusPointsIndex.Points3);
                        }
                        break;
                }

                // 測定点があるのにプロファイルが無かったら失敗
                if (radiusCondition.Points.Count > 0 && this.currentProfileResult == null)
                {
                    // Points cannot be placed without a profile, so this is reported as a failure
                    // before anything is cleared.
                    args.Fail();
                    return;
                }

                // 測定点がなかったら指示をクリアして終了
                if (radiusCondition.Points.Count <= 0)
                {
                    // An empty condition is a valid one: the points are cleared and success is
                    // reported.
                    ClearPoints();
                    args.Success();
                    return;
                }
                
                // ポイントインデックスの生成
                int validMaxIndex = currentProfileResult.AveHeightList.Length;
                List<int> indices = new List<int>();

                // 測定条件中のポイント値を現在の単位に変換してインデックスを求める
                foreach (double _point in radiusCondition.Points)
                {
                    double xPoint = Calibration.Convert(_point, radiusCondition.CalibrationUnit, this.currentProfileResult.XYCalibration.Unit);
                    int index = currentProfileResult.XToIndex(xPoint);

                    if (index < 0 || index >= validMaxIndex)
                    {
                        args.Fail();
                        return;
                    }

                    indices.Add(index);
                }

                // Points are replayed one at a time through the same check as a mouse click, so
                // the final ellipse and result match what plotting them by hand would give. Points
                // accepted before a failure stay plotted, and the repaint in finally shows that
                // state.
                try
                {
                    // 必要ならポイントをクリアしておく
                    ClearPoints();

					if (pointIndices.Count == 0)
					{
						SetCurrentResult(null);
					}

					foreach (int index in indices)
                    {
                        // まだ指示されていない位置の場合は追加
                        if (pointIndices.Contains(index) == false)
                        {
                            // A stored index that repeats an earlier one, or one whose ellipse
                            // fails Check, ends the restore with Fail.
                            List<int> newIndices = MakeNewIndices(index);
                            ProfileRadiusEllipse newEllipse = MakeMeasureEllipse(newIndices);

                            if (newEllipse.Check())
                            {
                                pointIndices.Add(index);
                                ellipse = newEllipse;

                                if (ellipse.Filled)
                                {
                                    RadiusResult currentResult = ellipse.MakeRadiusResult();
                                    SetCurrentResult(currentResult);
                                }

                                continue;
                            }
                            else
                            {
                                args.Fail();
                                return;
                            }
                        }
                        else
                        {
                            args.Fail();
                            return;
                        }
                    }

                    args.Success();
                    return;
                }
                finally
                {
                    chartOperator.Invalidate();
                }                
            }
            finally
            {
                // Raises PointedCountChanged only when the number of plotted points differs from
                // the count on entry, including after a partial restore.
                if ((oldCount != pointIndices.Count))
                {
                    if (PointedCountChanged != null)
                    {
                        PointedCountChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// チャートの表示の復元
        /// </summary>
        public void ChartViewInitialized()
        {
            // Replays the saved condition again through RestoreMeasurementCondition, but only
            // while the mode is initialized, holding is on and a snapshot exists.
            if (this.isInitialized &&
                this.isMeasurementConditionHolding &&
                this.beforeMeasCondition != null)
            {
                this.RestoreMeasurementCondition(this.beforeMeasCondition, new MeasurementConditionRestoreArgs());
            }
        }
		#endregion

		#region private メソッド
		/// <summary>
		/// 測定するときの点数を設定する
		/// </summary>
		/// <param name="_points"></param>
		private void SetPoints(ProfileRadiusPoints _points)
		{
			// Switching between two and three points discards any plotted points, since they were
			// chosen for the other method.
			points = _points;
			ClearPoints();
		}

		/// <summary>
		/// 指示を全てクリアする
		/// </summary>
		private void ClearPoints()
		{
			// Clearing fires PointedCountChanged only if there were points. Clearing an empty list
			// still repaints and blanks the shown result.
			int oldCount = pointIndices.Count;
			try
			{
				pointIndices.Clear();
				ellipse = null;
				guideEllipse = null;
				chartOperator.Invalidate();
				SetCurrentResult(null);
			}
			finally
			{
				if (oldCount != pointIndices.Count)
				{
					if (PointedCountChanged != null)
					{
						PointedCountChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// マウスが移動したときの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void operation_CursorMove(object sender, MouseEventArgs e)
		{
			if (CurrentProfileResult == null)
			{
				return;
			}

			Point mousePoint = new Point(e.X, e.Y);

			int profileIndex = GetProfileIndex(mousePoint);

			bool insided = false;
			// The guide appears only when exactly one point is missing, that is, when the next
			// click would complete the measurement. (int)points is used throughout as the number
			// of points the method needs.
			if (pointIndices.Count == ((int)points - 1))
			{
				// The pointer must be inside the chart bounds and over a valid profile index.
				if (chartControl.ChartBounds.Contains(mousePoint) && currentProfileResult.IsValidIndex(profileIndex))
				{
					// 半径がでなくてもガイドを表示
					insided = true;
				}
			}
			if (insided)
			{
				// Hovering over an index that is already plotted keeps the previous guide rather
				// than clearing it.
				if (!pointIndices.Contains(profileIndex))
				{
					List<int> newIndices = MakeNewIndices(profileIndex);

					// The guide is built without Check, so it shows the candidate circle even
					// where Check would fail.
					guideEllipse = MakeMeasureEllipse(newIndices);

					chartOperator.Invalidate();
				}
			}
			else
			{
				ClearGuide();
			}
		}

		/// <summary>
		/// 半径が決定できるかどうかは別問題なのでポイントインデックスのみで生成する
		/// </summary>
		/// <param name="_pointIndices"></param>
		private ProfileRadiusEllipse MakeMeasureEllipse(List<int> _pointIndices)
		{
			// Positions not yet plotted come through GetIndex as -1, so an ellipse can be built
			// from a partial list. The code asks it for a radius only when Filled is set. Any
			// other points value throws.
			switch (points)
			{
				case ProfileRadiusPoints.Points2:
					return new ProfileRadiusEllipse(GetIndex(_pointIndices, 0), GetIndex(_pointIndices, 1), CurrentProfileResult);
				case ProfileRadiusPoints.Points3:
					return new ProfileRadiusEllipse(GetIndex(_pointIndices, 0), GetIndex(_pointIndices, 1), GetIndex(_pointIndices, 2), CurrentProfileResult);
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// 指定位置のインデックスを得る。範囲外なら-1を返す
		/// </summary>
		/// <param name="_pointIndices"></param>
		/// <param name="_index"></param>
		/// <returns></returns>
		private int GetIndex(List<int> _pointIndices, int _index)
		{
			// Returns -1 for positions beyond the list; for example, with two plotted indices,
			// position 2 gives -1.
			if (_index < _pointIndices.Count)
			{
				return _pointIndices[_index];
			}
			return -1;
		}

		/// <summary>
		/// マウスが押されたときの処理
		/// メモ: 置き換える、もしくはRedo操作になるとメソッドで切る必要があるのでしないこと
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void operation_Plot(object sender, MouseEventArgs e)
		{
			if (CurrentProfileResult == null)
			{
				return;
			}

			int oldCount = pointIndices.Count;
			try
			{
				Point mousePoint = new Point(e.X, e.Y);

				int profileIndex = GetProfileIndex(mousePoint);

				// A click that maps to an invalid index does nothing.
				if (currentProfileResult.IsValidIndex(profileIndex))
				{
					// A click after a complete measurement starts a new one. For example, in
					// two-point mode with two points plotted, the next click clears them and
					// becomes the first point of a new pair.
					if (pointIndices.Count == ((int)points))
					{
						ClearPoints();
					}
					else if (pointIndices.Count == 0 && currentResult != null)
					{
						// 保持している測定結果(currentResult)をクリアする
						SetCurrentResult(null);
					}

					// プロファイル上の別の指示点から指示
					if (!pointIndices.Contains(profileIndex))
					{
						// The candidate list is the plotted points plus the clicked index. The
						// point is kept only if the resulting ellipse passes Check; otherwise an
						// error is shown and the list is left unchanged.
						List<int> newIndices = MakeNewIndices(profileIndex);

						ProfileRadiusEllipse newEllipse = MakeMeasureEllipse(newIndices);

						if ((newEllipse.Check()))
						{
							pointIndices.Add(profileIndex);
							ellipse = newEllipse;
							if (ellipse.Filled)
							{
								RadiusResult currentResult = ellipse.MakeRadiusResult();
								SetCurrentResult(currentResult);
							}

							chartOperator.Invalidate();
						}
						else
						{
							M3DMessageBox.Show(MessageResource.CannotMeasureRadius, MessageResource.Error);
							return;
						}
					}
					else
					{
						M3DMessageBox.Show(MessageResource.SamePlotPoint, MessageResource.Error);
						return;
					}
				}
			}
			finally
			{
				// This also runs on the early returns after a message. There the count differs
				// only if the click first cleared a complete set.
				if (pointIndices.Count != oldCount)
				{
					// 指示カウントが変化したのでイベント送出
					if (PointedCountChanged != null)
					{
						PointedCountChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// 半径を再計算する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void operation_Drag(object sender, MouseEventArgs e)
		{
			if (CurrentProfileResult == null)
			{
				return;
			}

			Point mousePoint = new Point(e.X, e.Y);

			int profileIndex = GetProfileIndex(mousePoint);

			// A drag is ignored when the target index is invalid or already plotted, or when the
			// moved set fails Check; the point then stays where it was.
			if (currentProfileResult.IsValidIndex(profileIndex))
			{
				if (!(pointIndices.Contains(profileIndex)))
				{
					// A copy is edited first, so the live list changes only after Check. For
					// example, indices [40, 80, 120] with DraggingIndex 1 moved to 95 are tried as
					// [40, 95, 120].
					List<int> newIndices = new List<int>();
					newIndices.AddRange(pointIndices);
					newIndices[operation.DraggingIndex] = profileIndex;
					ProfileRadiusEllipse newEllipse = MakeMeasureEllipse(newIndices);
					if (newEllipse.Check())
					{
						pointIndices[operation.DraggingIndex] = profileIndex;
						ellipse = newEllipse;
						if (ellipse.Filled)
						{
							RadiusResult currentResult = ellipse.MakeRadiusResult();
							SetCurrentResult(currentResult);
						}
						// The guide is cleared after a successful move because it was computed
						// from the old positions.
						ClearGuide();
						chartOperator.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// マウスが移動したときに新しい点の判定に使用するインデックスのリストを生成する
		/// </summary>
		/// <param name="_profileIndex"></param>
		/// <returns></returns>
		private List<int> MakeNewIndices(int _profileIndex)
		{
			// Always returns a new list, so candidates can be checked without touching
			// pointIndices.
			List<int> newIndices = new List<int>();
			newIndices.AddRange(pointIndices);
			newIndices.Add(_profileIndex);
			return newIndices;
		}

		/// <summary>
		/// 表示されているガイドを削除する
		/// </summary>
		private void ClearGuide()
		{
			guideEllipse = null;
			chartOperator.Invalidate();
		}

		/// <summary>
		/// マウスが外に出たときの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void operation_CursorLeave(object sender, EventArgs e)
		{
			// Leaving the chart hides the guide but keeps the plotted points.
			ClearGuide();
		}

		/// <summary>
		/// マウスポインタのプロファイル点のインデックスを得る
		/// </summary>
		/// <param name="_ptMouse"></param>
		/// <returns></returns>
		private int GetProfileIndex(Point _ptMouse)
		{
			// Only the X value of the pointer is used. The index is whatever XToIndex gives for
			// that X and may be out of range, so callers test IsValidIndex.
			PointF mousePoint = chartControl.PositionToValue(_ptMouse);

			int index = CurrentProfileResult.XToIndex(mousePoint.X);

			return index;
		}

		/// <summary>
		/// プロファイル点のインデックスからチャートの値へ変換
		/// </summary>
		/// <param name="_index"></param>
		/// <returns></returns>
		private PointF GetMeasurePoint(int _index)
		{
			// A plotted point sits at the sample's X and its height from AveHeightList, so markers
			// lie on the curve whatever the pointer's Y was.
			return new PointF((float)CurrentProfileResult.IndexToX(_index),
					  (float)CurrentProfileResult.AveHeightList[_index]);
		}

		private void Chart_AfterDraw(object sender, Graphics3D g)
		{
			// Runs after each chart paint while the mode is initialized, drawing the markers,
			// guide and figures on top.
			DrawChart(g);
		}

		/// <summary>
		/// 結果をセットする
		/// </summary>
		/// <param name="_result"></param>
		private void SetCurrentResult(RadiusResult _result)
		{
			// Every change to the shown result goes through here, so both panels are updated
			// together.
			currentResult = _result;
			UpdateResult();
		}

		private void RadiusPointsCommand_Execute(object sender, EventArgs e)
		{
			// Selections other than the two known values leave points unchanged.
			switch (chartCommands.RadiusPointsCommand.SelectedValue)
			{
				case ProfileRadiusPointsIndex.Points2:
					SetPoints(ProfileRadiusPoints.Points2);
					break;
				case ProfileRadiusPointsIndex.Points3:
					SetPoints(ProfileRadiusPoints.Points3);
					break;
			}
		}

		private void ClearPointsCommand_Execute(object sender, EventArgs e)
		{
			ClearPoints();
		}

		private void AddCommand_Execute(object sender, EventArgs e)
		{
			// Nothing happens when there is no current result.
			if ((currentResult != null))
			{
				if (resultCountManager.CanAddRadiusResult)
				{
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					try
					{
						// The result is kept in a local because ClearPoints sets currentResult to
						// null. Selecting it afterwards shows it again through
						// Results_SelectChanged; when it is already selected no SelectChanged
						// comes, so it is set directly.
						RadiusResult addingResult = currentResult;

						document.Results.Add(addingResult);

						ClearPoints();

						if (document.Results.SelectedResult != addingResult)
						{
							document.Results.SelectedResult = addingResult;
						}
						else if (currentResult != addingResult)
						{
							// ファイル読み込み後の初回の追加の場合、SelectChangedが発生しない
							// そのため、明示的に更新
							SetCurrentResult(addingResult);
						}
					}
					finally
					{
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					}
				}

				// Checked again after the add, so the message appears both when the limit was
				// already reached and when this add has just reached it.
				if (!resultCountManager.CanAddRadiusResult)
				{
					M3DMessageBox.Show(
						ResultCountManager.MaximumRadiusDataReachedMessage,
						MessageResource.MessageTitle);
				}
			}
		}

		private void Results_SelectChanged(object sender, EventArgs e)
		{
			// A non-radius selection keeps the current value shown; the repaint still runs so
			// figure widths follow the selection.
			if (document.Results.IsSelected(typeof(RadiusResult)))
			{
				RadiusResult currentResult = (RadiusResult)document.Results.SelectedResult;

				SetCurrentResult(currentResult);
			}

			chartOperator.Invalidate();
		}

		private void Results_Removed(object sender, ResultCollectionEventArgs args)
		{
			bool removed = false;
			// Figures are removed for radius results only, and the chart repaints only if at least
			// one was removed.
			foreach (IMeasurementResult result in args.Results)
			{
				if (result is RadiusResult)
				{
					figures.Remove(result);
					removed = true;
				}
			}

			if (removed)
			{
				chartOperator.Invalidate();
			}
		}

		private void Results_Added(object sender, ResultCollectionEventArgs args)
		{
			// Each added radius result gets one figure, stored at position 0 of its entry, which
			// DrawChart casts back to ProfileRadiusFigure.
			foreach (IMeasurementResult result in args.Results)
			{
				RadiusResult radiusResult = result as RadiusResult;
				if (radiusResult != null)
				{
					figures.Add(radiusResult, new ProfileRadiusFigure(radiusResult));
				}
			}
		}

		#endregion

		#region private定数・フィールド

		/// <summary>
		/// 測定点の大きさ
		/// </summary>
		static readonly Size PointSize = new Size(5, 5);
		/// <summary>
		/// D: ドキュメント
		/// </summary>
		private readonly D3MeasurementDocument document;

		/// <summary>
		/// プロファイルのグラフパネル上のコマンド
		/// </summary>
		private readonly ProfileChartCommandSet chartCommands;

		/// <summary>
		/// プロファイルタブのコマンド
		/// </summary>
		private readonly D2ProfileCommandSet d2ProfileCommands;

		/// <summary>
		/// 測定結果のパネルのコマンド
		/// </summary>
		private readonly ResultListCommandSet resultListCommands;
		/// <summary>
		/// Decides whether another radius result may be added; it is checked before and after each
		/// add.
		/// </summary>
		private readonly ResultCountManager resultCountManager;

		/// <summary>
		/// チャート全体に対するコントローラ
		/// プロファイルの切り換えと再表示に使う
		/// </summary>
		private readonly ProfileChartOperator chartOperator;

		/// <summary>
		/// チャートのコントロール
		/// </summary>
		private readonly ChartControlSet chartControl;

		/// <summary>
		/// Value panels of the 2D and 3D views; both receive the same radius text.
		/// </summary>
		private readonly ID2ProfileControl d2ProfileControl;
		private readonly ID3ProfileControl d3ProfileControl;

		/// <summary>
		/// 測定点の数
		/// </summary>
		private ProfileRadiusPoints points = ProfileRadiusPoints.Points2;

		/// <summary>
		/// 測定操作
		/// </summary>
		private readonly M3DControlOperationManager operationManager;
		/// <summary>
		/// Raises the mouse events handled above and exposes DraggingIndex, the position in
		/// pointIndices being dragged.
		/// </summary>
		private readonly MeasurementValueFigurePlottingOperation operation;

		/// <summary>
		/// 選択されたプロファイル曲線のView上のインデックス
		/// </summary>
		private readonly List<int> pointIndices = new List<int>();

		/// <summary>
		/// 現在表示している測定結果
		/// </summary>
		private RadiusResult currentResult;
		/// <summary>
		/// 半径の算出結果から得られる中心と半径
		/// </summary>
		private ProfileRadiusEllipse ellipse;
		/// <summary>
		/// マウスが移動したときの新しい算出位置のガイド
		/// </summary>
		private ProfileRadiusEllipse guideEllipse;

		/// <summary>
		/// プロファイル曲線
		/// </summary>
		private D3Measurement.Profile.ProfileResult currentProfileResult;

		/// <summary>
		/// 登録済みの測定結果の図形
		/// </summary>
		private ChartFigureManager figures;

		/// <summary>
		/// Zoom button saved by Initialize and put back by Uninitialize.
		/// </summary>
		private MouseButtons originalZoomButton;

		/// <summary>
		/// Indices and method saved by Memory; Restore clears the indices after use.
		/// </summary>
		private List<int> memoryPointIndices = new List<int>();
		private ProfileRadiusPoints memoryPoints;

        /// <summary>
        /// 測定条件保持用
        /// </summary>
        private bool isMeasurementConditionHolding = false;

        /// <summary>
        /// 測定条件
        /// </summary>
        class MeasurementCondition : IMeasurementCondition
        {
            private ProfileRadiusPoints profileRadiusPoints;

            private CalibrationUnit calibrationUnit;

            /// <summary>
            /// X positions in calibrationUnit, in plotting order.
            /// </summary>
            private List<double> points = new List<double>();

            public MeasurementCondition()
            {
                // NOP
            }

            public string TypeMappingName
            {
                get { return "ProfileRadiusController.MeasurementCondition"; }
            }

            public List<double> Points
            {
                get { return this.points; }
            }
            public ProfileRadiusPoints ProfileRadiusPoints
            {
                get { return this.profileRadiusPoints; }
                set { this.profileRadiusPoints = value; }
            }

            public CalibrationUnit CalibrationUnit
            {
                get { return this.calibrationUnit; }
                set { this.calibrationUnit = value; }
            }

            public void Serialize(IM3DDataSerializer serializer)
            {
                // Writes the method name, the count, one entry per point named Point0, Point1 and
                // so on, then the unit. For example, two points give the keys Points,
                // PointedCounts, Point0, Point1 and CalibrationUnit.
                serializer.Serialize("Points", this.ProfileRadiusPoints.ToString());
                serializer.Serialize("PointedCounts", this.Points.Count.ToString());

                for (int i = 0; i < this.Points.Count; i++)
                {
                    serializer.Serialize(
                        string.Format("Point{0}", i), DataParser.ParseString(this.Points[i]));
                }

                serializer.Serialize("CalibrationUnit", this.CalibrationUnit.ToString());
            }

            public void Deserialize(IM3DDataSerializer serializer, MeasurementConditionTypeMap typeMap)
            {
                // Reads the same keys, and the stored count decides how many Point keys are read.
                // Enum.Parse, int.Parse and double.Parse throw on text they cannot parse, which
                // can leave points partly filled.
                this.points.Clear();

                this.ProfileRadiusPoints = (ProfileRadiusPoints)Enum.Parse(
                    typeof(ProfileRadiusPoints), serializer.Deserialize("Points"));

                int count = int.Parse(serializer.Deserialize("PointedCounts"));

                for (int i = 0; i < count; i++)
                {
                    string str = serializer.Deserialize(string.Format("Point{0}", i));

                    double _point = double.Parse(str);

                    this.Points.Add(_point);
                }
                
                this.CalibrationUnit = (CalibrationUnit)Enum.Parse(
                    typeof(CalibrationUnit), serializer.Deserialize("CalibrationUnit"));
            }
        }

        /// <summary>
        /// Snapshot taken by Uninitialize while holding is on; null means there is nothing to
        /// replay.
        /// </summary>
        private MeasurementCondition beforeMeasCondition = null;
        /// <summary>
        /// Chart ratio and magnification settings captured with the snapshot and written back by
        /// Initialize.
        /// </summary>
        private bool beforeOriginalRatio;
        private double beforeHorizontalMagnification;
        private double beforeVerticalMagnification;

        /// <summary>
        /// 初期化完了の判定に使用するフラグ
        /// </summary>
        private bool isInitialized = false;
		#endregion
    }
}
