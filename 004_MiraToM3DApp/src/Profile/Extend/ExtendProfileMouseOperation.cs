/*
 * Entry point for mouse input on the extended profile chart. Each event is first offered to an
 * ExtendProfileEdittingOperation built from the constructor arguments, and only if that reports it
 * unhandled is it passed to the current tool operation, if one is set. Every event is dropped
 * while the chart itself reports a drag. Mouse move collects the cursor chosen by whichever
 * handler ran and applies it to both the current cursor and the chart control. Mouse leave puts
 * the chart cursor back to the default. Initialize and Uninitialize are forwarded to the editing
 * operation and to the tool.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend
{
  public class ExtendProfileMouseOperation : IMouseOperation
  {
    public const int MouseNearDistance = 5; // 現在のマウス位置から、この距離(4方向にピクセル単位)の範囲にある図形上の要素をクリック可能とする。

    /// <summary>
    /// Optional fallback handler; null until SetToolOperation is called, and every forwarding call
    /// checks for null.
    /// </summary>
    IChartMouseOperation toolOperation;
    readonly ExtendProfileEdittingOperation edittingOperation;
    /// <summary>
    /// Its Chart supplies the IsDrag flag that gates every event and the control whose cursor is
    /// updated.
    /// </summary>
    ChartControlSet chartControl;

    public ExtendProfileMouseOperation(
      D3MeasurementDocument _document,
      ProfileChartOperator _chartOperator,
      ChartControlSet _chartControl,
      ProfileChartCommandSet _commands,
      ExtendProfileSelectResultOperation _selectResultOperation)
    {
      this.chartControl = _chartControl;
      // The editing operation receives the same document, chart, commands and selection helper and
      // holds all added editing and label operations; this class only forwards to it.
      this.edittingOperation = new ExtendProfileEdittingOperation(
        _document, _chartOperator, _chartControl, _commands, _selectResultOperation);
    }

    public void Initialize()
    {
      this.edittingOperation.Initialize();

      // Initializes only the tool that is set at this moment.
      if (this.toolOperation != null) {
        this.toolOperation.Initialize();
      }
    }

    public void Uninitialize()
    {
      this.edittingOperation.Uninitialize();

      if (this.toolOperation != null) {
        this.toolOperation.Uninitialize();
      }
    }

    #region IMouseOperationクラスのメンバ
    public void MouseDown(object _sender, MouseEventArgs _e)
    {
      if (this.chartControl.Chart.IsDrag) {
        // チャートがドラッグ中。
        // (ドラッグすると最終的にfalseに戻るが、ドラッグ中は全てのマウス操作は無効となる。)
        return;
      }

      // 拡張プロファイルの編集を行う。
      if (this.edittingOperation.MouseDown(_sender, _e)) {
        return;
      }

      // ラベル移動等の編集以外は、ツール操作を行う。頂点選択等。
      if (this.toolOperation != null) {
        this.toolOperation.MouseDown(_sender, _e);
      }
    }

    public void MouseUp(object _sender, MouseEventArgs _e)
    {
      if (this.chartControl.Chart.IsDrag) {
        // チャートがドラッグ中。
        // (ドラッグすると最終的にfalseに戻るが、ドラッグ中は全てのマウス操作は無効となる。)
        return;
      }

      // 他のオペレーション実行中でなければ移譲
      if (this.edittingOperation.MouseUp(_sender, _e)) {
        return;
      }

      // ツール操作中であれば実行される。
      if (this.toolOperation != null) {
        this.toolOperation.MouseUp(_sender, _e);
      }
    }

    public void MouseMove(object _sender, MouseEventArgs _e)
    {
      if (this.chartControl.Chart.IsDrag) {
        // チャートがドラッグ中。
        // (ドラッグすると最終的にfalseに戻るが、ドラッグ中は全てのマウス操作は無効となる。)
        return;
      }

      // Stays Default unless a handler changes it through the ref parameter, so hovering over
      // nothing resets the cursor.
      var cursor = Cursors.Default;
      try {
        // ドラッグ中のオペレーションが行える。
        if (this.edittingOperation.MouseMove(_sender, _e, ref cursor)) {
          return;
        }

        // ツール操作中は動作する。
        if (this.toolOperation != null) {
          this.toolOperation.MouseMove(_sender, _e, ref cursor);
        }
      }
      finally {
        // The finally block also runs after the early return, so the cursor picked by the editing
        // operation is applied too; comparing first avoids reassigning an unchanged cursor.
        if (Cursor.Current != cursor) {
          Cursor.Current = cursor;
        }

        // Both the application's current cursor and the chart control's own cursor are updated so
        // the two show the same shape.
        if (((Control)this.chartControl.Chart).Cursor != cursor) {
          ((Control)this.chartControl.Chart).Cursor = cursor;
        }
      }
    }

    public void MouseWheel(object _sender, MouseEventArgs _e)
    {
      if (this.chartControl.Chart.IsDrag) {
        // チャートがドラッグ中。
        // (ドラッグすると最終的にfalseに戻るが、ドラッグ中は全てのマウス操作は無効となる。)
        return;
      }

      // 拡張プロファイルの編集で処理されなければツール操作へ渡す。
      if (this.edittingOperation.MouseWheel(_sender, _e)) {
        return;
      }

      // ツール操作中であれば実行される。
      if (this.toolOperation != null) {
        this.toolOperation.MouseWheel(_sender, _e);
      }
    }

    public void MouseEnter(object _sender, EventArgs _e)
    {
      if (this.chartControl.Chart.IsDrag) {
        // チャートがドラッグ中。
        // (ドラッグすると最終的にfalseに戻るが、ドラッグ中は全てのマウス操作は無効となる。)
        return;
      }

      if (this.edittingOperation.MouseEnter(_sender, _e)) {
        return;
      }

      if (this.toolOperation != null) {
        this.toolOperation.MouseEnter(_sender, _e);
      }
    }

    public void MouseLeave(object _sender, EventArgs _e)
    {
      if (this.chartControl.Chart.IsDrag) {
        // チャートがドラッグ中。
        // (ドラッグすると最終的にfalseに戻るが、ドラッグ中は全てのマウス操作は無効となる。)
        return;
      }

      try {
        // カーソルをDouleArrow/HSplitから戻す。
        if (this.edittingOperation.MouseLeave(_sender, _e)) {
          return;
        }

        // カーソルをデフォルトへ戻す。使用しない想定だが一応対応。
        if (this.toolOperation != null) {
          this.toolOperation.MouseLeave(_sender, _e);
        }
      }
      finally {
        // 両方で利用しているマウスカーソルをデフォルトへ戻す。
        if (((Control)this.chartControl.Chart).Cursor != Cursors.Default) {
          ((Control)this.chartControl.Chart).Cursor = Cursors.Default;
        }
      }
    }
    #endregion

    internal void SetToolOperation(IChartMouseOperation _toolOperation)
    {
      // The previous tool is uninitialized before being replaced; the new one is only stored here.
      if (this.toolOperation != null) {
        this.toolOperation.Uninitialize();
      }

      this.toolOperation = _toolOperation;
    }

    /// <summary>
    /// This and the following editing and label methods only forward to the editing operation,
    /// which keeps the lists the events are tried against.
    /// </summary>
    public void AddEdittingOperation(IExtendProfileEdittingOperation _operation)
    {
      this.edittingOperation.AddEdittingOperation(_operation);
    }

    public void InsertEdittingOperationToFirst(IExtendProfileEdittingOperation _operation)
    {
      this.edittingOperation.InsertEdittingOperationToFirst(_operation);
    }

    public void RemoveEdittingOperation(IExtendProfileEdittingOperation _operation)
    {
      this.edittingOperation.RemoveEdittingOperation(_operation);
    }

    public void AddLabelEdittingOperation(IExtendProfileLabelEdittingOperation _operation)
    {
      this.edittingOperation.AddLabelEdittingOperation(_operation);
    }

    public void RemoveLabelEdittingOperation(IExtendProfileLabelEdittingOperation _operation)
    {
      this.edittingOperation.RemoveLabelEdittingOperation(_operation);
    }

    /// <summary>
    /// Reads and writes pass straight through; this class holds no copy of the result.
    /// </summary>
    public ProfileResult CurrentProfileResult
    {
      get { return this.edittingOperation.CurrentProfileResult; }
      set { this.edittingOperation.CurrentProfileResult = value; }
    }

    public System.Drawing.Font LabelFont
    {
      set { this.edittingOperation.LabelFont = value; }
    }
  }
}
