/*
 * Manages one draggable horizontal line on a profile chart, bound to the left axis and kept
 * between the current profile result's minimum and maximum average height. Initialize adds the
 * line to the chart and hooks its drag event, and Uninitialize undoes this only after a matching
 * Initialize. The last position and its Z calibration unit are remembered, so when a new result is
 * assigned the position is converted into that result's unit and clamped again. A drag clamps the
 * line, saves its position, raises DragCursor and requests a redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.Extend
{
  /// <summary>
  /// 拡張断面の水平線カーソルを表します。
  /// </summary>
  internal class ExtendHorizontalCursor
  {
    private M3DChartControl chart;
    private readonly M3DChartColorLine cursor1;
    private ProfileResult currentProfileResult;
    private bool isInitialized;
    /// <summary>
    /// Becomes true after the first default placement, and stays true from then on, so later
    /// results keep the remembered position instead of being reset.
    /// </summary>
    private bool isInitializedPos;

    /// <summary>
    /// カーソルの位置
    /// </summary>
    private CursorStatus status = new CursorStatus();

    /// <summary>
    /// 初期状態のカーソル位置。NaN を指定したときは中心に配置されます。
    /// </summary>
    private double initPosition = double.NaN;

    public ExtendHorizontalCursor(Color color)
    {
      this.cursor1 = new M3DChartColorLine();
      this.cursor1.Color = color;
      this.cursor1.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.cursor1.Width);
    }

    /// <summary>
    /// カーソルの描画状態を取得または設定します。
    /// </summary>
    public bool Visible
    {
      set
      {
        this.cursor1.Active = value;
      }
    }

    /// <summary>
    /// 初期状態のカーソル位置を設定します。NaN を指定したときは中心に配置されます。
    /// </summary>
    public double InitPosition
    {
      set { this.initPosition = value; }
    }

    /// <summary>
    /// カーソル1の位置を取得または設定します。
    /// </summary>
    public double Position
    {
      get { return this.cursor1.Value; }
      set { this.cursor1.Value = value; }
    }

    /// <summary>
    /// ユーザーによりカーソル位置が変更されたときに発生します。
    /// </summary>
    public event EventHandler DragCursor;

    /// <summary>
    /// 対象とする断面計測結果を設定します。
    /// </summary>
    public ProfileResult CurrentProfileResult
    {
      set
      {
        // A null result is stored but leaves the line where it is. A non-null result runs Adjust,
        // which re-expresses the saved position in this result's Z unit.
        this.currentProfileResult = value;
        if (this.currentProfileResult != null)
          Adjust();
      }
    }

    /// <summary>
    /// 初期化します。
    /// </summary>
    /// <param name="chart">対象のチャート。</param>
    /// <param name="visible">描画状態。</param>
    public void Initialize(M3DChartControl chart, bool visible)
    {
      this.chart = chart;
      this.cursor1.Active = visible;

      // Binding to the left axis makes the line's Value a height rather than a horizontal
      // position.
      this.cursor1.Axis = this.chart.Axes.Left;
      this.cursor1.DragLine += this.cursor_DragLine;
      this.chart.ColorLines.Add(this.cursor1);
      // With no result yet this only sets the value to 0. The real default is placed later, when a
      // result is assigned and Adjust finds no saved position.
      SetInitializePos();
      this.isInitialized = true;
    }

    /// <summary>
    /// 終了します。
    /// </summary>
    public void Uninitialize()
    {
      // Skips the call when Initialize has not run or Uninitialize already ran, so the handler is
      // not removed twice and a null chart is not touched.
      if (!this.isInitialized)
        return;

      this.cursor1.Active = false;
      this.cursor1.DragLine -= this.cursor_DragLine;
      this.chart.ColorLines.Remove(this.cursor1);
      this.isInitialized = false;
    }

    /// <summary>
    /// 状態を更新します。
    /// </summary>
    public void FixStatus()
    {
      // Needs a current result, because the unit is read from it. Saving the unit with the value
      // is what lets Adjust convert the position when a result with a different Z unit arrives.
      this.status.Position = this.cursor1.Value;

      this.status.Unit = this.currentProfileResult.ZCalibration.Unit;
    }

    /// <summary>
    /// カーソル位置を調整します。
    /// </summary>
    private void Adjust()
    {
      if (this.currentProfileResult == null && double.IsNaN(this.status.Position))
      {
        this.cursor1.Value = 0;
        return;
      }

      // A saved position takes priority over the default placement. If the converted value lies
      // outside the new result's average height range, for example above its MaxAverageHeight,
      // LimitRange pulls it back to that bound.
      if (!double.IsNaN(this.status.Position))
      {
        this.cursor1.Value = Calibration.Convert(this.status.Position, this.status.Unit, this.currentProfileResult.ZCalibration.Unit);
        LimitRange(this.cursor1);
      }
      else
      {
        SetInitializePos();
      }
    }

    /// <summary>
    /// カーソルをドラッグしたときの処理です。
    /// </summary>
    /// <param name="sender">ドラッグしたカーソル。</param>
    /// <param name="e">引数。</param>
    private void cursor_DragLine(object sender, EventArgs e)
    {
      // Drags are ignored until a result exists, because LimitRange and FixStatus both read from
      // it.
      if (this.currentProfileResult == null)
        return;

      var _cursor = (M3DChartColorLine)sender;
      // Clamping, saving the status, the DragCursor handlers and the redraw request all run inside
      // the chart's BeginUpdate scope.
      using (this.chart.BeginUpdate())
      {
        // Clamping first means the saved status and the handlers see the constrained value, not
        // the raw dragged one.
        LimitRange(_cursor);

        FixStatus();
        if (this.DragCursor != null)
          this.DragCursor(sender, e);
        this.chart.BeginRedraw();
      }
    }

    /// <summary>
    /// カーソルの浮動範囲を制限内にします。
    /// </summary>
    /// <param name="_cursor">調整対象のカーソル。</param>
    private void LimitRange(M3DChartColorLine _cursor)
    {
      // 最小値
      var minv = this.currentProfileResult.MinAverageHeight;
      // The minimum is checked before the maximum, so if a result's minimum ever exceeded its
      // maximum, the line would end at the maximum.
      if (_cursor.Value < minv)
        _cursor.Value = minv;

      // 最大値
      var maxv = this.currentProfileResult.MaxAverageHeight;
      if (_cursor.Value > maxv)
        _cursor.Value = maxv;
    }

    /// <summary>
    /// 初期値を設定します。
    /// </summary>
    private void SetInitializePos()
    {
      if (this.currentProfileResult == null)
      {
        this.cursor1.Value = 0;
        return;
      }

      if (this.isInitializedPos)
        return;

      // NaN selects the centred default through HeightToY. Any other InitPosition is used as given
      // in the chart's height values, and then clamped below.
      if (double.IsNaN(this.initPosition))
      {
        // 中心
        int center = 0x7FFF; // 32767
        this.cursor1.Value = this.currentProfileResult.HeightToY(center);
      }
      else
      {
        this.cursor1.Value = initPosition;
      }
      LimitRange(this.cursor1);
      this.isInitializedPos = true;
      // Saves the placed position and unit right away, so the next result switch converts from
      // them.
      FixStatus();
    }

    /// <summary>
    /// カーソルの状態を表します。
    /// </summary>
    private class CursorStatus
    {
      /// <summary>
      /// 単位を取得または設定します。
      /// </summary>
      public CalibrationUnit Unit;

      /// <summary>
      /// 位置を取得または設定します。
      /// </summary>
      public double Position = double.NaN;

    }

  }

}
