/*
 * Manages two draggable horizontal lines on a profile chart's left axis, each kept inside the
 * current result's average height range. Each drag clamps the moved line, saves both positions,
 * their distance and the Z unit, raises DragCursor and requests a redraw. When a new result is
 * assigned, the saved positions are converted into its Z unit and clamped. If clamping left the
 * lines closer than the saved distance, they are pushed apart again. A result must be set before
 * drags have any effect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.Extend
{
  /// <summary>
  /// 拡張断面の水平線カーソルペアを表します。
  /// </summary>
  internal class ExtendHorizontalCursorPair
  {
    private M3DChartControl chart;
    private readonly M3DChartColorLine cursor1;
    private readonly M3DChartColorLine cursor2;
    private ProfileResult currentProfileResult;
    private bool isInitialized;
    /// <summary>
    /// Becomes true after the first default placement, after which SetInitializePos leaves the
    /// lines alone.
    /// </summary>
    private bool isInitializedPos;

    /// <summary>
    /// カーソルの位置
    /// </summary>
    private CursorStatus status = new CursorStatus();

    public ExtendHorizontalCursorPair(Color color)
    {
      this.cursor1 = new M3DChartColorLine();
      this.cursor2 = new M3DChartColorLine();
      this.cursor1.Color = color;
      this.cursor1.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.cursor1.Width);
      this.cursor2.Color = color;
      this.cursor2.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.cursor2.Width);
    }

    /// <summary>
    /// カーソルの描画状態を取得または設定します。
    /// </summary>
    public bool Visible
    {
      set
      {
        this.cursor1.Active = value;
        this.cursor2.Active = value;
      }
    }

    /// <summary>
    /// カーソル1の位置を取得または設定します。
    /// </summary>
    public double Cursor1Pos
    {
      get { return this.cursor1.Value; }
      set { this.cursor1.Value = value; }
    }

    /// <summary>
    /// カーソル2の位置を取得または設定します。
    /// </summary>
    public double Cursor2Pos
    {
      get { return this.cursor2.Value; }
      set { this.cursor2.Value = value; }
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
        // A null result is stored without moving the lines. A non-null result runs Adjust, which
        // restores the saved pair in the new unit, or places the default pair if nothing is saved
        // yet.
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
      // Both lines share one drag handler, which tells them apart by the sender.
      foreach (var cursor in new[] { this.cursor1, this.cursor2 })
      {
        cursor.Active = visible;

        cursor.Axis = this.chart.Axes.Left;
        cursor.DragLine += this.cursor_DragLine;
        this.chart.ColorLines.Add(cursor);
      }

      // With no result yet this only zeros both lines. The default pair is placed later, when a
      // result arrives and Adjust finds no saved height.
      SetInitializePos();
      this.isInitialized = true;
    }

    /// <summary>
    /// 終了します。
    /// </summary>
    public void Uninitialize()
    {
      // Skips the call when Initialize has not run or Uninitialize already ran, so the handlers
      // and chart entries are not removed twice.
      if (!this.isInitialized)
        return;

      foreach (var cursor in new[] { this.cursor1, this.cursor2 })
      {
        cursor.Active = false;
        cursor.DragLine -= this.cursor_DragLine;
        this.chart.ColorLines.Remove(cursor);
      }

      this.isInitialized = false;
    }

    /// <summary>
    /// カーソル位置を調整します。
    /// </summary>
    private void Adjust()
    {
      if (this.currentProfileResult == null && double.IsNaN(this.status.Height))
      {
        this.cursor1.Value = 0;
        this.cursor2.Value = 0;
        return;
      }

      var minv = GetMinValue();
      var maxv = GetMaxValue();

      // Which line counts as lower is decided from the values before they are overwritten below.
      // The push-apart step therefore follows the old layout, not the restored one.
      M3DChartColorLine curminCursor;
      M3DChartColorLine curmaxCursor;
      if (cursor1.Value <= cursor2.Value)
      {
        curminCursor = cursor1;
        curmaxCursor = cursor2;
      }
      else
      {
        curminCursor = cursor2;
        curmaxCursor = cursor1;
      }

      // Height stays NaN until FixStatus first runs, so NaN means nothing is saved and the default
      // placement is used instead.
      if (!double.IsNaN(this.status.Height))
      {
        this.cursor1.Value = Calibration.Convert(this.status.Cursor1Pos, this.status.Unit, this.currentProfileResult.ZCalibration.Unit);
        LimitRange(this.cursor1);
        this.cursor2.Value = Calibration.Convert(this.status.Cursor2Pos, this.status.Unit, this.currentProfileResult.ZCalibration.Unit);
        LimitRange(this.cursor2);

        var height = Calibration.Convert(this.status.Height, this.status.Unit, this.currentProfileResult.ZCalibration.Unit);
        // Example with cursor1 below cursor2 beforehand, range 0 to 4: saved 1 and 5 (height 4)
        // clamp to 1 and 4. Distance 3 is less than 4, so the lower line becomes max(0, 4 - 4) =
        // 0, and the upper becomes min(4, 0 + 4) = 4. Lines already farther apart than the height
        // are left as they are.
        if (Math.Abs(cursor1.Value - cursor2.Value) < height)
        {
          // The lower line moves first and the upper is then placed from it. If the range is
          // narrower than the height, the pair ends up spanning the whole range.
          curminCursor.Value = Math.Max(minv, curmaxCursor.Value - height);
          curmaxCursor.Value = Math.Min(maxv, curminCursor.Value + height);
        }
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
      if (this.currentProfileResult == null)
        return;

      var _cursor = (M3DChartColorLine)sender;
      using (this.chart.BeginUpdate())
      {
        // Clamping first means the saved status and the handlers see the constrained value.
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
      // Minimum is applied before maximum, so the maximum wins if the two bounds were ever
      // inverted.
      var minv = GetMinValue();
      if (_cursor.Value < minv)
        _cursor.Value = minv;

      var maxv = GetMaxValue();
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
        this.cursor2.Value = 0;
        return;
      }

      if (this.isInitializedPos)
        return;

      // Each end is clamped right after HeightToY computes it, so a converted value outside the
      // average height range is pulled back in.
      var margin = 3276; // 0x0CCC;
      this.cursor1.Value = this.currentProfileResult.HeightToY(margin);
      LimitRange(this.cursor1);
      this.cursor2.Value = this.currentProfileResult.HeightToY(65535 - margin);
      LimitRange(this.cursor2);
      this.isInitializedPos = true;
      // Saves the default pair and the Z unit immediately, so a later result switch restores from
      // them.
      FixStatus();
    }

    /// <summary>
    /// 状態を更新します。
    /// </summary>
    private void FixStatus()
    {
      // Height is the absolute distance, so it does not depend on which line is on top. It is the
      // spacing Adjust later tries to restore. A current result is needed for the unit.
      this.status.Cursor1Pos = this.cursor1.Value;
      this.status.Cursor2Pos = this.cursor2.Value;
      this.status.Height = Math.Abs(this.status.Cursor1Pos - this.status.Cursor2Pos);

      this.status.Unit = this.currentProfileResult.ZCalibration.Unit;
    }

    /// <summary>
    /// 最小値を取得します。
    /// </summary>
    /// <returns></returns>
    private double GetMinValue()
    {
      // Both bounds come from the current result, so every caller of LimitRange needs a result to
      // be set.
      return this.currentProfileResult.MinAverageHeight;
    }

    /// <summary>
    /// 最大値を取得します。
    /// </summary>
    /// <returns></returns>
    private double GetMaxValue()
    {
      return this.currentProfileResult.MaxAverageHeight;
    }

    /// <summary>
    /// カーソルの状態を表します。
    /// </summary>
    private class CursorStatus
    {
      /// <summary>
      /// カーソル1の位置を取得または設定します。
      /// </summary>
      public double Cursor1Pos = double.NaN;

      /// <summary>
      /// カーソル2の位置を取得または設定します。
      /// </summary>
      public double Cursor2Pos = double.NaN;

      /// <summary>
      /// 距離を取得または設定します。
      /// </summary>
      public double Height = double.NaN;

      /// <summary>
      /// 単位を取得または設定します。
      /// </summary>
      public CalibrationUnit Unit;
    }

  }

}
