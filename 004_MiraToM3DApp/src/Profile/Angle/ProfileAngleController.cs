/*
 * Drives angle measurement on a profile chart. While it is active, it takes over mouse plotting,
 * collects 2, 3 or 4 picked profile indices, and turns them into two lines and then into an
 * AngleResult that can be added to the document. Initialize hooks chart drawing, commands and
 * selection events, and Uninitialize undoes them. The document add and remove handlers stay
 * attached for the controller's whole lifetime, so figures keeps one figure per AngleResult. Mouse
 * handlers update pointIndices, lines and guideLines and invalidate the chart, which DrawChart
 * then repaints. Memory saves a complete set of picks and Restore re-applies it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Angle;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Angle
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;

#pragma warning disable CA1001
  /// <summary>
  /// 角度測定のコントローラ
  /// </summary>
  public class ProfileAngleController : ISubProfileController
  {
  #region メンバー
    private const int ArcRadius = 30;

    /// <summary>
    /// Unscaled size of the square drawn at each picked point. DrawChart scales this size and
    /// centres the square on the point.
    /// </summary>
    private static readonly Size PointSize = new Size(5, 5);

    private readonly D3MeasurementDocument document;
    private readonly ProfileChartCommandSet chartCommands;
    private readonly D2ProfileCommandSet d2ProfileCommands;
    private readonly ResultListCommandSet resultListCommands;
    private readonly ResultCountManager resultCountManager;
    private readonly ProfileChartOperator chartOperator;
    private readonly ChartControlSet chartControl;
    private readonly ID2ProfileControl d2ProfileControl;
    private readonly ID3ProfileControl d3ProfileControl;
    /// <summary>
    /// operationManager installs operation on the chart only between Initialize and Uninitialize,
    /// and the events of operation feed the mouse handlers below.
    /// </summary>
    private readonly M3DControlOperationManager operationManager;
    private readonly MeasurementValueFigurePlottingOperation operation;
    /// <summary>
    /// Holds one ProfileAngleFigure per AngleResult in the document, kept in step by Results_Added
    /// and Results_Removed and drawn by DrawChart.
    /// </summary>
    private ChartFigureManager figures;
    /// <summary>
    /// Profile indices picked so far, in click order. The list is readonly and is passed to
    /// ChartPlottingOperation, so it is only ever changed in place.
    /// </summary>
    private readonly List<int> pointIndices = new List<int>();
    /// <summary>
    /// The angle shown in the value controls: either the one built from the current picks or the
    /// selected AngleResult. AddCommand_Execute adds this result to the document.
    /// </summary>
    private AngleResult currentResult;
    private ProfileResult currentProfileResult;
    /// <summary>
    /// Saved in Initialize and restored in Uninitialize, because mouse zoom is switched off while
    /// plotting.
    /// </summary>
    private MouseButtons originalZoomButton;
    /// <summary>
    /// Lines built from the confirmed picks. They count as Filled once both lines exist.
    /// </summary>
    private ProfileAngleLines lines = ProfileAngleLines.Empty;
    /// <summary>
    /// Preview lines that include the index under the cursor, drawn in gray.
    /// </summary>
    private ProfileAngleLines guideLines = ProfileAngleLines.Empty;
    /// <summary>
    /// The integer value of this mode is compared with pointIndices.Count as the number of picks
    /// required.
    /// </summary>
    private ProfileAnglePoints points = ProfileAnglePoints.Points2;
    /// <summary>
    /// Snapshot written by Memory and consumed, then cleared, by Restore.
    /// </summary>
    private ProfileAnglePoints memoryPoints;
    private List<int> memoryPointIndices = new List<int>();
    #endregion メンバー

    /// <summary>
    /// The document add and remove handlers are attached here and removed only in Dispose, so
    /// figures follows the results even while this controller is not initialized.
    /// </summary>
    public ProfileAngleController(D3MeasurementDocument _document, ProfileChartCommandSet _chartCommands, D2ProfileCommandSet _d2ProfileCommands, ResultListCommandSet _resultListCommands, ResultCountManager _resultCountManager, ProfileChartOperator _chartOperator, IProfileChartControl _profileChartControl, ID2ProfileControl _d2ProfileControl, ID3ProfileControl _d3ProfileControl, ProfileChartDrawingSetting _drawingSetting)
    {
      this.document = _document;
      this.chartCommands = _chartCommands;
      this.d2ProfileCommands = _d2ProfileCommands;
      this.resultListCommands = _resultListCommands;
      this.resultCountManager = _resultCountManager;
      this.chartControl = _profileChartControl.ChartControls;
      this.chartOperator = _chartOperator;
      this.d2ProfileControl = _d2ProfileControl;
      this.d3ProfileControl = _d3ProfileControl;

      document.Results.Added += Results_Added;
      document.Results.Removed += Results_Removed;

      this.figures = new ChartFigureManager();

      this.operationManager = new M3DControlOperationManager(chartControl.Chart);
      // ChartPlottingOperation receives the live pointIndices list, so it sees every pick made
      // here.
      var pointIndex = new ChartPlottingOperation(chartControl.Chart, chartControl.FollowLine, this.pointIndices);
      this.operation = new MeasurementValueFigurePlottingOperation(chartControl, this.figures, pointIndex);
      this.operation.CursorMove += this.operation_CursorMove;
      this.operation.Plot += this.operation_Plot;
      this.operation.PointDrag += this.operation_PointDrag;
      this.operation.CursorLeave += this.operation_CursorLeave;

      this.DrawingSetting = _drawingSetting;
    }

    /// <summary>
    /// Detaches only what the constructor attached. The handlers hooked in Initialize are detached
    /// by Uninitialize.
    /// </summary>
    public void Dispose()
    {
      document.Results.Added -= Results_Added;
      document.Results.Removed -= Results_Removed;

      this.operation.CursorMove -= this.operation_CursorMove;
      this.operation.Plot -= this.operation_Plot;
      this.operation.PointDrag -= this.operation_PointDrag;
      this.operation.CursorLeave -= this.operation_CursorLeave;
    }

    private ProfileChartDrawingSetting DrawingSetting { get; set; }

    #region ISubProfileController Members

    /// <summary>
    /// プロファイル測定結果を取得または設定する。
    /// </summary>
    public ProfileResult CurrentProfileResult
    {
      get { return currentProfileResult; }
      // Any assignment, even of the same profile, drops all picks and the current result, because
      // the indices refer to samples of the profile they were taken from.
      set
      {
        currentProfileResult = value;
        this.operation.CurrentProfileResult = value;
        ClearPoints();
      }
    }

    public bool ProfileLineChanging
    {
      set
      {
      }
    }

    public bool IsMeasurementConditionHolding
    {
      get { return false; }
      set { }
    }

    /// <summary>
    /// Switches off mouse zoom, the parallel and base-line commands and the four cursors so that
    /// clicks go to plotting, and then installs the plotting operation.
    /// </summary>
    public void Initialize(IControllerInitializeParameter param)
    {
      originalZoomButton = chartControl.Chart.Zoom.MouseButton;
      chartControl.Chart.Zoom.MouseButton = MouseButtons.None;
      d2ProfileCommands.ParallelLinesCommand.Enabled = false;
      d2ProfileCommands.SetNewBaseLineCommand.Enabled = false;
      chartControl.VCursor1.Active = false;
      chartControl.VCursor2.Active = false;
      chartControl.HCursor1.Active = false;
      chartControl.HCursor2.Active = false;

      operationManager.SetOperation(operation);

      chartControl.Chart.M3DChartAfterDraw += Chart_AfterDraw;
      // Called directly with null arguments to adopt the command's current choice before
      // subscribing. SetPoints also clears any picks.
      AnglePointsCommand_Execute(null, null);
      chartCommands.AnglePointsCommand.Execute += AnglePointsCommand_Execute;
      chartCommands.ClearAnglePointsCommand.Execute += ClearPointsCommand_Execute;
      resultListCommands.AddCommand.Execute += AddCommand_Execute;
      document.Results.SelectChanged += Results_SelectChanged;
      d2ProfileControl.ShowValueControl(ProfileChartModeIndex.Angle);
      d3ProfileControl.ShowValueControl(ProfileChartModeIndex.Angle);

      ClearPoints();

      // CurrentProfileResult must be set before SetCurrentResult, because the setter clears the
      // current result.
      if (document.Results.IsSelected(typeof(AngleResult)))
      {
        var result = (AngleResult)document.Results.SelectedResult;
        CurrentProfileResult = result.SourceProfile;
        SetCurrentResult(result);
      }
      // Clears the snapshot so that one taken in an earlier session cannot be restored.
      memoryPointIndices.Clear();
    }

    /// <summary>
    /// Reverses Initialize. SetNewBaseLine is re-enabled only if parallel lines are checked, and
    /// the final Invalidate repaints the chart without the angle overlay, since the AfterDraw
    /// handler is already detached.
    /// </summary>
    public void Uninitialize()
    {
      d2ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);
      d3ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);

      chartCommands.AnglePointsCommand.Execute -= AnglePointsCommand_Execute;
      chartCommands.ClearAnglePointsCommand.Execute -= ClearPointsCommand_Execute;
      resultListCommands.AddCommand.Execute -= AddCommand_Execute;
      document.Results.SelectChanged -= Results_SelectChanged;

      chartControl.Chart.M3DChartAfterDraw -= Chart_AfterDraw;

      operationManager.SetOperation(null);
      chartControl.VCursor1.Active = true;
      chartControl.VCursor2.Active = true;
      chartControl.HCursor1.Active = true;
      chartControl.HCursor2.Active = true;
      d2ProfileCommands.SetNewBaseLineCommand.Enabled = d2ProfileCommands.ParallelLinesCommand.Checked;
      d2ProfileCommands.ParallelLinesCommand.Enabled = true;
      chartControl.Chart.Zoom.MouseButton = originalZoomButton;
      chartOperator.Invalidate();

      memoryPointIndices.Clear();
    }

    /// <summary>
    /// Paints in this order: the picked-point squares, the gray guide lines, the current
    /// measurement, and then every stored AngleResult on the same profile line. The current
    /// measurement is drawn as an angle figure once Filled, otherwise as separate lines in the
    /// cursor colour. All drawing is clipped to the display bounds, and the finally block always
    /// removes the clip.
    /// </summary>
    public void DrawChart(Graphics3D g)
    {
      // With no profile loaded, the stored figures are only marked invisible and nothing is drawn.
      if (this.currentProfileResult == null)
      {
        foreach (AngleResult result in this.figures.MeasurementResults)
        {
          ((ProfileAngleFigure)this.figures[result][0]).Visible = false;
        }
        return;
      }

      g.ClipRectangle(chartControl.DisplayChartBounds);
      try
      {
        var pointSize = M3DApplicationScale.GetProfileChartFigureDrawingSize(PointSize);
        int width = pointSize.Width;
        int height = pointSize.Height;
        // The half sizes centre the square on the point. For example, a scaled 5x5 square gives an
        // offset of 2, because of integer division.
        int halfWidth = width / 2;
        int halfHeight = height / 2;
        using (Brush brush = new SolidBrush(chartControl.HCursor1.Color))
        {
          foreach (int index in this.pointIndices)
          {
            PointD pos = this.GetMeasurePoint(index);
            Point pos2 = chartControl.ValueToPosition(pos);
            g.FillRectangle(brush, pos2.X - halfWidth, pos2.Y - halfHeight, width, height);
          }
        }

        var pcgraphics = new ProfileChartGraphics(chartControl, g);
        pcgraphics.XAxisUnit = this.currentProfileResult.XYCalibration.Unit;
        pcgraphics.YAxisUnit = this.currentProfileResult.ZCalibration.Unit;
        {
          var function = new ChartLinearFunction();
          function.Color = Color.Gray;
          function.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(function.Thickness);
          // The guide may be partly built, so each non-empty line is drawn on its own.
          if (!guideLines.Line1.IsEmpty)
          {
            function.LinearFunction = new LinearFunction(guideLines.Line1.Start, guideLines.Line1.End);
            function.Draw(pcgraphics);
          }
          if (!guideLines.Line2.IsEmpty)
          {
            function.LinearFunction = new LinearFunction(guideLines.Line2.Start, guideLines.Line2.End);
            function.Draw(pcgraphics);
          }
        }

        if (lines.Filled)
        {
          // MakeAngleResult is called only when lines is Filled, because it throws otherwise.
          var drawing = new ProfileAngleFigure(lines.MakeAngleResult());
          drawing.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(drawing.Thickness);
          drawing.Color = DrawingSetting.MeasuringLineColor;
          drawing.Label.Visible = true;
          drawing.Label.Font = M3DApplicationScale.ScaleFont(DrawingSetting.LabelFont);
          drawing.Draw(pcgraphics);
        }
        else
        {
          var function = new ChartLinearFunction();
          function.Color = chartControl.HCursor1.Color;
          function.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(function.Thickness);
          if (!this.lines.Line1.IsEmpty)
          {
            function.LinearFunction = new LinearFunction(this.lines.Line1.Start, this.lines.Line1.End);
            function.Draw(pcgraphics);
          }
          if (!this.lines.Line2.IsEmpty)
          {
            function.LinearFunction = new LinearFunction(this.lines.Line2.Start, this.lines.Line2.End);
            function.Draw(pcgraphics);
          }
        }

        {
          // The index counts only the figures that are drawn, so colours follow each result's
          // position among those on this profile line. For example, with three results where the
          // second lies on another line, the first gets colour 0 and the third gets colour 1.
          int index = 0;
          foreach (AngleResult result in this.figures.MeasurementResults)
          {
            var figure = (ProfileAngleFigure)this.figures[result][0];
            if (!this.currentProfileResult.IsSameProfileLine(result.SourceProfile))
            {
              figure.Visible = false;
              continue;
            }
            figure.Visible = true;

            // The selected result is drawn with the highlight thickness.
            ProfileChartLineIndex lineIndex = (result == document.Results.SelectedResult) ?
            ProfileChartLineIndex.Highlight : ProfileChartLineIndex.Normal;
            figure.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF((int)lineIndex);
            figure.Color = DrawingSetting.GetLineColor(index);
            ++index;

            // A figure that is pointed at gets the highlight colour on its measurement line.
            figure.MeasurementLineColor =
            figure.IsPointed ? DrawingSetting.LineHighlightColor : figure.Color;

            figure.Label.Font = M3DApplicationScale.ScaleFont(DrawingSetting.LabelFont);
            figure.Draw(pcgraphics);
          }
        }
      }
      finally
      {
        g.UnClip();
      }
    }

    /// <summary>
    /// Unlike ClearPoints, this leaves the current result, the value display and the chart
    /// invalidation untouched.
    /// </summary>
    public void ClearWorkData()
    {
      pointIndices.Clear();
      lines = ProfileAngleLines.Empty;
      guideLines = ProfileAngleLines.Empty;
    }

    /// <summary>
    /// Shows the formatted angle in both the 2D and 3D value controls, or an empty string when
    /// there is no result.
    /// </summary>
    public void UpdateResult()
    {
      if (currentResult != null)
      {
        d2ProfileControl.ShowAngleResult(MeasurementValueStringMaker.GetMeasurementString(currentResult.Angle));
        d3ProfileControl.ShowAngleResult(MeasurementValueStringMaker.GetMeasurementString(currentResult.Angle));
      }
      else
      {
        d2ProfileControl.ShowAngleResult("");
        d3ProfileControl.ShowAngleResult("");
      }
    }

    public void BeginUpdateCurrentProfileResult() { }

    public void EndUpdateCurrentProfileResult() { }

    /// <summary>
    /// Takes a snapshot only when the picks form a complete measurement. Otherwise the snapshot
    /// stays empty, and Restore falls back to the selected result.
    /// </summary>
    public void Memory()
    {
      this.memoryPointIndices.Clear();
      if (this.lines.Filled)
      {
        this.memoryPointIndices.AddRange(this.pointIndices.ToArray());
        this.memoryPoints = this.points;
      }
    }

    public void Restore()
    {
      try
      {
        if (this.currentProfileResult == null)
        {
          return;
        }

        // If nothing was saved, or the pick count mode changed since Memory, the saved indices
        // cannot be reused, so the selected AngleResult is shown instead.
        if (this.memoryPointIndices.Count <= 0 || this.points != this.memoryPoints)
        {
          var result = this.document.Results.SelectedResult;
          if (result is AngleResult)
          {
            this.SetCurrentResult((AngleResult)result);
          }
          return;
        }

        this.pointIndices.Clear();
        this.pointIndices.AddRange(this.memoryPointIndices.ToArray());
        // The saved indices are re-evaluated on the current profile's heights. If the resulting
        // lines fail Check, the picks are dropped.
        var lines = this.MakeMeasureLines(this.pointIndices);
        if (!lines.Check())
        {
          this.pointIndices.Clear();
          return;
        }

        this.lines = lines;
        if (this.lines.Filled)
        {
          var result = this.lines.MakeAngleResult();
          this.SetCurrentResult(result);
        }
        this.chartOperator.Invalidate();
      }
      finally
      {
        // The snapshot is single-use and is cleared on every exit, including the early returns.
        this.memoryPointIndices.Clear();
      }
    }

    public void ChartViewInitialized() { }

    #endregion

    /// <summary>
    /// A new pick count invalidates the existing picks, so they are cleared.
    /// </summary>
    private void SetPoints(ProfileAnglePoints _points)
    {
      this.points = _points;
      ClearPoints();
    }

    /// <summary>
    /// Resets the picks, lines, guide and current result, then redraws. SetCurrentResult(null) also
    /// blanks the value controls.
    /// </summary>
    private void ClearPoints()
    {
      pointIndices.Clear();
      lines = ProfileAngleLines.Empty;
      guideLines = ProfileAngleLines.Empty;
      chartOperator.Invalidate();
      SetCurrentResult(null);
    }

    /// <summary>
    /// Shows a preview while picks remain, by building lines from the existing picks plus the index
    /// under the cursor. The preview is cleared when the cursor is outside the chart, on an invalid
    /// index, or when all picks are made. Hovering over an index that is already picked leaves the
    /// previous preview as it is.
    /// </summary>
    private void operation_CursorMove(object sender, MouseEventArgs e)
    {
      if (CurrentProfileResult == null)
      {
        return;
      }

      var mousePoint = new Point(e.X, e.Y);
      int profileIndex = GetProfileIndex(mousePoint);
      bool valid = false;
      if (pointIndices.Count < (int)this.points)
      {
        if (chartControl.ChartBounds.Contains(mousePoint) &&
        this.currentProfileResult.IsValidIndex(profileIndex))
        {
          valid = true;
        }
      }
      if (valid)
      {
        if (!this.pointIndices.Contains(profileIndex))
        {
          var newItems = this.MakeNewIndices(profileIndex);
          this.guideLines = this.MakeMeasureLines(newItems);
          chartOperator.Invalidate();
        }
      }
      else
      {
        ClearGuideLines();
      }
    }

    private void operation_Plot(object sender, MouseEventArgs e)
    {
      if (CurrentProfileResult == null)
      {
        return;
      }

      var mousePoint = new Point(e.X, e.Y);
      int profileIndex = GetProfileIndex(mousePoint);
      if (this.currentProfileResult.IsValidIndex(profileIndex))
      {
        // With a full set, a click starts over. For example, in Points2 mode with two picks, a
        // third click clears both and becomes the first pick of a new measurement.
        if (pointIndices.Count == (int)this.points)
        {
          this.ClearPoints();
        }
        else if (pointIndices.Count == 0 && this.currentResult != null)
        {
          this.SetCurrentResult(null);
        }

        // The candidate is tested before pointIndices is changed. A duplicate index, or lines that
        // fail Check, shows an error and adds nothing, although any restart done above remains.
        if (!pointIndices.Contains(profileIndex))
        {
          var newItems = this.MakeNewIndices(profileIndex);
          var lines = MakeMeasureLines(newItems);

          if (lines.Check())
          {
            pointIndices.Add(profileIndex);
            this.lines = lines;

            // In Points2 mode Filled becomes true at the second pick, in Points3 mode at the
            // third, and in Points4 mode at the fourth.
            if (this.lines.Filled)
            {
              var result = this.lines.MakeAngleResult();
              this.SetCurrentResult(result);
            }
            this.chartOperator.Invalidate();
          }
          else
          {
            M3DMessageBox.Show(
              MessageResource.CannotMeasureAngle, MessageResource.Error);
          }
        }
        else
        {
          M3DMessageBox.Show(
            MessageResource.SamePlotPoint, MessageResource.Error);
        }
      }
    }

    /// <summary>
    /// Moves the dragged pick, identified by operation.DraggingIndex, to the index under the
    /// cursor. An invalid index, or one that is already picked, is ignored.
    /// </summary>
    private void operation_PointDrag(object sender, MouseEventArgs e)
    {
      if (CurrentProfileResult == null)
      {
        return;
      }

      var mousePoint = new Point(e.X, e.Y);
      int profileIndex = GetProfileIndex(mousePoint);
      if (this.currentProfileResult.IsValidIndex(profileIndex))
      {
        if (!pointIndices.Contains(profileIndex))
        {
          // The change is tried on a copy, so pointIndices is updated only if the new lines pass
          // Check.
          List<int> newItems = new List<int>();
          newItems.AddRange(this.pointIndices);
          newItems[operation.DraggingIndex] = profileIndex;
          var lines = MakeMeasureLines(newItems);

          if (lines.Check())
          {
            this.pointIndices[operation.DraggingIndex] = profileIndex;
            this.lines = lines;
            if (this.lines.Filled)
            {
              var result = this.lines.MakeAngleResult();
              this.SetCurrentResult(result);
            }
            this.ClearGuideLines();
            this.chartOperator.Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// Returns a copy of the picks plus the candidate, so callers can test it without touching
    /// pointIndices.
    /// </summary>
    private List<int> MakeNewIndices(int _profileIndex)
    {
      List<int> newItems = new List<int>();
      newItems.AddRange(pointIndices);
      newItems.Add(_profileIndex);
      return newItems;
    }

    private void ClearGuideLines()
    {
      this.guideLines = ProfileAngleLines.Empty;
      this.chartOperator.Invalidate();
    }

    private void operation_CursorLeave(object sender, EventArgs e)
    {
      ClearGuideLines();
    }

    /// <summary>
    /// プロファイルのインデックスを取得する。
    /// </summary>
    /// <param name="_ptMouse">マウスカーソルの位置。</param>
    /// <returns>インデックス。</returns>
    private int GetProfileIndex(Point _ptMouse)
    {
      // Converts the pixel position to a chart value, then maps its X value to a profile sample
      // index.
      PointF ptPosition = chartControl.PositionToValue(_ptMouse);
      return CurrentProfileResult.XToIndex(ptPosition.X);
    }

    /// <summary>
    /// Missing picks arrive as PointD.Empty, so the lines that depend on them stay empty. For
    /// example, in Points4 mode with two picks, only Line1 exists.
    /// </summary>
    private ProfileAngleLines MakeMeasureLines(List<int> _pointIndices)
    {
      switch (this.points)
      {
        case ProfileAnglePoints.Points2:
          return new ProfileAngleLines(
          this.GetMeasurePoint(_pointIndices, 0),
          this.GetMeasurePoint(_pointIndices, 1),
          this.CurrentProfileResult);
        case ProfileAnglePoints.Points3:
          return new ProfileAngleLines(
          this.GetMeasurePoint(_pointIndices, 0),
          this.GetMeasurePoint(_pointIndices, 1),
          this.GetMeasurePoint(_pointIndices, 2),
          this.CurrentProfileResult);
        case ProfileAnglePoints.Points4:
          return new ProfileAngleLines(
          this.GetMeasurePoint(_pointIndices, 0),
          this.GetMeasurePoint(_pointIndices, 1),
          this.GetMeasurePoint(_pointIndices, 2),
          this.GetMeasurePoint(_pointIndices, 3),
          this.CurrentProfileResult);
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// A position past the end of the list yields PointD.Empty instead of throwing, which is how a
    /// partly picked set is represented.
    /// </summary>
    private PointD GetMeasurePoint(List<int> _pointIndices, int _index)
    {
      if (_index < _pointIndices.Count)
      {
        return GetMeasurePoint(_pointIndices[_index]);
      }
      return PointD.Empty;
    }

    /// <summary>
    /// X comes from the profile's mapping of the sample index, and Y is the averaged height at that
    /// index.
    /// </summary>
    private PointD GetMeasurePoint(int _index)
    {
      return new PointD(
        this.CurrentProfileResult.IndexToX(_index),
        this.CurrentProfileResult.AveHeightList[_index]);
    }

    /// <summary>
    /// TeeChartのAfterDrawイベントハンドラ。チャート上の図形を描画する。
    /// </summary>
    /// <param name="sender">送信元。</param>
    /// <param name="g">TeeChart描画処理用オブジェクト。</param>
    private void Chart_AfterDraw(object sender, Graphics3D g)
    {
      DrawChart(g);
    }

    /// <summary>
    /// Maps the UI choice to a pick count. Any other value leaves the mode and the picks unchanged.
    /// </summary>
    private void AnglePointsCommand_Execute(object sender, EventArgs e)
    {
      switch (this.chartCommands.AnglePointsCommand.SelectedValue)
      {
        case ProfileAnglePointsIndex.Points2:
          this.SetPoints(ProfileAnglePoints.Points2);
          break;
        case ProfileAnglePointsIndex.Points3:
          this.SetPoints(ProfileAnglePoints.Points3);
          break;
        case ProfileAnglePointsIndex.Points4:
          this.SetPoints(ProfileAnglePoints.Points4);
          break;
      }
    }

    private void ClearPointsCommand_Execute(object sender, EventArgs e)
    {
      ClearPoints();
    }

    /// <summary>
    /// Adds the current result if the count limit allows, clears the picks, and then makes sure the
    /// added result is selected and shown.
    /// </summary>
    private void AddCommand_Execute(object sender, EventArgs e)
    {
      if (this.currentResult != null)
      {
        if (resultCountManager.CanAddAngleResult)
        {
          // カーソルを砂時計にする
          Cursor.Current = Cursors.WaitCursor;
          try
          {
            var result = this.currentResult;
            this.document.Results.Add(result);
            ClearPoints();
            // ClearPoints has set currentResult to null. So when the result is already the
            // selection, the else branch is the one that shows it again.
            if (this.document.Results.SelectedResult != result)
            {
              // 強制的に反映
              this.document.Results.SelectedResult = result;
            }
            else if (this.currentResult != result)
            {
              // 選択を変えても反映されないことがあるので明示する
              this.SetCurrentResult(result);
            }
          }
          finally
          {
            // カーソルをデフォルト(矢印)に戻す
            Cursor.Current = Cursors.Default;
          }
        }
        // Checked again after adding, so the limit message also appears when this addition reached
        // the maximum.
        if (!resultCountManager.CanAddAngleResult)
        {
          M3DMessageBox.Show(ResultCountManager.MaximumAngleDataReachedMessage, MessageResource.MessageTitle);
        }
      }
    }

    /// <summary>
    /// 内部で保持する角度測定データを設定する。
    /// </summary>
    /// <param name="_result">角度測定データ。</param>
    private void SetCurrentResult(AngleResult _result)
    {
      // Every change to currentResult goes through here, so the value controls stay in step with
      // it.
      this.currentResult = _result;
      this.UpdateResult();
    }

    /// <summary>
    /// Only an AngleResult selection replaces the current result. Any other selection change still
    /// redraws, so the highlighting follows the selection.
    /// </summary>
    private void Results_SelectChanged(object sender, EventArgs e)
    {
      if (document.Results.IsSelected(typeof(AngleResult)))
      {
        var result = (AngleResult)document.Results.SelectedResult;
        this.SetCurrentResult(result);
      }
      chartOperator.Invalidate();
    }

    private void Results_Removed(object sender, ResultCollectionEventArgs args)
    {
      bool hasResult = false;
      foreach (var result in args.Results)
      {
        // AngleResult は生成時から図形と対応付けられているため
        // Remove のみ呼ぶ必要がある。
        if (result is AngleResult)
        {
          this.figures.Remove(result);
          hasResult = true;
        }
      }

      if (hasResult)
      {
        // 選択から外れるとグラフ上には選択状態に見えてしまうので
        // Invalidate して見た目を下げる必要がある。
        chartOperator.Invalidate();
      }
    }

    /// <summary>
    /// Each added AngleResult gets its figure at once, whether or not this controller is
    /// initialized.
    /// </summary>
    private void Results_Added(object sender, ResultCollectionEventArgs args)
    {
      foreach (var result in args.Results)
      {
        if (result is AngleResult)
        {
          this.figures.Add(result,
            new ProfileAngleFigure((AngleResult)result));
        }
      }
    }
  }
}
