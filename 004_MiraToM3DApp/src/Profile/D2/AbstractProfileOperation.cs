/*
 * Base class for the 2D profile measurement operations on a viewer control. It holds the document,
 * the viewer control, one D2ProfileLine being edited and a magnify helper. Subclasses handle mouse
 * down, up and move, initialization and adding or removing results, and use the protected helpers
 * here for the shared work. Pick and CheckNearby hit-test the mouse against a line. MoveStart,
 * MoveEnd and Move build moved ROI copies pulled back into the valid bounds through GetProtruded.
 * The Fire methods raise events, and the result events fire only when both ends of the ROI lie
 * inside those bounds. Dispose unhooks and disposes the line and the magnify helper, then clears
 * every event's subscribers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Profile.D2
{
	using LinearFunction = MiraTo.D2Model.LinearFunction;

	/// <summary>
	/// 断面計測操作クラスの基底クラスです。
	/// </summary>
	abstract class AbstractProfileOperation : ID2ProfileOperation, ID2ViewerControlOperation, IDisposable
	{
		#region FIELDS

		/// <summary>
		/// 該当データ。
		/// </summary>
		protected D3MeasurementDocument document = null;

		/// <summary>
		/// 表示コントロール。
		/// </summary>
		protected D2ViewerCtrl control = null;

		/// <summary>
		/// 断面計測線
		/// </summary>
		protected D2ProfileLine drawingMeasureLine = null;

		/// <summary>
		/// 選択結果
		/// </summary>
		private ProfileResult selectedResult = null;

		/// <summary>
		/// マウス操作を拡大する操作。
		/// </summary>
		protected D2MagnifyOperation magnifyOperation = null;

		/// <summary>
		/// 自動追加フラグ
		/// </summary>
		protected bool bAutoAdd = false;

		/// <summary>
		/// 近傍点の判定スケール
		/// </summary>
		private static readonly Size NearSize = new Size(5, 5);
		#endregion

		#region プロパティ、イベント

		/// <summary>
		/// Starts as Free; this class only stores and returns the value through Mode and never
		/// reads it itself.
		/// </summary>
		private ProfileEditMode enmProfEidtMode = ProfileEditMode.Free;

		/// <summary>
		/// 測定操作のサブモードを取得または設定します。
		/// </summary>
		public ProfileEditMode Mode
		{
			get { return this.enmProfEidtMode; }
			set { this.enmProfEidtMode = value; }
		}

		#endregion
		#region CONSTRUCTORS

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		protected AbstractProfileOperation(
			D3MeasurementDocument _document, D2ViewerCtrl _control,
			bool _isParallelLines, IProfileLineCursorCollection _profileLineCursors)
		{
			// 当該データへの参照を設定します。
			document = _document;

			// モニタリング用の表示コントロールへの参照を設定します。
			control = _control;

			// 計測用要素を初期化します。
			drawingMeasureLine = new D2ProfileLine(_isParallelLines, _document.Data.ModelData.ImageSize, _profileLineCursors);
			// The line starts disabled, so CurrentResult returns null and Pick returns None until
			// something sets VisibleDrawingRoi or Enabled to true.
			drawingMeasureLine.Enabled = false;
			drawingMeasureLine.VisibleCursor = false;
			drawingMeasureLine.Unclip = true;

			// 計測用要素のイベントをフックします。
			drawingMeasureLine.EnabledChagned += new EventHandler(drawingMeasureLine_EnabledChagned);
			drawingMeasureLine.SelectChanged += new EventHandler(drawingMeasureLine_SelectChagned);

			// 拡大操作を生成する。
			magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(_control);
		}

		#endregion
		#region METHODS

		/// <summary>
		/// 初期化します。
		/// </summary>
		public abstract void Initialize();

		/// <summary>
		/// 終了化します。
		/// </summary>
		public abstract void Uninitialize();

		/// <summary>
		/// 装飾物が選択されている際のキャンセルを行います。
		/// </summary>
		public abstract void CancelRoi();

		/// <summary>
		/// モデル上でマウスボタンが押された際の処理を行います。
		/// </summary>
		public abstract void MouseDownOnModel(object sender, D2MouseEventArgs e);

		/// <summary>
		/// モデル上でマウスボタンが離された際の処理を行います。
		/// </summary>
		public abstract void MouseUpOnModel(object sender, D2MouseEventArgs e);

		/// <summary>
		/// モデル上でマウスが移動した際の処理を行います。
		/// </summary>
		public abstract void MouseMoveOnModel(object sender, D2MouseEventArgs e);
		#endregion

		/// <summary>
		/// リソースを解放します。
		/// </summary>
		public virtual void Dispose()
		{
			// 当該データへの参照を解除します。
			document = null;

			// モニタリング用の表示コントロールへの参照を解除します。
			control = null;

			// 計測線のイベントフックを解除します。
			drawingMeasureLine.EnabledChagned -= new EventHandler(drawingMeasureLine_EnabledChagned);
			// Removing a newly created delegate works because delegates compare equal by target
			// and method, so this detaches the handler added in the constructor.
			drawingMeasureLine.SelectChanged -= new EventHandler(drawingMeasureLine_SelectChagned);

			// 計測線を初期化します。
			drawingMeasureLine.Dispose();
			// The line is disposed only after its handlers are removed.
			drawingMeasureLine = null;

			// 拡大操作の解放。
			magnifyOperation.Dispose();
			magnifyOperation = null;

			// イベントをクリアーにします。
			CurrentResultChanged = null;
			// Assigning null to each event field drops all of its subscribers, so no outside
			// handler runs for this operation after disposal.
			CurrentResultFixed = null;
			CurrentResultMoved = null;
			SelectedResult = null;
			DrawingRoi = null;
			RedrawingRoi = null;
			CancelDrawingRoi = null;
			AddResultAuto = null;
			MeasuringRoiPropertyChanged = null;
			EditFinished = null;
		}

		#region プロパティ

		/// <summary>
		/// 測定ラインのイベントハンドラを取得または設定します。
		/// </summary>
		public event ResultFixedEventHandler CurrentResultFixed;

		/// <summary>
		/// 現在の結果が移動された際に生じるイベントです。
		/// </summary>
		public event EventHandler CurrentResultMoved;

		/// <summary>
		/// 選択された結果が変更された際に生じるイベントです。
		/// </summary>
		public event EventHandler SelectedResult;

		/// <summary>
		/// 描画ラインが描画された際に生じるイベントです。
		/// </summary>
		public event EventHandler DrawingRoi;

		/// <summary>
		/// 描画ラインを再描画する際に生じるイベントです。
		/// </summary>
		public event EventHandler RedrawingRoi;

		/// <summary>
		/// 描画ラインの描画がキャンセルされた際に生じるイベントです。
		/// </summary>
		public event EventHandler CancelDrawingRoi;

		/// <summary>
		/// 自動追加フラグがTrueになった際に生じる
		/// </summary>
		public event EventHandler AddResultAuto;

		/// <summary>
		/// 現在の結果が変更された際に生じるイベントです。
		/// </summary>
		public event EventHandler CurrentResultChanged;

		/// <summary>
		/// 測定ラインの状態が変更された時に起こるイベント
		/// </summary>
		public event EventHandler MeasuringRoiPropertyChanged;

		/// <summary>
		/// 座標点・ＲＯＩの編集操作が終了した際に生じるイベントです。
		/// 操作操作が終了した際に、Outerがキー入力モードに
		// 移行した際には生じず、濃度表示モードに移行した際に生じます。
		/// </summary>
		public event EventHandler EditFinished;
		#endregion

		#region メソッド

		/// <summary>
		/// 計測ラインを描画するかどうかを表すブール値を取得または設定します。
		/// </summary>
		public bool VisibleDrawingRoi
		{
			// Enabled also gates CurrentResult and Pick, so hiding the line makes both report
			// nothing.
			get { return this.drawingMeasureLine.Enabled; }
			set { this.drawingMeasureLine.Enabled = value; }
		}

		/// <summary>
		/// 計測ラインが選択中かどうかを表すブール値を取得または設定します。
		/// </summary>
		public bool SelectDrawingRoi
		{
			// FireRedrawingRoi sets this to true before raising RedrawingRoi.
			get { return this.drawingMeasureLine.Select; }
			set { this.drawingMeasureLine.Select = value; }
		}

		/// <summary>
		/// 現在測定中の結果を取得または設定します。
		/// </summary>
		public virtual ProfileResult CurrentResult
		{
			get
			{
				ProfileResult result = null;
				// Returns null while the line is disabled, even if the line still holds an earlier
				// result.
				if (this.drawingMeasureLine.Enabled)
				{
					result = this.drawingMeasureLine.ProfileResult;
				}

				return result;
			}

			set
			{
				// A null value is ignored, so this setter cannot clear the line's result; the
				// previous result stays in place.
				if (value != null)
				{
					this.drawingMeasureLine.ProfileResult = value;
				}
			}
		}

		/// <summary>
		/// The line's single ROI; CurrentRois gives the full array that Pick reads when parallel
		/// lines are drawn.
		/// </summary>
		public ProfileLineRoi CurrentRoi
		{
			get { return drawingMeasureLine.Roi; }
			set { drawingMeasureLine.Roi = value; }
		}

		public ProfileLineRoi[] CurrentRois
		{
			get { return drawingMeasureLine.Rois; }
		}

		/// <summary>
		/// 選択された断面計測結果を取得します。
		/// </summary>
		public ProfileResult SelectedProfileResult
		{
			// Written only by FireSelectedResult, which stores the value before raising
			// SelectedResult.
			get { return this.selectedResult; }
		}

		/// <summary>
		/// ActiveDocument内の測定値のうち表示対象の結果を取得します。
		/// </summary>
		public virtual ProfileResult[] MeasuringResults
		{
			// The base class has no results to show and returns null; subclasses override this to
			// supply them.
			get { return null; }
		}

		/// <summary>
		/// 平行線描画モードで描画する線の数を指定します。
		/// </summary>
		public int LineCount
		{
			set
			{
				// Write-only and forwarded straight to the line, which uses it in parallel-line
				// drawing.
				drawingMeasureLine.LineCount = value;
			}
		}

		/// <summary>
		/// 自動追加フラグ
		/// </summary>
		public bool AutoAdd
		{
			// Write-only; subclasses read the bAutoAdd field directly.
			set { bAutoAdd = value; }
		}

		#endregion
		#region METHODS

		/// <summary>
		/// <seealso cref="MiraTo.D3Viewer.Core.OnMouseWheel(D2MouseEventArgs)"/>
		/// </summary>
		public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
		{
			// Wheel input zooms through the magnify helper, whatever state the subclass's mouse
			// handling is in.
			this.magnifyOperation.MouseWheelOnModel(sender, e);
		}

		/// <summary>
		/// <seealso cref="MiraTo.D3Viewer.Core.OnMouseEnter(EventArgs)"/>
		/// </summary>
		public void MouseEnterOnModel(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// <seealso cref="MiraTo.D3Viewer.Core.OnMouseLeave(EventArgs)"/>
		/// </summary>
		public void MouseLeaveOnModel(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// 近傍点の判定LineRoi
		/// </summary>
		protected Size MagnifiedNearSize
		{
			// Turns the fixed 5x5 screen tolerance into image pixels by dividing by the current
			// magnification and rounding up. For example, magnification 2 gives 5/2 = 2.5, rounded
			// to 3x3, and magnification 0.5 gives 10x10.
			get { return new Size((int)Math.Ceiling(NearSize.Width / this.control.InnerControl.Magnification), (int)Math.Ceiling(NearSize.Height / this.control.InnerControl.Magnification)); }
		}

		/// <summary>
		/// クリップ状態
		/// </summary>
		protected bool IsD2Clip
		{
			// Counts as clipped only when the control's clipping is on and at least one of the X
			// or Y clip flags is set.
			get { return (this.control.Clipping && (this.document.Data.ApplicationData.ClippingData.ClipX || this.document.Data.ApplicationData.ClippingData.ClipY)); }
		}

		/// <summary>
		/// 2D表示上の有効な Range プロパティ の値を取得します。
		/// </summary>
		protected Rectangle D2ValidBounds
		{
			get
			{
				if (this.IsD2Clip)
				{
					// When clipped, points are valid only inside the application's view bounds.
					return document.Data.ApplicationData.ViewBounds;
				}
				else
				{
					// The width and height are the image size minus one, so Right and Bottom equal
					// the last pixel index. For a 640x480 image, Right is 639 and Bottom is 479,
					// and IsInImage treats both as inclusive.
					return new Rectangle(0, 0, document.Data.ModelData.ImageWidth - 1, document.Data.ModelData.ImageHeight - 1);
				}
			}
		}

		/// <summary>
		/// Empty hook that subclasses may override.
		/// </summary>
		public virtual void NewBaseLine()
		{
		}

		/// <summary>
		/// Empty hook that subclasses may override.
		/// </summary>
		public virtual void EraseCursorLine()
		{
		}

		/// <summary>
		/// 近傍点の判定を行います。
		/// </summary>
		/// <param name="_point">判定処理の対象とする点を表すPoint構造体。</param>
		/// <param name="_roi">判定処理の対象とする形状を表すLineRoi。</param>
		/// <returns></returns>
		protected bool CheckNearby(Point _point, LineRoi _roi)
		{
			// Tests the start, then the end, then the body, so on a line shorter than the
			// tolerance the start wins. Endpoints show the Hand cursor and the body shows SizeAll.
			Size magnifiedNearSize = this.MagnifiedNearSize;
			Boolean bChanged = false;

			if (_roi.IsNearStart(_point, magnifiedNearSize))
			{
				System.Windows.Forms.Cursor.Current = Cursors.Hand;
				bChanged = true;
			}
			else if (_roi.IsNearEnd(_point, magnifiedNearSize))
			{
				System.Windows.Forms.Cursor.Current = Cursors.Hand;
				bChanged = true;
			}
			else if (_roi.IsNear(_point, magnifiedNearSize))
			{
				System.Windows.Forms.Cursor.Current = Cursors.SizeAll;
				bChanged = true;
			}

			return bChanged;
		}

		/// <summary>
		/// 近傍点の判定を行います。
		/// </summary>
		/// <param name="_point">判定処理の対象とする点を表すPoint構造体。</param>
		/// <returns></returns>
		protected bool CheckNearbyDrawingRoi(Point _point)
		{
			// Passes true so the mouse cursor follows the hit.
			return CheckNearby(_point, drawingMeasureLine, true);
		}

		/// <summary>
		/// 近傍点の判定を行います。
		/// </summary>
		/// <param name="_point">判定処理の対象とする点を表すPoint構造体。</param>
		/// <param name="line"></param>
		/// <returns></returns>
		protected bool CheckNearby(Point _point, D2ProfileLine line, bool _changeCursor)
		{
			Boolean bChanged = false;
			// Pick returns None for a disabled line, so a disabled line never counts as a hit
			// here.
			var pickedLoc = this.Pick(_point, line);
			switch (pickedLoc)
			{
				case PickedRoiLocation.Start:
				case PickedRoiLocation.End:
					// With _changeCursor false only the hit is reported, which is how
					// CheckNearResults scans stored results without touching the cursor.
					if (_changeCursor)
					{
						System.Windows.Forms.Cursor.Current = Cursors.Hand;
					}
					bChanged = true;
					break;
				case PickedRoiLocation.Roi:
					if (_changeCursor)
					{
						System.Windows.Forms.Cursor.Current = Cursors.SizeAll;
					}
					bChanged = true;
					break;
				default:
					break;
			}

			return bChanged;
		}

		/// <summary>
		/// 近傍点の判定を行います。
		/// </summary>
		/// <param name="ptMouse">マウスの座標</param>
		/// <returns>
		/// 値が存在する場合は、Point構造体の測定結果。
		/// 存在しない場合は、
		/// </returns>
		protected ProfileResult CheckNearResults(Point ptMouse)
		{
			// Points outside the valid bounds return null without scanning any results.
			if (!this.IsInImage(ptMouse))
			{
				return null;
			}

			ProfileResult pfl = null;
			// One temporary line is reused for every stored profile result and disposed after the
			// scan.
			using (D2ProfileLine line = new D2ProfileLine(true, false, document.Data.ModelData.ImageSize, null))
			{
				line.VisibleCursor = false;
				// The first profile result in document order that is hit wins; results that are
				// not ProfileResult are skipped.
				foreach (IMeasurementResult result in document.Results)
				{
					if (result is ProfileResult)
					{
						line.ProfileResult = (ProfileResult)result;

						if (CheckNearby(ptMouse, line, false))
						{
							pfl = (ProfileResult)result;
							break;
						}
					}
				}
			}

			return pfl;
		}

		/// <summary>
		/// 測定線の始点を移動して測定線を作成
		/// </summary>
		/// <param name="roi">現在の測定線</param>
		/// <param name="ptStart">移動後の点</param>
		/// <returns>新しい測定線</returns>
		protected ProfileLineRoi MoveStart(ProfileLineRoi roi, Point ptStart)
		{
			// The original FixedDirection carries over to the new ROI; only the start point moves.
			LineRoi r = MoveStart(roi.Line, ptStart);
			return new ProfileLineRoi(r.Start, r.End, roi.FixedDirection);
		}

		/// <summary>
		/// 測定線の始点を移動してROIを作成
		/// </summary>
		/// <param name="roi">現在のROI</param>
		/// <param name="ptStart">移動後の点</param>
		/// <returns>新しいLineRoi</returns>
		protected LineRoi MoveStart(LineRoi roi, Point ptStart)
		{
			// Only the moved point is pulled back inside the bounds. For example, with Left 0 and
			// ptStart.X -4, GetProtruded gives X 4 and the start lands on X 0, while the end is
			// kept as it was.
			Point d = GetProtruded(ptStart);
			ptStart = PointUtility.Translate(ptStart, d.X, d.Y);
			return new LineRoi(ptStart, roi.End);
		}

		/// <summary>
		/// 測定線の終点を移動して断面計測線を作成
		/// </summary>
		/// <param name="roi">現在の断面計測線</param>
		/// <param name="ptEnd">移動後の点</param>
		/// <returns>新しい製作線</returns>
		protected ProfileLineRoi MoveEnd(ProfileLineRoi roi, Point ptEnd)
		{
			LineRoi r = MoveEnd(roi.Line, ptEnd);
			return new ProfileLineRoi(r.Start, r.End, roi.FixedDirection);
		}

		/// <summary>
		/// 測定線の終点を移動してROIを作成
		/// </summary>
		/// <param name="roi">現在のROI</param>
		/// <param name="ptEnd">移動後の点</param>
		/// <returns>新しいLineRoi</returns>
		protected LineRoi MoveEnd(LineRoi roi, Point ptEnd)
		{
			// Same clamping as MoveStart, applied to the end point only.
			Point d = GetProtruded(ptEnd);
			ptEnd = PointUtility.Translate(ptEnd, d.X, d.Y);
			return new LineRoi(roi.Start, ptEnd);
		}

		/// <summary>
		/// 断面計測線の位置を移動
		/// </summary>
		/// <param name="roi">現在の断面計測線</param>
		/// <param name="x">X方向の移動量</param>
		/// <param name="y">Y方向の移動量</param>
		/// <returns>新しい断面計測線</returns>
		protected ProfileLineRoi Move(ProfileLineRoi roi, int x, int y)
		{
			LineRoi r = Move(roi.Line, x, y);
			return new ProfileLineRoi(r.Start, r.End, roi.FixedDirection);
		}

		/// <summary>
		/// ROIの位置を移動
		/// </summary>
		/// <param name="roi">現在のROI</param>
		/// <param name="x">X方向の移動量</param>
		/// <param name="y">Y方向の移動量</param>
		/// <returns>新しいLineRoi</returns>
		protected LineRoi Move(LineRoi roi, int x, int y)
		{
			// Both ends are moved by the same offset, and each correction below also shifts both
			// ends, so the line's length and direction are kept.
			Point ptStart = PointUtility.Translate(roi.Start, x, y);
			Point ptEnd = PointUtility.Translate(roi.End, x, y);

			// First shifts the whole line so the start is inside, then shifts it again so the end
			// is inside. Example with bounds 0 to 639: start (630,10) and end (650,10) give no
			// first shift, then an end shift of -11, which yields (619,10) to (639,10).
			Point d = GetProtruded(ptStart);
			ptStart = PointUtility.Translate(ptStart, d.X, d.Y);
			ptEnd = PointUtility.Translate(ptEnd, d.X, d.Y);

			d = GetProtruded(ptEnd);
			ptStart = PointUtility.Translate(ptStart, d.X, d.Y);
			ptEnd = PointUtility.Translate(ptEnd, d.X, d.Y);

			return new LineRoi(ptStart, ptEnd); ;
		}

		/// <summary>
		/// 画像内にある
		/// </summary>
		/// <param name="pt">判定する点</param>
		/// <returns>画像内にあるとき真</returns>
		protected bool IsInImage(PointF pt)
		{
			Rectangle rect = this.D2ValidBounds;
			// All four edges are inclusive, and the PointF test accepts fractional positions
			// between pixels.
			return (pt.X >= rect.Left && pt.X <= rect.Right) && (pt.Y >= rect.Top && pt.Y <= rect.Bottom);
		}

		/// <summary>
		/// CurrentResultChangedイベントを発生させる
		/// </summary>
		/// <param name="roi"></param>
		protected void FireCurrentResultChanged(ProfileLineRoi roi)
		{
			Point pt = roi.Start;
			Point pt2 = roi.End;
			// The event is suppressed unless both ends lie inside the valid bounds.
			if (IsInImage(pt) && IsInImage(pt2) && CurrentResultChanged != null)
			{
				this.CurrentResultChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// CurrentResultFixedイベントを発生させる
		/// </summary>
		/// <returns>処理OKならTrue、キャンセルならFalse</returns>
		protected bool FireCurrentResultFixed(ProfileLineRoi roi)
		{
			Point pt = roi.Start;
			Point pt2 = roi.End;
			// Returns true when the event is suppressed because a point is out of bounds or there
			// are no subscribers; only a handler that sets Cancel makes this return false.
			if (IsInImage(pt) && IsInImage(pt2) && CurrentResultFixed != null)
			{
				ResultFixedEventArgs e = new ResultFixedEventArgs();
				this.CurrentResultFixed(this, e);
				if (e.Cancel)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// CurrentResultMovedイベントを発生させる
		/// </summary>
		protected void FireCurrentResultMoved(ProfileLineRoi roi)
		{
			Point pt = roi.Start;
			Point pt2 = roi.End;
			if (IsInImage(pt) && IsInImage(pt2) && CurrentResultMoved != null)
			{
				this.CurrentResultMoved(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// SelectedResultイベントを発生させる
		/// </summary>
		/// <param name="result">取得した断面計測結果</param>
		protected void FireSelectedResult(ProfileResult result)
		{
			// Stored before the event is raised so that handlers can read it through
			// SelectedProfileResult.
			this.selectedResult = result;
			if (this.SelectedResult != null)
			{
				this.SelectedResult(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// RedrawingROIイベントを発生させる
		/// </summary>
		protected void FireRedrawingRoi()
		{
			// The line is marked selected before any handler runs.
			drawingMeasureLine.Select = true;
			if (this.RedrawingRoi != null)
			{
				this.RedrawingRoi(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// DrawingROIイベントを発生させる
		/// </summary>
		protected void FireDrawingRoi()
		{
			if (this.DrawingRoi != null)
			{
				this.DrawingRoi(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// CancelDrawingROIイベントを発生させる
		/// </summary>
		protected void FireCancelDrawingRoi()
		{
			if (this.CancelDrawingRoi != null)
			{
				this.CancelDrawingRoi(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// AddResultAutoイベントを発生させる
		/// </summary>
		protected void FireAddResultAuto()
		{
			if (this.AddResultAuto != null)
			{
				this.AddResultAuto(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// EditFinishedイベントを発生させる
		/// </summary>
		protected void FireEditFinished()
		{
			if (this.EditFinished != null)
			{
				this.EditFinished(this, EventArgs.Empty);
			}
		}
		#endregion
		#region TYPE DEFINITION

		/// <summary>
		/// ROIの位置を表す列挙型です。
		/// </summary>
		protected enum PickedRoiLocation
		{
			/// <summary>
			/// 受け取った点がROI外にあることを表す値。
			/// </summary>
			None = 0,

			/// <summary>
			/// 受け取った点がROIの始点近傍にあることを表す値。
			/// </summary>
			Start = 1,

			/// <summary>
			/// 受け取った点がROIの終点近傍にあることを表す値。
			/// </summary>
			End = 2,

			/// <summary>
			/// 受け取った点がROIにあることを表す値。
			/// </summary>
			Roi = 3
		}

		#endregion
		/// <summary>
		/// 測定線の選択を行う
		/// </summary>
		/// <param name="ptMouse">マウスポインタ</param>
		/// <returns>選択された点</returns>
		protected PickedRoiLocation PickMeasureLine(Point ptMouse)
		{
			// Hit-tests the operation's own line.
			return Pick(ptMouse, drawingMeasureLine);
		}

		protected PickedRoiLocation Pick(Point ptMouse, D2ProfileLine line)
		{
			PickedRoiLocation result = PickedRoiLocation.None;

			// Returns None when the line is disabled or has no ROIs.
			if (line.Enabled)
			{
				Size magnifiedNearSize = this.MagnifiedNearSize;

				var arrRois = line.Rois;
				if (arrRois != null)
				{
					// A single line is tested in the same order as CheckNearby: start, end, then
					// body.
					if (arrRois.Length == 1)
					{
						ProfileLineRoi pfRoi = arrRois[0];

						if (pfRoi.IsNearStart(ptMouse, magnifiedNearSize))
						{
							result = PickedRoiLocation.Start;
						}
						else if (pfRoi.IsNearEnd(ptMouse, magnifiedNearSize))
						{
							result = PickedRoiLocation.End;
						}
						else if (pfRoi.IsNear(ptMouse, magnifiedNearSize))
						{
							result = PickedRoiLocation.Roi;
						}
					}
					else
					{
						// With several parallel lines, only the first and last are used. The
						// segment joining their start points is the start zone, the segment
						// joining their end points is the end zone, and being near either outer
						// line counts as the ROI.
						ProfileLineRoi firstRoi = arrRois[0];
						ProfileLineRoi lastRoi = arrRois[arrRois.Length - 1];
						ProfileLineRoi startRoi = new ProfileLineRoi(firstRoi.Start, lastRoi.Start, firstRoi.FixedDirection);

						if (startRoi.IsNear(ptMouse, magnifiedNearSize))
						{
							result = PickedRoiLocation.Start;
						}
						else
						{
							LineRoi endRoi = new LineRoi(firstRoi.End, lastRoi.End);

							if (endRoi.IsNear(ptMouse, magnifiedNearSize))
							{
								result = PickedRoiLocation.End;
							}
							else if (firstRoi.IsNear(ptMouse, magnifiedNearSize) || lastRoi.IsNear(ptMouse, magnifiedNearSize))
							{
								result = PickedRoiLocation.Roi;
							}
							else
							{
								// Bounding box of the four outer end points, used to limit the
								// band test below.
								int minx = firstRoi.Start.X;
								int miny = firstRoi.Start.Y;
								int maxx = firstRoi.Start.X;
								int maxy = firstRoi.Start.Y;

								minx = Math.Min(minx, firstRoi.End.X);
								miny = Math.Min(miny, firstRoi.End.Y);
								maxx = Math.Max(maxx, firstRoi.End.X);
								maxy = Math.Max(maxy, firstRoi.End.Y);

								minx = Math.Min(minx, lastRoi.Start.X);
								miny = Math.Min(miny, lastRoi.Start.Y);
								maxx = Math.Max(maxx, lastRoi.Start.X);
								maxy = Math.Max(maxy, lastRoi.Start.Y);

								minx = Math.Min(minx, lastRoi.End.X);
								miny = Math.Min(miny, lastRoi.End.Y);
								maxx = Math.Max(maxx, lastRoi.End.X);
								maxy = Math.Max(maxy, lastRoi.End.Y);

								// horiz becomes true when both outer lines are vertical and span
								// the same Y range, or both are horizontal and span the same X
								// range. In those cases the band is exactly the bounding box.
								bool horiz = false;

								// 最初と最後の同座標をチェックする
								if (firstRoi.Start.X == firstRoi.End.X)
								{
									if (lastRoi.Start.X == lastRoi.End.X)
									{
										if (firstRoi.Start.Y == lastRoi.Start.Y)
										{
											if (firstRoi.End.Y == lastRoi.End.Y)
											{
												horiz = true;
											}
										}
									}
								}

								if (firstRoi.Start.X == lastRoi.Start.X)
								{
									if (firstRoi.End.X == lastRoi.End.X)
									{
										if (firstRoi.Start.Y == firstRoi.End.Y)
										{
											if (lastRoi.Start.Y == lastRoi.End.Y)
											{
												horiz = true;
											}
										}
									}
								}

								// Slanted band: each outer line becomes a LinearFunction, and the
								// point is inside when its Y lies between the two lines' values at
								// the mouse X. Example: first y = x, last y = x + 10, mouse (5,8)
								// gives 5 ≤ 8 ≤ 15, so the result is Roi.
								if (!horiz)
								{
									// 平行のとき
									if (drawingMeasureLine.IsXDirection)
									{
										if (ptMouse.Y >= miny && ptMouse.Y <= maxy)
										{
											// x固定
											// 下の線分と上の線分を測定
											LinearFunction funcFirst = new LinearFunction(firstRoi.Start, firstRoi.End);
											LinearFunction funcLast = new LinearFunction(lastRoi.Start, lastRoi.End);

											// The line with the smaller intercept gives the lower
											// bound of the test.
											if (funcFirst.Intercept < funcLast.Intercept)
											{
												if (funcFirst.Calc(ptMouse.X) <= ptMouse.Y && funcLast.Calc(ptMouse.X) >= ptMouse.Y)
												{
													result = PickedRoiLocation.Roi;
												}
											}
											else
											{
												// 大きいものほど下
												if (funcLast.Calc(ptMouse.X) <= ptMouse.Y && funcFirst.Calc(ptMouse.X) >= ptMouse.Y)
												{
													result = PickedRoiLocation.Roi;
												}
											}
										}
									}
									else
									{
										if (ptMouse.X >= minx && ptMouse.X <= maxx)
										{
											// y固定
											// 左の線分と右の線分を測定
											LinearFunction funcFirst = new LinearFunction(firstRoi.Start, firstRoi.End);
											LinearFunction funcLast = new LinearFunction(lastRoi.Start, lastRoi.End);

											if (funcFirst.Intercept < funcLast.Intercept)
											{
												if (funcFirst.Calc(ptMouse.X) <= ptMouse.Y && funcLast.Calc(ptMouse.X) >= ptMouse.Y)
												{
													result = PickedRoiLocation.Roi;
												}
											}
											else
											{
												// 大きいものほど下
												if (funcLast.Calc(ptMouse.X) <= ptMouse.Y && funcFirst.Calc(ptMouse.X) >= ptMouse.Y)
												{
													result = PickedRoiLocation.Roi;
												}

											}
										}
									}
								}
								else
								{
									// Axis-aligned band: any point inside the bounding box counts
									// as the ROI.
									if (minx <= ptMouse.X && ptMouse.X <= maxx)
									{
										if (miny <= ptMouse.Y && ptMouse.Y <= maxy)
										{
											// すべて同一ならば点でつかむ
											result = PickedRoiLocation.Roi;
										}
									}
								}
							}
						}
					}
				}

			}

			return result;
		}

		/// <summary>
		/// プラグラム的に位置移動させた場合の補正
		/// </summary>
		/// <param name="pt">位置</param>
		/// <returns>補正値</returns>
		private Point GetProtruded(Point pt)
		{
			// Returns the offset that moves pt back inside D2ValidBounds, or (0,0) if it is
			// already inside. Example with bounds (0,0,639,479): pt (700,-5) gives (-61,5).
			Rectangle rect = D2ValidBounds;
			int x = 0;
			int y = 0;

			// 補正値
			if (pt.X < rect.Left)
			{
				x = rect.Left - pt.X;
			}

			if (pt.Y < rect.Top)
			{
				y = rect.Top - pt.Y;
			}

			// The right and bottom checks come after the left and top ones, so on each axis they
			// take priority if both apply.
			if (pt.X > rect.Right)
			{
				x = rect.Right - pt.X;
			}

			if (pt.Y > rect.Bottom)
			{
				y = rect.Bottom - pt.Y;
			}

			return new Point(x, y);
		}

		#region EVENT LISTENERS

		/// <summary>
		/// <seealso cref="MiraTo.M3DApp.Profile.D2.D2Line.EnabledChagned"/>
		/// </summary>
		private void drawingMeasureLine_EnabledChagned(object sender, EventArgs e)
		{
			// Any change of the line's Enabled state is reported as MeasuringRoiPropertyChanged.
			if (this.MeasuringRoiPropertyChanged != null)
			{
				this.MeasuringRoiPropertyChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// <seealso cref="MiraTo.M3DApp.Profile.D2.D2Line.SelectChanged"/>
		/// </summary>
		private void drawingMeasureLine_SelectChagned(object sender, EventArgs e)
		{
			// Selection changes are reported through the same MeasuringRoiPropertyChanged event.
			if (this.MeasuringRoiPropertyChanged != null)
			{
				this.MeasuringRoiPropertyChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 計測結果を追加する。
		/// </summary>
		public abstract bool AddResult(ProfileResult result);
		#endregion
		/// <summary>
		/// 計測結果を手動で削除する。
		/// </summary>
		/// <param name="result">計測結果</param>
		public abstract void RemoveResult(ProfileResult result);

		/// <summary>
		/// Subclasses report whether a result may be added.
		/// </summary>
		public abstract bool CanAddResult();

	}
}
