/*
 * Lets the user place up to maxPointCount reference points on a 2D height view for level
 * correction, and draws each point as a rectangle model. A pending rectangle (currentRect) is
 * handed to D2PointOperation, which receives every mouse event. When it raises Pointed, a fixed
 * copy is added to the list and a new pending one replaces it until the limit is reached, then
 * PointsChanged is raised. Placed rectangles are in the control's model manager only between
 * Initialize and Uninitialize. Once the limit is reached, a left click on a placed rectangle lifts
 * it back out so it can be moved again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
  internal class D2LevelCorrectionOperation : ID2ViewerControlOperation, ILevelCorrectionOperation
  {
    /// <summary>
    /// True between Initialize and Uninitialize; decides whether rectangle changes are pushed into
    /// the model manager and whether Render is called.
    /// </summary>
    private bool initialized;
    private D2ViewerCtrl control;
    /// <summary>
    /// The initializer value 3 is always overwritten by the constructor argument.
    /// </summary>
    private readonly int maxPointCount = 3;
    private List<D2LevelCorrectionRectangle> rectangles = new List<D2LevelCorrectionRectangle>();
    /// <summary>
    /// Pending rectangle that follows the pointing; null means the list is full and no further
    /// point can be placed.
    /// </summary>
    private D2LevelCorrectionRectangle currentRect;
    private int peekSize = 1;
    private D2PointOperation pointOperation;

    private const int PeakRectangleLineWidth = 2;   // 範囲指定線の線幅（ドット）

    private static readonly Size AnnotationOffset = new Size(10, 10);
    /// <summary>
    /// New pending rectangles start at negative image coordinates until the user points somewhere.
    /// </summary>
    private static readonly Point DefaultPoint = new Point(-200, -200);
    private D2HeightAnnotationOperation annotationOperation;

    public D2LevelCorrectionOperation(
      D2ViewerCtrl control, ID2ViewerControlRenderer renderer, int maxPointCount,
      MeasurementResultLabelSetting setting, bool maskEnable)
    {
      this.control = control;
      this.maxPointCount = maxPointCount;
      this.currentRect = null;

      this.annotationOperation = new D2HeightAnnotationOperation(this.control, setting, AnnotationOffset);

      // currentRect is still null here, so the point operation starts with no mark until
      // SetInitValue, Points or ResetPoints assigns one.
      this.pointOperation = new D2PointOperation(this.control, renderer, this.annotationOperation, this.currentRect);
      this.pointOperation.MaskEnable = maskEnable;
    }

    public void Dispose()
    {
      // Uninitialize runs first, while control is still set, so placed rectangles are removed from
      // the model manager before the reference is dropped.
      if (this.initialized)
      {
        this.Uninitialize();
      }

      this.control = null;
      this.rectangles.Clear();
      if (this.currentRect != null)
      {
        this.currentRect = null;
      }
      if (this.pointOperation != null)
      {
        this.pointOperation.Dispose();
        this.pointOperation = null;
      }
      if (this.annotationOperation != null)
      {
        this.annotationOperation.Dispose();
        this.annotationOperation = null;
      }
    }

    public event EventHandler PointsChanged;

    public int PeekSize
    {
      // Applies the new size to every placed rectangle and to the pending one; re-renders only
      // when initialized, since before that the rectangles are not in the model manager.
      set
      {
        this.peekSize = value;
        foreach (var rect in this.rectangles)
          rect.PeekSize = this.peekSize;
        if (this.currentRect != null)
          this.currentRect.PeekSize = this.peekSize;
        if (this.initialized)
          this.control.Render();
      }
    }
    public Point[] Points
    {
      get
      {
        // Locations come back in placement order.
        Point[] points = new Point[this.rectangles.Count];
        for (int i = 0; i < points.Length; i++)
          points[i] = rectangles[i].Location;
        return points;
      }
      set
      {
        // Old rectangles are removed from the model manager even when not initialized.
        foreach (var rect in this.rectangles)
          this.control.InnerControl.D2ModelManager.Remove(rect);
        this.rectangles.Clear();
        foreach (var pt in value)
        {
          var rect = this.CreateRectangle(pt);
          this.rectangles.Add(rect);
        }
        // With a limit of 3, assigning three points drops the pending rectangle, while assigning
        // two keeps it or creates one at DefaultPoint; more points than the limit are all kept.
        if (this.PointCount >= this.maxPointCount)
        {
          if (this.currentRect != null)
          {
            // 規定数になったので currentRect を消す
            this.pointOperation.PointMark = null;
            this.currentRect = null;
          }
        }
        else
        {
          // 規定数に達していないので、currentRect は必須
          if (this.currentRect == null)
          {
            this.currentRect = this.CreateRectangle(DefaultPoint);
            this.pointOperation.PointMark = this.currentRect;
          }
        }
        if (this.initialized)
        {
          // 初期化（Initialize）済みだったら Model を追加して描画する
          foreach (var rect in this.rectangles)
            this.control.InnerControl.D2ModelManager.Add(rect);
          this.control.Render();
        }
      }
    }
    public int PointCount { get { return this.rectangles.Count; } }

    public Calibration GCalibration
    {
      set { this.annotationOperation.GCalibration = value; }
    }

    /// <summary>
    /// Repeated calls do nothing; the Pointed handler is attached before the point operation
    /// starts, and only placed rectangles are added here, not the pending one.
    /// </summary>
    public void Initialize()
    {
      if (this.initialized == true)
        return;

      this.initialized = true;
      foreach (var rect in this.rectangles)
        this.control.InnerControl.D2ModelManager.Add(rect);
      this.pointOperation.Pointed += this.pointOperation_Pointed;
      this.pointOperation.Initialize();
    }
    public void Uninitialize()
    {
      if (this.initialized == false)
        return;

      this.initialized = false;

      this.pointOperation.Pointed -= this.pointOperation_Pointed;
      this.pointOperation.Uninitialize();

      foreach (var rect in this.rectangles)
        this.control.InnerControl.D2ModelManager.Remove(rect);
    }

    public void MouseDownOnModel(object sender, D2MouseEventArgs e)
    {
      // Lifting is only possible when there is no pending rectangle, that is, when the limit is
      // reached; the first rectangle containing the click becomes pending again, which drops the
      // count below the limit.
      if ((e.Button & MouseButtons.Left) > 0 && this.currentRect == null)
      {
        // 左クリックで既存の PointMark をとれるようにする
        Point pt = new Point(e.ImageX, e.ImageY);
        foreach (var rect in this.rectangles)
        {
          if (rect.IsInclude(pt))
          {
            this.control.InnerControl.D2ModelManager.Remove(rect);
            this.rectangles.Remove(rect);
            this.currentRect = rect;
            this.pointOperation.PointMark = this.currentRect;
            Cursor.Current = Cursors.Hand;
            // Returns right after changing the list, so the enumeration does not continue and the
            // click is not forwarded to the point operation.
            return;
          }
        }
      }
      this.pointOperation.MouseDownOnModel(sender, e);
    }

    public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
    {
      if (this.currentRect != null)
      {
        if (this.rectangles.Contains(this.currentRect))
        {
          Cursor.Current = Cursors.Hand;
        }
      }
      else
      {
        // 現在の Point が、既存の PointMark にあたっているかどうか判定する
        Point pt = new Point(e.ImageX, e.ImageY);
        foreach (var rect in this.rectangles)
        {
          if (rect.IsInclude(pt))
          {
            Cursor.Current = Cursors.Hand;
            break;
          }
        }
      }
      this.pointOperation.MouseMoveOnModel(sender, e);
    }

    public void MouseUpOnModel(object sender, D2MouseEventArgs e)
    {
      this.pointOperation.MouseUpOnModel(sender, e);
    }

    public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
    {
      this.pointOperation.MouseWheelOnModel(sender, e);
    }

    public void MouseEnterOnModel(object sender, EventArgs e)
    {
      this.pointOperation.MouseEnterOnModel(sender, e);
    }

    public void MouseLeaveOnModel(object sender, EventArgs e)
    {
      this.pointOperation.MouseLeaveOnModel(sender, e);
    }

    /// <summary>
    /// Neither touches the model manager nor renders; peekSize is stored before the rectangles are
    /// created so they get the new size. PointMark is assigned even when it is null.
    /// </summary>
    public void SetInitValue(int peekSize, Point[] points)
    {
      this.rectangles.Clear();
      this.peekSize = peekSize;
      if (points != null)
      {
        foreach (var pt in points)
        {
          var rect = this.CreateRectangle(pt);
          this.rectangles.Add(rect);
        }
      }
      if (this.PointCount < this.maxPointCount)
      {
        // currentRect は必須
        this.currentRect = this.CreateRectangle(DefaultPoint);
      }
      else
      {
        // 規定数になったので currentRect を消す
        this.currentRect = null;
      }
      this.pointOperation.PointMark = this.currentRect;
    }
    /// <summary>
    /// Clears all placed points but keeps an existing pending rectangle where it is; Render sits in
    /// finally so the view refreshes even if removal throws.
    /// </summary>
    public void ResetPoints()
    {
      if (this.initialized)
      {
        try
        {
          // コントロールから現在表示中の図形を消す
          foreach (var rect in this.rectangles)
            this.control.InnerControl.D2ModelManager.Remove(rect);
          this.rectangles.Clear();
          if (this.currentRect == null)
          {
            this.currentRect = this.CreateRectangle(DefaultPoint);
            this.pointOperation.PointMark = this.currentRect;
          }
        }
        finally
        {
          this.control.Render();
        }
      }
      else
      {
        this.rectangles.Clear();
        if (this.currentRect == null)
        {
          this.currentRect = this.CreateRectangle(DefaultPoint);
          this.pointOperation.PointMark = this.currentRect;
        }
      }
    }

    private void pointOperation_Pointed(object sender, EventArgs e)
    {
      // Runs only while initialized, because the handler is attached only then, so the new
      // rectangle can go straight into the model manager.
      if (this.currentRect == null) return;
      // The fixed rectangle copies the pending location, and the next pending rectangle starts at
      // that same spot; with a limit of 3, the third point sets currentRect and PointMark to null.
      var newRect = this.CreateRectangle(this.currentRect.Location);
      this.rectangles.Add(newRect);
      this.control.InnerControl.D2ModelManager.Add(newRect);

      // 規定数のポイントに達したら currentRect を消す
      if (this.PointCount < this.maxPointCount)
        this.currentRect = this.CreateRectangle(newRect.Location);
      else
        this.currentRect = null;
      this.pointOperation.PointMark = this.currentRect;

      if (this.PointsChanged != null)
        this.PointsChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// The 2-dot line width is scaled for the display through M3DApplicationScale.
    /// </summary>
    private D2LevelCorrectionRectangle CreateRectangle(Point location)
    {
      return new D2LevelCorrectionRectangle()
      {
        PeekSize = this.peekSize,
        Location = location,
        LineWidth = M3DApplicationScale.GetLineDrawingWidthF(PeakRectangleLineWidth)
      };
    }
  }
}
