/*
 * Lets the user place three square sample marks on a 2D image viewer by clicking, then move them
 * by dragging. Mouse input not used for the marks goes to a magnify operation and a height
 * annotation operation. Each mark is added to the viewer's model manager, and its side is the peek
 * size times the editing ratio, rounded up. AddedPoint fires after each mark placed by a click.
 * SetInitValue raises no event and does not call Render.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.ViewerModel;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
	internal class LevelCorrectionSampleDataOperation : ID2ViewerControlOperation
	{
		/// <summary>
		/// Marks are only added while fewer than this many exist. Dragging and the hand cursor are
		/// only active once exactly this many exist.
		/// </summary>
		private const int RectCount = 3;
		private static readonly Size AnnotationOffset = new Size(10, 10);
		private const int PeakRectangleLineWidth = 2;


		private D2ViewerCtrl control;
		private int iPeekSize = 1;
		private Point ptDownImage = new Point();
		private Point ptDown = new Point();
		private List<D2LevelCorrectionRectangle> rectangles = new List<D2LevelCorrectionRectangle>();
		/// <summary>
		/// Mark grabbed by a left press once all marks are placed. While it is set, presses skip
		/// the magnify operation and moves drag the mark.
		/// </summary>
		private D2LevelCorrectionRectangle drugTarget;

		private double edittingRatio = 1.0f;
		private D2MagnifyOperation magnifyOperation;
		private D2HeightAnnotationOperation annotationOperation;

		public event EventHandler AddedPoint;
		
		
		public LevelCorrectionSampleDataOperation(D2ViewerCtrl _control, double _edittingRatio)
		{
			this.control = _control;
			edittingRatio = _edittingRatio;

			// 拡大操作
			magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(control);
			// アノテーション操作
			annotationOperation = new D2HeightAnnotationOperation(control, AnnotationOffset);
		}

		public int PeekSize
		{
			get { return iPeekSize; }
			set
			{
				iPeekSize = value;

				if (rectangles.Count > 0)
				{
					foreach (D2LevelCorrectionRectangle rect in rectangles)
					{
						// Side of each mark; e.g. peek size 5 with ratio 0.5 gives
						// Math.Ceiling(2.5) = 3.
						rect.PeekSize = (int) Math.Ceiling(iPeekSize * edittingRatio);
					}
					control.Render();
				}
			}
		}

		public Point[] Points
		{
			get
			{
				// Returns null, not an empty array, when no marks exist.
				Point[] pts = null;
				if (rectangles.Count > 0)
				{
					pts = new Point[rectangles.Count];
					for (int i = 0; i < pts.Length; i++)
					{
						pts[i] = rectangles[i].Location;
					}
				}
				return pts;
			}
		}

		public int PointCount
		{
			get { return rectangles.Count; }
		}

		public void SetInitValue(int peekSize, Point[] points)
		{
			if (rectangles.Count > 0)
			{
				// Removes the old marks from the viewer's model manager as well as from the list.
				ResetPoints();
			}

			iPeekSize = peekSize;

			// A null or empty list leaves no marks, and the new peek size is kept for later
			// clicks.
			if (points == null
				|| points.Length == 0)
			{
				return;
			}

			int ps = (int)Math.Ceiling(iPeekSize * edittingRatio);
			foreach (Point p in points)
			{
				D2LevelCorrectionRectangle rect = new D2LevelCorrectionRectangle();
				rect.PeekSize = ps;
				rect.Location = p;
				rect.LineWidth = PeakRectangleLineWidth;

				control.InnerControl.D2ModelManager.Add(rect);
				rectangles.Add(rect);
			}
		}

		public MiraTo.D3Measurement.Calibration GCalibration
		{
			set { annotationOperation.GCalibration = value; }
		}


		#region ID2ViewerControlOperation メンバ

		public void Dispose()
		{
			this.control = null;

			magnifyOperation.Dispose();
			magnifyOperation = null;

			annotationOperation.Dispose();
			annotationOperation = null;

			AddedPoint = null;
		}

		public void Initialize()
		{
			annotationOperation.Initialize();
		}

		public void Uninitialize()
		{
			annotationOperation.Uninitialize();
		}

		public void MouseDownOnModel(object sender, D2MouseEventArgs e)
		{
			// The screen point decides click versus drag on release; the image point is where a
			// new mark goes.
			ptDown = new Point(e.X, e.Y);
			ptDownImage = new Point( e.ImageX, e.ImageY );
            if ((e.Button & MouseButtons.Left) != MouseButtons.None
                && rectangles.Count == RectCount)
            {
                foreach(var rect in rectangles)
                {
                    // When marks overlap, the first mark containing the press point wins.
                    if (rect.IsInclude(ptDownImage))
                    {
                        drugTarget = rect;
                        break;
                    }                    
                }
            }

            if (drugTarget == null)
			{
				// 拡大操作
				magnifyOperation.MouseDownOnModel(sender, e);
            }
        }

		public void MouseUpOnModel(object sender, D2MouseEventArgs e)
		{
			if(magnifyOperation.IsDragging)
			{
				// 拡大操作
				magnifyOperation.MouseUpOnModel(sender, e);
            }
            else if ((e.Button & MouseButtons.Left) != MouseButtons.None)
            {
                if (rectangles.Count < RectCount)
                {
                    // A release within 10 screen pixels of the press on both axes counts as a
                    // click. E.g. press (100,100) and release (109,95) adds a mark; release
                    // (110,100) does not.
                    if (Math.Abs(ptDown.X - e.X) < 10
                    && Math.Abs(ptDown.Y - e.Y) < 10)
                    {
                        D2LevelCorrectionRectangle rect = new D2LevelCorrectionRectangle();
                        rect.PeekSize = (int)Math.Ceiling(iPeekSize * edittingRatio);
                        rect.Location = ptDownImage;
                        rect.LineWidth = PeakRectangleLineWidth;

                        control.InnerControl.D2ModelManager.Add(rect);
                        rectangles.Add(rect);
                        control.Render();
                        if (AddedPoint != null)
                        {
                            AddedPoint(this, EventArgs.Empty);            
                        }
                    }
                }
                else if (drugTarget != null)
                {                    
                    // The mark is placed at the release point in image coordinates.
                    drugTarget.Location = new Point(e.ImageX, e.ImageY);
                    drugTarget = null;
                    control.Render();
                }
            }
        }

		public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
		{
			Point pt = new Point(e.ImageX, e.ImageY);
            if ((e.Button & MouseButtons.Left) != MouseButtons.None
                && drugTarget != null)
            {
                drugTarget.Location = pt;
            }

            // The hand cursor shows over a mark only once all marks are placed, which is when they
            // can be dragged.
            if (rectangles.Count == RectCount)
            {
                foreach (var rect in rectangles)
                {
                    if (rect.IsInclude(pt))
                    {
                        Cursor.Current = Cursors.Hand;
                        break;
                    }
                }
            }

			// 拡大操作
			magnifyOperation.MouseMoveOnModel(sender, e);

			// アノテーション操作
			annotationOperation.MouseMoveOnModel(sender, e);
			// Redrawn on every move so the dragged mark and the annotation follow the pointer.
			control.Render();
		}

		public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
		{
			// 拡大操作
			magnifyOperation.MouseWheelOnModel(sender, e);
		}

		public void MouseEnterOnModel(object sender, EventArgs e)
		{
			// アノテーション操作
			annotationOperation.MouseEnterOnModel(sender, e);
			control.Render();
		}

		public void MouseLeaveOnModel(object sender, EventArgs e)
		{
			// アノテーション操作
			annotationOperation.MouseLeaveOnModel(sender, e);
			control.Render();
		}

		#endregion


		/// <summary>
		/// Removes each mark from the model manager before clearing the list; the peek size and the
		/// annotation are unchanged.
		/// </summary>
		public void ResetPoints()
		{
			// 追加されているピークを全て削除
			foreach (D2LevelCorrectionRectangle rect in rectangles)
			{
				control.InnerControl.D2ModelManager.Remove(rect);
			}
			rectangles.Clear();
		}
	}

	/// <summary>
	/// Square mark wrapping a solid outlined D2Rectangle, whose region is rebuilt from the centre
	/// point and the side whenever either one changes.
	/// </summary>
	internal class D2LevelCorrectionRectangle : ID2PointMark, ID2Model
	{
		private D2Rectangle rect;
		private int iPeekSize;
		private Point location;

		public D2LevelCorrectionRectangle()
		{
			rect = new D2Rectangle() { IsDrawOuterLine = true };
			rect.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			iPeekSize = 1;
		}

		public bool Enabled
		{
			get { return rect.Enabled; }
			set { rect.Enabled = value; }
		}

		/// <summary>
		/// Write-only. Setting it before Location builds the square around (0,0) until Location is
		/// set.
		/// </summary>
		public int PeekSize
		{
			set
			{
				iPeekSize = value;
				SetRectangle(this.location, iPeekSize);
			}
		}

		public Point Location
		{
			get
			{
				return this.location;
			}
			set
			{
				this.location = value;
				SetRectangle(this.location, iPeekSize);
			}
		}
	  
		public Color Color
		{
			set { rect.Color = value; }
		}

		public float LineWidth
		{
			set { rect.Width = value; }
		}

		public void Draw(Graphics g, Rectangle clipRect)
		{
			rect.Draw(g, clipRect);
		}

		public void SetPoint(Point point)
		{
			this.Location = point;
		}

        /// <summary>
        /// Tests the point against the region's bounds with all four edges inclusive.
        /// </summary>
        public bool IsInclude(Point pt)
        {
            Rectangle r = rect.Roi.Bounds;

            if (r.Left <= pt.X && pt.X <= r.Right
                && r.Top <= pt.Y && pt.Y <= r.Bottom)

            {
                return true;
            }

            return false;
        }

		private void SetRectangle(Point location, int iPeekSize)
		{
			// Centres the square on location using integer division. Side 5 at (100,50) gives left
			// 98 and top 48. An even side 4 gives left 98, putting two pixels left of the centre
			// and one to the right.
			int left = location.X - (int)(iPeekSize / 2);
			int top = location.Y - (int)(iPeekSize / 2);

			rect.Roi = new RectangleRoi(left, top, iPeekSize, iPeekSize);
		}
	}
}
