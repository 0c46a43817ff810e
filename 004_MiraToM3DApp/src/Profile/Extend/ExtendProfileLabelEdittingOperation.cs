/*
 * Combines several label-editing operations into one editing operation so that a click or hover on
 * a measurement label is handled before other editing. After the owner calls Initialize, each
 * contained operation is initialized and its drag events are forwarded; Uninitialize reverses
 * this. Mouse down and mouse move walk the document's results in order. Each result goes to the
 * first operation whose IsOperateTarget accepts it, and the walk stops at the first operation that
 * reports the event handled. While an operation is dragging, every move goes straight to it until
 * it raises EndDrag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend
{
  /// <summary>
  /// 複数のIExtendProfileLabelEdittingOperationを紐付けるためのラッパークラス。
  /// </summary>
  internal class ExtendProfileLabelEdittingOperation : IExtendProfileEdittingDragOperation
  {
    /// <summary>
    /// Raised with this wrapper as sender when any contained operation starts dragging, so a
    /// listener need not know the individual operations.
    /// </summary>
    public event EventHandler BeginDrag;
    public event EventHandler EndDrag;

    readonly D3MeasurementDocument document;
    /// <summary>
    /// Kept so the getter can return it; each assignment is also pushed to every contained
    /// operation.
    /// </summary>
    ProfileResult currentProfileResult;
    List<IExtendProfileLabelEdittingOperation> operations;
    /// <summary>
    /// The operation that raised BeginDrag and has not yet raised EndDrag; null when no drag is in
    /// progress.
    /// </summary>
    IExtendProfileLabelEdittingOperation dragOperation;
    /// <summary>
    /// True between Initialize and Uninitialize; decides whether AddOperation and RemoveOperation
    /// must initialize and hook events themselves.
    /// </summary>
    bool initialized;

    public ExtendProfileLabelEdittingOperation(D3MeasurementDocument _document)
    {
      this.document = _document;
      this.operations = new List<IExtendProfileLabelEdittingOperation>();
    }

    public ProfileResult CurrentProfileResult
    {
      get { return this.currentProfileResult; }
      set
      {
        this.currentProfileResult = value;
        foreach (var x in this.operations) {
          x.CurrentProfileResult = this.currentProfileResult;
        }
      }
    }

    // このオペレーションはどの図形にも属しません。
    public ExtendProfileFigureType FigureType
    {
      get { return ExtendProfileFigureType.Undefined; }
    }

    /// <summary>
    /// Write-only: the font is not stored here, only passed to each operation present at that
    /// moment, so an operation added later does not receive it.
    /// </summary>
    public System.Drawing.Font LabelFont
    {
      set {
        foreach (var x in this.operations) {
          x.LabelFont = value;
        }
      }
    }

    public void AddOperation(IExtendProfileLabelEdittingOperation operation)
    {
      this.operations.Add(operation);

      // 既にInitialize()を経由している場合はここで初期化する。
      if (this.initialized) {
        operation.Initialize();

        // ドラッグの開始終了は他の図形も止めるため、こちらのイベント発火も合わせて行う。
        operation.BeginDrag += new EventHandler(operation_BeginDrag);
        operation.EndDrag += new EventHandler(operation_EndDrag);
      }
    }

    public void RemoveOperation(IExtendProfileLabelEdittingOperation operation)
    {
      // Nothing is uninitialized or unhooked unless the operation was actually in the list, so
      // removing an unknown operation does nothing.
      if (this.operations.Remove(operation)) {
        // 既にInitialize()を経由している場合はここで終了処理する。
        if (this.initialized) {
          operation.Uninitialize();
          // A new delegate for the same instance method compares equal to the one added earlier,
          // so this removes that subscription.
          operation.BeginDrag -= new EventHandler(operation_BeginDrag);
          operation.EndDrag -= new EventHandler(operation_EndDrag);
        }
      }
    }

    #region IExtendProfileEdittingOperation members
    public void Initialize()
    {
      foreach (var x in this.operations) {
        x.Initialize();

        // ドラッグの開始終了は他の図形も止めるため、こちらのイベント発火も合わせて行う。
        x.BeginDrag += new EventHandler(operation_BeginDrag);
        x.EndDrag += new EventHandler(operation_EndDrag);
      }

      this.initialized = true;
    }

    public void Uninitialize()
    {
      foreach (var x in this.operations) {
        x.Uninitialize();
        x.BeginDrag -= new EventHandler(operation_BeginDrag);
        x.EndDrag -= new EventHandler(operation_EndDrag);
      }

      this.initialized = false;
    }

    public bool MouseDown(object _sender, MouseEventArgs _e)
    {
      // Only the left button selects a label; other buttons report unhandled so the caller can
      // route them elsewhere.
      if (_e.Button != MouseButtons.Left) {
        return false;
      }

      // 他のオペレーションに優先して文字をクリック可能とするためここでクリックされた文字を拾う。
      // クリック対象となる文字の判定は各オペレーションに任せる。
      foreach (IMeasurementResult result in this.document.Results) {

        // 同じ文字を他の図形が持つことはないため、2重に判定されることはない。
        var operated = false;
        foreach (var op in this.operations) {
          if (op.IsOperateTarget(result)) {
            // Example: with results A then B, if op1 claims A but its MouseDown returns false, the
            // loop moves on to B instead of trying other operations on A.
            operated = op.MouseDown(result, _e);
            break;
          }
        }
        if (operated) {
          return true;
        }
      }
      return false;
    }

    public bool MouseUp(object _sender, MouseEventArgs _e)
    {
      // 通常のラベル移動はドラッグ中も含めて各オペレーションに移譲する。
      foreach (var op in this.operations) {
        // Every operation sees the release in list order until one returns true; there is no
        // target test here, so each operation decides by itself whether the release is its own.
        if (op.MouseUp(_sender, _e)) {
          return true;
        }
      }
      return false;
    }

    public bool MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
    {
      // ドラッグ時であれば、ドラッグ中のオペレーションが実行される。
      if (this.dragOperation != null) {
        // Skips the result scan entirely, so the dragged label keeps following the cursor even
        // when the pointer is no longer over it.
        dragOperation.MouseMoveOnDragging(_e, ref _cursor);
        return true;
      }

      // マウスカーソルの形状を決めて返す
      foreach (IMeasurementResult result in this.document.Results) {

        var operated = false;
        foreach (var op in this.operations) {
          if (op.IsOperateTarget(result)) {
            operated = op.MouseMove(result, _e, ref _cursor);
            break;
          }
        }
        if (operated) {
          return true;
        }
      }

      return false;
    }

    public bool MouseWheel(object _sender, MouseEventArgs _e)
    {
      return false;
    }

    public bool MouseEnter(object _sender, EventArgs _e)
    {
      return false;
    }

    public bool MouseLeave(object _sender, EventArgs _e)
    {
      return false;
    }
    #endregion

    void operation_BeginDrag(object sender, EventArgs e)
    {
      // The sender is cast to the label operation interface, which throws if it is of any other
      // type.
      this.dragOperation = (IExtendProfileLabelEdittingOperation)sender;

      if (this.BeginDrag != null) {
        this.BeginDrag(this, e);
      }
    }

    void operation_EndDrag(object sender, EventArgs e)
    {
      // An EndDrag from an operation other than the current dragger is ignored, so it cannot clear
      // another operation's drag or raise EndDrag twice.
      if (this.dragOperation != sender) {
        return;
      }

      this.dragOperation = null;
      if (this.EndDrag != null) {
        this.EndDrag(this, e);
      }
    }
  }
}
