/*
 * Manages two draggable vertical lines on a profile chart's bottom axis, kept between 0 and the X
 * of the current result's last height sample. Positions, their distance and the XY calibration
 * unit are saved after each placement or drag. They can be read back as an ExtendCursorPairStatus
 * and restored through SetStatus or the four-argument Initialize. Turning WidthFixed on takes a
 * snapshot of the saved status. While it is set, dragging either line moves the other to keep the
 * snapshot's spacing, and Adjust uses that spacing as the minimum distance. A new result converts
 * the saved positions into its XY unit and clamps them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;


namespace MiraTo.M3DApp.Profile.Extend
{
  /// <summary>
  /// 拡張断面の垂直線カーソルペアを表します。
  /// </summary>
  internal class ExtendVerticalCursorPair
  {
    private M3DChartControl chart;
    private readonly M3DChartColorLine cursor1;
    private readonly M3DChartColorLine cursor2;
    private ProfileResult currentProfileResult;
    private bool isInitialized;
    private bool isInitializedPos;
    /// <summary>
    /// Null while the width is free. Otherwise it is a snapshot whose Width and signed position
    /// difference give the spacing to keep.
    /// </summary>
    private CursorStatus fixedWidth;

    /// <summary>
    /// カーソルの位置
    /// </summary>
    private CursorStatus status = new CursorStatus();

    public ExtendVerticalCursorPair(Color color)
    {
      this.cursor1 = new M3DChartColorLine();
      this.cursor2 = new M3DChartColorLine();
      this.cursor1.Color = color;
      this.cursor2.Color = color;
      this.cursor1.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.cursor1.Width);
      this.cursor2.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.cursor2.Width);
    }

    /// <summary>
    /// カーソルの描画状態を取得または設定します。
    /// </summary>
    public bool Visible
    {
      // Reports cursor1 only. The setter keeps both lines in the same state.
      get { return this.cursor1.Active; }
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
        this.currentProfileResult = value;
        if (this.currentProfileResult != null)
          Adjust();
      }
    }

    /// <summary>
    /// 幅調整可能かどうかを取得/設定する。
    /// </summary>
    public bool WidthFixed
    {
      get { return this.fixedWidth != null; }
      set
      {
        if (value == true)
        {
          // The snapshot comes from the last saved status, not the live lines. A position set
          // through Cursor1Pos or Cursor2Pos without a drag is not included. Setting true again
          // retakes the snapshot.
          this.fixedWidth = this.status.Clone();
        }
        else
        {
          this.fixedWidth = null;
        }
      }
    }

    /// <summary>
    /// Builds a new copy on each read, so callers cannot change the saved state through it. Before
    /// the first save both positions are NaN. Width is not included, because SetStatus recomputes
    /// it.
    /// </summary>
    public ExtendCursorPairStatus Status
    {
      get
      {
        return new ExtendCursorPairStatus()
        {
          Cursor1Pos = this.status.Cursor1Pos,
          Cursor2Pos = this.status.Cursor2Pos,
          Unit = this.status.Unit
        };
      }
    }

    /// <summary>
    /// Null when the width is not fixed. Together with Status, the result can be passed back to
    /// SetStatus or Initialize to restore the pair exactly.
    /// </summary>
    public ExtendCursorPairStatus WidthFixedStatus
    {
      get
      {
        if (null == this.fixedWidth)
        {
          return null;
        }
        else
        {
          return new ExtendCursorPairStatus()
          {
            Cursor1Pos = this.fixedWidth.Cursor1Pos,
            Cursor2Pos = this.fixedWidth.Cursor2Pos,
            Unit = this.fixedWidth.Unit
          };
        }
      }
    }

    /// <summary>
    /// 初期化します。
    /// </summary>
    /// <param name="chart">対象のチャート。</param>
    /// <param name="visible">描画状態。</param>
    public void Initialize(M3DChartControl chart, bool visible)
    {
      // Passes no saved state, so the default placement is used.
      Initialize(chart, visible, null, null);
    }

    /// <summary>
    /// 初期化します。
    /// </summary>
    /// <param name="chart">対象のチャート。</param>
    /// <param name="visible">可視。</param>
    /// <param name="initStatus">初期ステータス。</param>
    /// <param name="fixedWidthStatus"> 幅固定ステータス。</param>
    public void Initialize(M3DChartControl chart, bool visible, ExtendCursorPairStatus initStatus, ExtendCursorPairStatus fixedWidthStatus)
    {
      this.chart = chart;
      foreach (var cursor in new[] { this.cursor1, this.cursor2 })
      {
        cursor.Active = visible;

        // Binding to the bottom axis makes each line's Value an X position.
        cursor.Axis = this.chart.Axes.Bottom;
        this.chart.ColorLines.Add(cursor);
        cursor.DragLine += this.cursor_DragLine;
      }

      // A saved status takes priority over the default placement. If no result is set yet,
      // SetStatus's Adjust only zeros the lines, but the saved status is kept and restored when a
      // result arrives.
      if (null != initStatus)
      {
        SetStatus(initStatus, fixedWidthStatus);
      }
      else
      {
        SetInitializePos();
      }

      this.isInitialized = true;
    }

    /// <summary>
    /// 終了します。
    /// </summary>
    public void Uninitialize()
    {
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
    /// 状態を更新します。
    /// </summary>
    public void FixStatus()
    {
      this.status.Cursor1Pos = this.cursor1.Value;
      this.status.Cursor2Pos = this.cursor2.Value;
      this.status.Width = Math.Abs(this.status.Cursor1Pos - this.status.Cursor2Pos);

      // Needs a current result for the XY unit. Keeping the unit with the values lets Adjust
      // convert them for a result with a different unit.
      this.status.Unit = this.currentProfileResult.XYCalibration.Unit;
    }

    /// <summary>
    /// カーソルの状態をセットする。
    /// </summary>
    /// <param name="newStatus">新しいステータス。</param>
    public void SetStatus(ExtendCursorPairStatus newStatus, ExtendCursorPairStatus fixedWidthStatus)
    {
      this.status.Cursor1Pos = newStatus.Cursor1Pos;
      this.status.Cursor2Pos = newStatus.Cursor2Pos;
      this.status.Unit = newStatus.Unit;
      // Width is recomputed here because ExtendCursorPairStatus carries only the two positions and
      // the unit.
      this.status.Width = Math.Abs(this.status.Cursor1Pos - this.status.Cursor2Pos);

      // Passing null also turns WidthFixed off.
      if (null != fixedWidthStatus)
      {
        this.fixedWidth = new CursorStatus()
        {
          Cursor1Pos = fixedWidthStatus.Cursor1Pos,
          Cursor2Pos = fixedWidthStatus.Cursor2Pos,
          Unit = fixedWidthStatus.Unit,
        };
        this.fixedWidth.Width = Math.Abs(this.fixedWidth.Cursor1Pos - this.fixedWidth.Cursor2Pos);
      }
      else
      {
        this.fixedWidth = null;
      }


      Adjust();
    }

    /// <summary>
    /// カーソル位置を調整します。
    /// </summary>
    private void Adjust()
    {
      // Without a result both lines go to 0. Any saved status stays in place for the next result.
      if (this.currentProfileResult == null)
      {
        this.cursor1.Value = 0;
        this.cursor2.Value = 0;
        return;
      }

      var minv = GetMinValue();
      var maxv = GetMaxValue();

      M3DChartColorLine curminCursor;
      M3DChartColorLine curmaxCursor;
      // The lower and upper roles come from the values before the restore below overwrites them.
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

      // Width is NaN until the first save or SetStatus, so NaN selects the default placement.
      if (!double.IsNaN(this.status.Width))
      {
        this.cursor1.Value = Calibration.Convert(this.status.Cursor1Pos, this.status.Unit, this.currentProfileResult.XYCalibration.Unit);
        LimitRange(this.cursor1);
        this.cursor2.Value = Calibration.Convert(this.status.Cursor2Pos, this.status.Unit, this.currentProfileResult.XYCalibration.Unit);
        LimitRange(this.cursor2);

        double width;
        // The fixed width takes priority over the saved one. The spacing is only widened when the
        // lines are closer than this width; lines farther apart are left as they are.
        if (null != this.fixedWidth)
        {
          width = Calibration.Convert(this.fixedWidth.Width, this.fixedWidth.Unit, this.currentProfileResult.XYCalibration.Unit);
        }
        else
        {
          width = Calibration.Convert(this.status.Width, this.status.Unit, this.currentProfileResult.XYCalibration.Unit);
        }

        // Example with range 0 to 100 and width 10: clamped lines at 95 and 100 are 5 apart. The
        // lower becomes max(0, 100 - 10) = 90, and the upper becomes min(100, 90 + 10) = 100.
        if (Math.Abs(cursor1.Value - cursor2.Value) < width)
        {
          curminCursor.Value = Math.Max(minv, curmaxCursor.Value - width);
          curmaxCursor.Value = Math.Min(maxv, curminCursor.Value + width);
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
        LimitRange(_cursor);
        if (this.WidthFixed)
        {
          // Uses the signed difference from the snapshot, so each line stays on the side it was on
          // when the width was fixed. For example, a snapshot of 8 and 3 gives 5, and dragging
          // cursor1 to 20 puts cursor2 at 15.
          var width = Calibration.Convert(this.fixedWidth.Cursor1Pos - this.fixedWidth.Cursor2Pos,
                                          this.fixedWidth.Unit, this.currentProfileResult.XYCalibration.Unit);
          if (_cursor == this.cursor1)
          {
            var newPos2 = this.cursor1.Value - width;
            this.cursor2.Value = newPos2;

            LimitRange(this.cursor2);
            // If clamping moved cursor2, cursor1 is set back from the clamped cursor2 to keep the
            // spacing. With width 5, dragging cursor1 to 2 gives cursor2 -3, which clamps to 0, so
            // cursor1 becomes 5.
            if (newPos2 != this.cursor2.Value)
            {
              this.cursor1.Value = width + this.cursor2.Value;
              LimitRange(this.cursor1);
            }
          }
          else
          {
            // The same steps, mirrored for a drag of cursor2.
            var newPos1 = cursor2.Value + width;
            this.cursor1.Value = newPos1;

            LimitRange(this.cursor1);
            if (newPos1 != this.cursor1.Value)
            {
              this.cursor2.Value = cursor1.Value - width;
              LimitRange(this.cursor2);
            }
          }
        }

        // Saving after the width constraint means the status and the DragCursor handlers see the
        // final pair.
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

      // The default is placed once per instance. Afterwards, results without a saved width leave
      // the lines as they are.
      if (this.isInitializedPos)
        return;

      // The margin is a twentieth of the profile line length. A line length of 200 gives a margin
      // of 10, so the lines start at IndexToX(10) and IndexToX(190), each then clamped.
      var line = this.currentProfileResult.ProfileLine.Location.Line;
      var margin = line.Length / 20;
      this.cursor1.Value = this.currentProfileResult.IndexToX(margin);
      LimitRange(this.cursor1);
      this.cursor2.Value = this.currentProfileResult.IndexToX(line.Length - margin);
      LimitRange(this.cursor2);

      this.isInitializedPos = true;
      FixStatus();
    }

    /// <summary>
    /// 最小値を取得します。
    /// </summary>
    /// <returns></returns>
    private double GetMinValue()
    {
      // The lower bound on the X axis is 0 for every result.
      return 0;
    }

    /// <summary>
    /// 最大値を取得します。
    /// </summary>
    /// <returns></returns>
    private double GetMaxValue()
    {
      // Reads HeightList, so a current result must be set. For example, 512 samples give
      // IndexToX(511) as the upper bound.
      var maxIndex = this.currentProfileResult.HeightList.Length - 1;
      return this.currentProfileResult.IndexToX(maxIndex);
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
      /// カーソル1の位置を取得または設定します。
      /// </summary>
      public double Cursor1Pos = double.NaN;

      /// <summary>
      /// カーソル2の位置を取得または設定します。
      /// </summary>
      public double Cursor2Pos = double.NaN;

      /// <summary>
      /// 幅を取得または設定します。
      /// </summary>
      public double Width = double.NaN;

      /// <summary>
      /// Unlike ExtendCursorPairStatus, this copy also carries Width, so a snapshot taken by
      /// WidthFixed keeps its spacing.
      /// </summary>
      public CursorStatus Clone()
      {
        return new CursorStatus() { Cursor1Pos = this.Cursor1Pos, Cursor2Pos = this.Cursor2Pos, Width = this.Width, Unit = this.Unit };
      }
    }
  }
}
