/*
 * Lets the user drag the value labels of extended profile measurement figures on the chart.
 * MouseDown hit-tests the visible labels of the figure registered for a result. On a hit it
 * remembers the label, the label's starting location and the mouse position in chart values,
 * selects that result and raises BeginDrag. MouseMoveOnDragging then shifts the label by the mouse
 * offset from that start, and MouseUp ends the drag and raises EndDrag. MouseMove shows a hand
 * cursor and reports the result under the pointer to PointResult. Results whose source profile is
 * not on the same profile line as CurrentProfileResult are ignored.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DUI.Profile;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.Extend
{
  /* ＜内容＞
     ・Profile計測図形を編集する。
   * ＜注意＞        
     ・なし。
   */
  /// <summary>
  /// プロファイル計測の図形を編集する操作です。
  /// </summary>
  public class ExtendProfileMeasurementFigureEdittingOperation : IExtendProfileLabelEdittingOperation
  {
    #region 被プロパティ
    /// <summary>
    /// 図形の管理者。
    /// </summary>
    private ExtendProfileMeasurementFigureManager figureManager;
    /// <summary>
    /// チャートのコントロール。
    /// </summary>
    private ChartControlSet chartControl;
    /// <summary>
    /// 開始時の位置。
    /// </summary>
    private PointD ptStart;
    /// <summary>
    /// 操作対象の図形。
    /// </summary>
    private IMeasurementValueFigure operatingFigure;
    /// <summary>
    /// この操作における図形の開始時の位置。
    /// </summary>
    private PointD operationStartingLocation;
    /// <summary>
    /// プロファイル計測結果の選択、入れ替えを行う操作。
    /// </summary>
    private ExtendProfileSelectResultOperation selectResultOperation;
    /// <summary>
    /// 現在の結果。
    /// </summary>
    private ProfileResult currentProfileResult;
    #endregion


    #region プロパティ
    /// <summary>
    /// ドラッグ開始時のイベント。
    /// </summary>
    public event EventHandler BeginDrag;
    /// <summary>
    /// ドラッグ終了時のイベント。
    /// </summary>
    public event EventHandler EndDrag;
    /// <summary>
    /// 現在のProfileResultを設定する。
    /// </summary>
    public ProfileResult CurrentProfileResult
    {
      // MouseDown and MouseMove compare each incoming result's source profile line against this
      // one, so it must be set before mouse events arrive.
      set
      {
        this.currentProfileResult = value;
      }
    }

    /// <summary>
    /// ラベルのフォントを取得/設定する。
    /// </summary>
    public Font LabelFont
    {
      private get;
      set;
    }
    #endregion

    #region インスタンス化
    /// <summary>
    /// <see cref="ExtendProfileMeasurementFigureEdittingOperation"/>クラスのインスタンスを初期化する。
    /// </summary>
    /// <param name="_chartControl">チャートのコントロール。</param>
    /// <param name="_figureManager">Profile計測図形の管理者。</param>
    /// <param name="_selectResultOperation">計測結果選択の操作。</param>
    public ExtendProfileMeasurementFigureEdittingOperation(ChartControlSet _chartControl, ExtendProfileMeasurementFigureManager _figureManager,
       ExtendProfileSelectResultOperation _selectResultOperation)
    {
      this.chartControl = _chartControl;
      this.figureManager = _figureManager;
      this.selectResultOperation = _selectResultOperation;
    }
    #endregion

    #region 公開関数
    /// <summary>
    /// 初期化する。
    /// </summary>
    public void Initialize()
    {
      // Clears any leftover drag, so MouseMoveOnDragging and MouseUp do nothing until a new
      // MouseDown hits a label.
      this.operatingFigure = null;
    }
    /// <summary>
    /// 終了処理を行う。
    /// </summary>
    public void Uninitialize()
    { }
    #endregion

    #region 実装
    /// <summary>
    /// マウスが押されたときの処理。
    /// </summary>
    /// <param name="_result">結果</param>
    /// <param name="_e"><see cref="MouseEventArgs"/>オブジェクト。</param>
    /// <returns>操作が行われた場合はtrue。</returns>
    public bool MouseDown(IMeasurementResult _result, MouseEventArgs _e)
    {
      IExtendProfileResult result = _result as IExtendProfileResult;
      // Returning false leaves the click to other handling when the result lies on a different
      // profile line.
      if (!((IProfileBasedResult)result).SourceProfile.IsSameProfileLine(this.currentProfileResult))
      {
        return false;
      }

      // Reset before the hit test, so a click that misses every label ends with no active drag.
      operatingFigure = null;
      // The manager's indexer is a dictionary lookup and throws for a result that was never added,
      // so the result must be registered.
      ExtendProfileMeasurementFigure fg = this.figureManager[result];
      if (_e.Button == MouseButtons.Left && fg.Visible)
      {
        // The start point is kept in chart value coordinates, the same space as the label
        // location, so the later offset can be added to the label directly.
        this.ptStart = this.chartControl.PositionToValueD(_e.Location);
        foreach (IMeasurementValueFigure figure in fg.ValueFigures)
        {
          if (figure.Visible && figure.Label.Visible)
          {
            // The first visible label whose drawn bounds contain the click wins, and the remaining
            // labels are not checked.
            if (figure.Label.DrawingBounds.Contains(_e.Location))
            {
              this.operatingFigure = figure;
              this.operationStartingLocation = this.operatingFigure.Label.Location;
              // ラベルの結果の選択
              this.selectResultOperation.SelectResult(_result);
              break;
            }
          }
        }
      }
      // A drag starts only when a label was hit. Otherwise the click is reported as not handled.
      if (this.operatingFigure != null)
      {
        if (this.BeginDrag != null) this.BeginDrag(this, EventArgs.Empty);
        return true;
      }
      return false;
    }
    /// <summary>
    /// マウスが離されたときの処理。
    /// </summary>
    /// <param name="_sender"><see cref="Control"/>オブジェクト</param>
    /// <param name="_e"><see cref="MouseEventArgs"/>オブジェクト。</param>
    /// <returns>操作が行われた場合はtrue。</returns>
    public bool MouseUp(object _sender, MouseEventArgs _e)
    {
      // Only a left-button release ends the drag. A release of another button leaves the drag
      // running.
      if (this.operatingFigure != null && _e.Button == MouseButtons.Left)
      {
        this.operatingFigure = null;
        if (this.EndDrag != null) this.EndDrag(this, EventArgs.Empty);
        return true;
      }
      return false;
    }
    /// <summary>
    /// ドラッグ中のマウスの動き。
    /// </summary>
    /// <param name="_e"><see cref="MouseEventArgs"/>オブジェクト。</param>
    /// <param name="_cursor">カーソル。</param>
    /// <returns>処理を行った場合はtrue、無視した場合はfalse。</returns>
    public bool MouseMoveOnDragging(MouseEventArgs _e, ref Cursor _cursor)
    {
      if (operatingFigure == null) { return false; }
      Point pt = new Point(_e.X, _e.Y);
      // Moves outside the displayed chart area leave the label where it is. They still return
      // true, so the drag keeps the event.
      if (chartControl.DisplayChartBounds.Contains(pt))
      {
        PointD ptCur = chartControl.PositionToValueD(pt);
        // Example: drag started at (10, 5) with the label at (3, 3); with the mouse now at (12,
        // 4), g = 2 and h = -1, so the label moves to (5, 2).
        double g = ptCur.X - this.ptStart.X;
        double h = ptCur.Y - this.ptStart.Y;
        PointD newLabelLocation = new PointD(this.operationStartingLocation.X + g, this.operationStartingLocation.Y + h);
        this.operatingFigure.Label.Location = newLabelLocation;
        this.chartControl.Chart.Invalidate();
        // Sets both the live cursor and the ref value handed back to the caller, so the hand
        // cursor stays for the rest of the drag.
        Cursor.Current = Cursors.Hand;
        _cursor = Cursors.Hand;
      }
      return true;
    }
    /// <summary>
    /// マウスの動きに対する処理。
    /// </summary>
    /// <param name="_result">結果</param>
    /// <param name="_e"><see cref="MouseEventArgs"/>オブジェクト。</param>
    /// <param name="_cursor">カーソル。</param>
    /// <returns>処理を行った場合はtrue、無視した場合はfalse。</returns>
    public bool MouseMove(IMeasurementResult _result, MouseEventArgs _e, ref Cursor _cursor)
    {
      IExtendProfileResult result = _result as IExtendProfileResult;
      if (!((IProfileBasedResult)result).SourceProfile.IsSameProfileLine(this.currentProfileResult))
      {
        return false;
      }

      Point pt = new Point(_e.X, _e.Y);
      Rectangle displayBounds = this.chartControl.DisplayChartBounds;
      // The finally block invalidates the chart on every return, including the early true after a
      // label hit.
      try
      {
        // Hit testing is skipped while the right button is held or the pointer is outside the
        // chart. In those cases the pointed result is cleared below.
        if ((_e.Button & MouseButtons.Right) == 0 && displayBounds.Contains(pt))
        {
          ExtendProfileMeasurementFigure fg = this.figureManager[result];
          if (fg.Visible)
          {
            foreach (IMeasurementValueFigure f in fg.ValueFigures)
            {
              if (f.Visible && f.Label.Visible)
              {
                if (f.Label.DrawingBounds.Contains(_e.Location))
                {
                  Cursor.Current = Cursors.Hand;
                  _cursor = Cursors.Hand;
                  // Only this branch passes a result to PointResult. Every other path through the
                  // method passes null.
                  this.selectResultOperation.PointResult(result);
                  return true;
                }
              }
            }
          }
        }
        this.selectResultOperation.PointResult(null);
        return false;
      }
      finally { this.chartControl.Chart.Invalidate(); }
    }
    /// <summary>
    /// この操作の対象かどうかを判定する。
    /// </summary>
    /// <param name="result">判定対象。</param>
    /// <returns>この操作の対象の場合はtrue。</returns>
    public bool IsOperateTarget(IMeasurementResult result)
    {
      // Uses the same map that MouseDown and MouseMove index, where an unregistered result would
      // throw.
      return (result is IExtendProfileResult) && this.figureManager.ContainsResult((IExtendProfileResult)result);
    }
    #endregion
  }
}
