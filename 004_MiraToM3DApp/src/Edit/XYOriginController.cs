/*
 * Runs the modal dialog in which the user picks a new XY origin pixel, by typing X and Y values or
 * by clicking in the 2D or 3D view, and on OK writes the chosen pixel into the document's
 * coordinate data that it returns. The views show a reduced copy made by EdittingUtility, so the
 * stored width and height ratios convert view positions to original-image pixels and back when
 * drawing. Pin marks in both views follow the X and Y command values, and cursor annotations show
 * calibrated positions through XYAnnotationTextGenerator. The X/Y change handlers are detached
 * while values are set in code, so those assignments do not re-enter UpdateView. Dispose releases
 * the operations, marks, annotations and form.
 */
using System;
using System.Collections.Generic;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.ViewerModel;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Common.MeasurementResult;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Edit
{
    /// <summary>
    /// XY原点編集コントローラー
    /// </summary>
    internal class XYOriginController : IDisposable
    {
        /// <summary>
        /// アノテーションのオフセット
        /// </summary>
        protected static readonly Size AnnotationOffset = new Size(20, -5);

        /// <summary>
        /// コントローラーが操作する計測データ
        /// </summary>
        private D3MeasurementDocument document;

        /// <summary>
        /// 管理するフォーム
        /// </summary>
        private XYOriginForm form;

        /// <summary>
        /// D3用点操作
        /// </summary>
        private D3PointOperation d3Operation;

        /// <summary>
        /// D2用点操作
        /// </summary>
        private D2PointOperation d2Operation;

        /// <summary>
        /// D2の点を指すマーク
        /// </summary>
        private D2PointMark d2PointMark;

        /// <summary>
        /// D3の点を指すマーク
        /// </summary>
        private D3PointMark d3PointMark;

        /// <summary>
        /// XY座標を表示するアノテーション用の文字列を作成するジェネレーター
        /// </summary>
        private XYAnnotationTextGenerator textGenerator;
        
        /// <summary>
        /// D2用のアノテーション操作
        /// </summary>
        private D2PointAnnotationOperation d2AnnotationOperation;

        /// <summary>
        /// D3用のアノテーション操作
        /// </summary>
        private D3PointAnnotationOperation d3AnnotationOperation;

        /// <summary>
        /// 画像サイズから表示に描画する画像のサイズの比（横方向）
        /// xFactor = 表示画像のWidth/元画像のWidth（0.0 ～ 1.0）
        /// </summary>
        private double viewImageXRatio;

        /// <summary>
        /// 画像サイズから表示に描画する画像のサイズの比（縦方向）
        /// yFactor = 表示画像のHeight/元画像のHeight（0.0 ～ 1.0）
        /// </summary>
        private double viewImageYRatio;

        /// <summary>
        /// アノテーションのラベル設定
        /// </summary>
        private MeasurementResultLabelSetting labelSettings;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_document">編集を行うデータ</param>
        /// <param name="_labelSetting">アノテーションのラベル設定</param>
        private XYOriginController(D3MeasurementDocument _document, MeasurementResultLabelSetting _labelSetting)
        {
            this.document = _document;
            this.labelSettings = _labelSetting;

            //フォームを作成する
            this.form = M3DFactory.Instance.CreateXYOriginForm();
            // The three command handlers are attached here and detached in Dispose; the X and Y
            // ones are also detached for a while by ResetCommand_Execute and Pointed.
            this.form.XCommand.Execute += XCommand_Execute;
            this.form.YCommand.Execute += YCommand_Execute;
            this.form.ResetCommand.Execute += ResetCommand_Execute;
        }

        /// <summary>
        /// リソースを破棄する。
        /// </summary>
        public void Dispose()
        {
            // Each point operation is unhooked from Pointed before it is disposed, and each field
            // is nulled so a disposed object is not reached again.
            if (this.d2Operation != null)
            {
                this.d2Operation.Pointed -= Pointed;
                this.d2Operation.Dispose();
                this.d2Operation = null;
            }
            if (this.d3Operation != null)
            {
                this.d3Operation.Pointed -= Pointed;
                this.d3Operation.Dispose();
                this.d3Operation = null;
            }
            // The 2D mark reference is only cleared, while the 3D mark is disposed.
            this.d2PointMark = null;
            if (this.d3PointMark != null)
            {
                this.d3PointMark.Dispose();
                this.d3PointMark = null;
            }
            if (this.d2AnnotationOperation != null)
            {
                this.d2AnnotationOperation.Dispose();
                this.d2AnnotationOperation = null;
            }
            if (this.d3AnnotationOperation != null)
            {
                d3AnnotationOperation.Dispose();
                this.d3AnnotationOperation = null;
            }
            // Handlers are detached before the form is disposed; the document itself is only
            // released, not disposed.
            this.form.XCommand.Execute -= XCommand_Execute;
            this.form.YCommand.Execute -= YCommand_Execute;
            this.form.ResetCommand.Execute -= ResetCommand_Execute;
            this.form.Dispose();
            this.form = null;
            this.document = null;
        }

        /// <summary>
        /// XY原点の編集を行う
        /// </summary>
        /// <param name="_document">編集を行うデータ</param>
        /// <param name="_labelSetting">アノテーションのラベル設定</param>
        /// <returns>
        /// 新しいX,YのImageCoordinate。キャンセルした場合は編集前のデータを返す。
        /// 感度0か浮動小数点数が算出できなかった場合は無限大を返す。
        /// </returns>
        public static ImageCoordinateData Do(D3MeasurementDocument _document, MeasurementResultLabelSetting _labelSetting)
        {
            // The using block guarantees Dispose whether the dialog completes or throws.
            using (XYOriginController controller = new XYOriginController(_document, _labelSetting))
            {
                return controller.Do();
            }
        }

        /// <summary>
        /// 編集画面を表示してXY原点の編集を行う。
        /// </summary>
        /// <returns>編集後のXY座標データ</returns>
        private ImageCoordinateData Do()
        {
            //コントロールを取得
            D2ViewerCtrl d2Control = this.form.D2Control;
            D3ViewerControl d3Control = this.form.D3Control;

            // Declared outside the try so the outer finally can dispose the edit data even if
            // setup fails part way.
            D3ViewerData editData = null;
            try
            {
                // The inner try restores the cursor as soon as setup ends, so the dialog itself
                // runs with the default cursor.
                try
                {
                    //カーソルを待機中にする
                    Cursor.Current = Cursors.WaitCursor;

                    //編集データを作成する
                    editData = EdittingUtility.CreateEdittingData(this.document.Data);
                    // Ratios of edit size to original size: 1.0 when no reduction happened,
                    // 1697/3000, about 0.5657, for a 3000-pixel width shown as 1697.
                    this.viewImageXRatio = (double)editData.ModelData.ImageWidth / document.Data.ModelData.ImageWidth;
                    this.viewImageYRatio = (double)editData.ModelData.ImageHeight / document.Data.ModelData.ImageHeight;

                    //描画元のデータのクリッピングを取得する
                    D3ViewerClippingData srcClippingData = this.document.Data.ApplicationData.ClippingData;
                    //編集用データにクリッピングを同じにする
                    if (srcClippingData.ClipZ != editData.ApplicationData.ClippingData.ClipZ)
                    {
                        // Clipping is changed only when the two ClipZ flags differ; turning it on
                        // copies the source's Z range, turning it off just clears the flag.
                        if (srcClippingData.ClipZ)
                        {
                            editData.ApplicationData.ClippingData.SetZClipping(srcClippingData.MinZ, srcClippingData.MaxZ);
                        }
                        else
                        {
                            editData.ApplicationData.ClippingData.ClipZ = false;
                        }
                    }
                    
                    //編集画面に編集データを設定する
                    d3Control.SetData(editData);
                    // Both views get the same edit data, so their pixel positions share one
                    // reduced grid.
                    d2Control.InnerControl.SetData(editData);

                    //表示をデフォルトに戻す
                    D3ViewController.ShowDefault(this.form.D3Control);

                    //アノテーション文字生成デリゲート
                    XYAnnotationTextGenerator.ConvertToRealLocation convert = delegate(Point point)
                    {
                        //表示位置からモデルの位置に変換する
                        Point modelPos = this.ConvertToOrgDataLocation(point);
                        // The annotation receives edit-grid positions; they are scaled back to
                        // original pixels, mapped through the document's coordinate data, then
                        // calibrated on each axis.
                        modelPos = document.XYCoordinate.GetCoordinateValue(modelPos);
                        double xRealValue = document.Calibration.GetCalibValue(modelPos.X);
                        double yRealValue = document.Calibration.GetCalibValue(modelPos.Y);
                        //原点変更後の値を表示する
                        return new PointD(xRealValue, yRealValue);
                    };

                    //点を表示するマウスカーソル用アノテーションを作成する
                    this.textGenerator = new XYAnnotationTextGenerator(
                        document.Data.ApplicationData.DecimalDigits,
                        this.document.Calibration.UnitString,
                        convert);
                    // The same text generator and AnnotationOffset serve both views, so the 2D and
                    // 3D cursor labels show the same text for the same pixel.
                    this.d2AnnotationOperation = new D2PointAnnotationOperation(
                        d2Control, this.labelSettings, AnnotationOffset, textGenerator);
                    this.d2Operation = new D2PointOperation(d2Control, null, d2AnnotationOperation, null);
                    this.d2Operation.MaskEnable = false; //マスク無効
                    this.d3AnnotationOperation = new D3PointAnnotationOperation(
                        d3Control, this.labelSettings, AnnotationOffset, textGenerator);
                    this.d3Operation = new D3PointOperation(d3Control, null, d3AnnotationOperation, null);
                    this.d3Operation.MaskEnable = false; //マスク無効

                    // Both operations share one Pointed handler, which tells them apart by the
                    // sender.
                    this.d2Operation.Pointed += Pointed;
                    this.d3Operation.Pointed += Pointed;

                    //D2ビューとD3ビューに操作を設定する
                    d2Control.SetOperation(this.d2Operation);
                    d3Control.SetOperation(this.d3Operation);

                    //点位置を表示するためのマークモデルを作成する
                    this.d2PointMark = new D2PointMark();
                    // Size and line width start from the mark's defaults and are scaled with
                    // M3DApplicationScale; the 3D mark below is scaled the same way.
                    this.d2PointMark.Size = M3DApplicationScale.GetFigureDrawingSize(this.d2PointMark.Size);
                    this.d2PointMark.LineWidth = M3DApplicationScale.GetLineDrawingWidthF(this.d2PointMark.LineWidth);
                    d2Control.InnerControl.D2ModelManager.Add(this.d2PointMark);
                    // The 3D mark is built on the edit data, so its validity check in SetPoint
                    // uses the reduced grid.
                    this.d3PointMark = new D3PointMark(d3Control.Renderer, editData);
                    this.d3PointMark.HeadRadius = M3DApplicationScale.GetFigureDrawingSizeD(this.d3PointMark.HeadRadius);
                    this.d3PointMark.LineLength = M3DApplicationScale.GetFigureDrawingSizeD(this.d3PointMark.LineLength);
                    this.d3PointMark.LineWidth = M3DApplicationScale.GetFigureDrawingSizeF( this.d3PointMark.LineWidth);
                    // The 3D mark goes into BackModels, while the cursor annotation is placed in
                    // FrontModels by D3PointAnnotationOperation.
                    d3Control.Renderer.BackModels.Add(this.d3PointMark);

                    //編集画面を初期化する
                    this.InitializeView();
                }
                finally
                {
                    //カーソルを元に戻す
                    Cursor.Current = Cursors.Default;
                }

                //編集画面を閉じるときのイベントを登録する
                form.FormClosing += (sender, e) =>
                {
                    //Rendering時にマーカーにアクセスできないよに先にD3ビューのマーカーの編集コントロールをはずす。
                    d3Control.Renderer.BackModels.Remove(this.d3PointMark);
                    // After this handler neither control refers to the edit data, which the outer
                    // finally disposes once the dialog returns.
                    d3Control.SetData(null);
                    d2Control.InnerControl.D2ModelManager.Remove(this.d2PointMark);
                    d2Control.InnerControl.SetData(null);
                };

                // Blocks until the form closes; by then the FormClosing handler has detached the
                // marks and data.
                DialogResult dialogResult = form.ShowDialog();

                // The document's coordinate data is returned on every normal exit; only OK writes
                // the command values, which are original-image pixels, into OriginLocation.
                ImageCoordinateData result = document.XYCoordinate;
                if (dialogResult == DialogResult.OK)
                {
                    result.OriginLocation = new Point(this.form.XCommand.Value, this.form.YCommand.Value);
                }

                return result;
            }
            finally
            {
                //編集データを破棄する
                if (editData != null)
                {
                    // The edit data is disposed even when setup or the dialog throws; the
                    // controller's own Dispose runs after this, from the using block.
                    editData.Dispose();
                    editData = null;
                }
            }
        }

        /// <summary>
        /// 編集画面を初期化する。
        /// </summary>
        private void InitializeView()
        {
            Calibration calibration = document.Calibration;
            ImageCoordinateData xyCoordinate = document.XYCoordinate;

            // Each command gets a conversion function built from the calibration and the current
            // coordinate data.
            this.form.XCommand.SetFunction(
                new FunctionalValuedCommXCoordinateFunction(calibration, xyCoordinate));
            this.form.XCommand.DecimalPlaces = document.Data.ApplicationData.DecimalDigits;
            // Ranges are in original-image pixels, 0 to width−1 here and 0 to height−1 for Y, not
            // in the reduced edit grid.
            this.form.XCommand.SetRange(0, this.document.Data.ModelData.ImageWidth - 1);
            this.form.XCommand.Increment = 1;
            this.form.XCommand.AddAcceleration(2, 50);
            // The commands start at the current origin pixel.
            this.form.XCommand.Value = xyCoordinate.OriginLocation.X;

            this.form.YCommand.SetFunction(
                new FunctionalValuedCommYCoordinateFunction(calibration, xyCoordinate));
            this.form.YCommand.DecimalPlaces = document.Data.ApplicationData.DecimalDigits;
            this.form.YCommand.SetRange(0, this.document.Data.ModelData.ImageHeight - 1);
            this.form.YCommand.Increment = 1;
            this.form.YCommand.AddAcceleration(2, 50);
            this.form.YCommand.Value = xyCoordinate.OriginLocation.Y;

            // The UpdateView call that follows then places both marks at that starting origin.
            this.form.Unit = calibration.UnitString;

            //座標値を更新する
            this.UpdateView();
        }

        /// <summary>
        /// 「原点をリセット」が押されたときのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResetCommand_Execute(object sender, EventArgs e)
        {
            Calibration calibration = document.Calibration;

            //イベントハンドラを一旦はずす
            this.form.XCommand.Execute -= XCommand_Execute;
            // X and Y handlers are detached so the value changes below do not redraw before the
            // functions are rebuilt; UpdateView is then called once explicitly.
            this.form.YCommand.Execute -= YCommand_Execute;

            ImageCoordinateData xyCoordinate = document.XYCoordinate;

            //初期位置に移動する
            ImageOrigin orign = xyCoordinate.Origin;
            // With a TopLeft origin the reset moves the origin to the bottom-left pixel, e.g. (0,
            // 1999) for a 2000-row image; any other origin resets to (0, 0).
            if (orign == ImageOrigin.TopLeft)
            {
                xyCoordinate.OriginLocation = new Point(0, document.Data.ModelData.ImageHeight - 1);
            }
            else
            {
                xyCoordinate.OriginLocation = new Point(0, 0);
            }

            //NumericUpDownの変換関数を設定しなおす
            this.form.XCommand.SetFunction(
                new FunctionalValuedCommXCoordinateFunction(calibration, xyCoordinate));
            // Both conversion functions are rebuilt from the updated coordinate data before the
            // values are set.
            this.form.YCommand.SetFunction(
                new FunctionalValuedCommYCoordinateFunction(calibration, xyCoordinate));

            this.form.XCommand.Value = xyCoordinate.OriginLocation.X;
            this.form.YCommand.Value = xyCoordinate.OriginLocation.Y;

            //座標値を更新する
            this.UpdateView();

            //イベントハンドラを元に戻す
            this.form.XCommand.Execute += XCommand_Execute;
            this.form.YCommand.Execute += YCommand_Execute;
        }

        /// <summary>
        /// （XYの）値が増減したときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void YCommand_Execute(object sender, EventArgs e)
        {
            //座標値を更新する
            this.UpdateView();
        }

        /// <summary>
        /// 値が増減したときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void XCommand_Execute(object sender, EventArgs e)
        {
            //座標値を更新する
            this.UpdateView();
        }

        /// <summary>
        /// 3Dビュー、2Dビューを操作したときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Pointed(object sender, EventArgs e)
        {
            // Detaching keeps the two Value assignments below from each calling UpdateView; the
            // finally reattaches the handlers even after the early return.
            this.form.XCommand.Execute -= XCommand_Execute;
            this.form.YCommand.Execute -= YCommand_Execute;

            try
            {
                Point p;

                //点位置からXY座標を取得する
                if (sender == this.d2Operation)
                {
                    // A 2D point is taken as it is; only the 3D path checks that the point lies on
                    // the data.
                    p = this.d2Operation.Point;
                }
                else
                {
                    Point3 p3 = d3Operation.Point;
                    // Only X and Y of the 3D model point are kept; the height is dropped.
                    p = new Point(p3.X, p3.Y);

                    //D3ビューは画像外でもクリックすると（枠サイズの位置を）答えてくるのでチェックする
                    if (!D3ViewerUtility.IsValidData(this.form.D3Control.D3ViewerData, p))
                    {
                        // A click outside the data is ignored: command values and marks stay
                        // unchanged.
                        return;
                    }
                }

                //原点調整前の元画像のサイズで位置を求め直す
                p = ConvertToOrgDataLocation(p);

                // The values are original-image pixels here, after ConvertToOrgDataLocation.
                this.form.XCommand.Value = p.X;
                this.form.YCommand.Value = p.Y;

                this.UpdateView();
            }
            finally
            {
                this.form.XCommand.Execute += XCommand_Execute;
                this.form.YCommand.Execute += YCommand_Execute;
            }
        }

        /// <summary>
        /// 表示データ上の位置を元データ上の位置に変換する。
        /// </summary>
        /// <param name="point">表示データ上の位置</param>
        private Point ConvertToOrgDataLocation(Point point)
        {
            // Divides by the ratio and truncates toward zero: with ratio 1697/3000, view x 1000
            // gives 1767.8, which becomes 1767.
            int orgX = (int)(point.X / this.viewImageXRatio);
            int orgY = (int)(point.Y / this.viewImageYRatio);

            return new Point(orgX, orgY);
        }

        /// <summary>
        /// 座標値を更新するするときの処理
        /// </summary>
        private void UpdateView()
        {
            // The labels show the raw original-pixel values in parentheses, e.g. "(1767)".
            this.form.XOrigin = string.Format("({0})", this.form.XCommand.Value);
            this.form.YOrigin = string.Format("({0})", this.form.YCommand.Value);
            Point p = new Point(this.form.XCommand.Value, this.form.YCommand.Value);
            // Back to the edit grid by multiplying and truncating: 1767 × 0.56567 is about 999.5,
            // so the mark lands at view x 999.
            p.X = (int)(p.X * viewImageXRatio);
            p.Y = (int)(p.Y * viewImageYRatio);
            // Both marks get the same edit-grid point; the 3D mark hides itself when the point is
            // not valid on its data.
            this.d2PointMark.SetPoint(p);
            this.d3PointMark.SetPoint(p);

            // Both views are rendered explicitly after the marks move.
            this.form.D2Control.Render();
            this.form.D3Control.Render();
        }
    }

    /// <summary>
    /// D2用点アノテーション操作
    /// </summary>
    internal class D2PointAnnotationOperation : ID2AnnotationOperation
    {
        /// <summary>
        /// 操作しているコントロール
        /// </summary>
        private D2ViewerCtrl control;

        /// <summary>
        /// 作成したアノテーション
        /// </summary>
        private D2Annotation annotation;

        /// <summary>
        /// アノテーション文字列を作成するジェネレーター
        /// </summary>
        private IPointAnnotationTextGenerator textGenerator;

        /// <summary>
        /// 指定したコントロール上にカーソルと一緒に移動するアノテーションを作成するコンストラクタ
        /// </summary>
        /// <param name="control">作成対象コントロール</param>
        /// <param name="setting">ラベル設定</param>
        /// <param name="offset">カーソルからのオフセット</param>
        /// <param name="textGenerator">アノテーション文字列を作成するジェネレーター</param>
        public D2PointAnnotationOperation(
            D2ViewerCtrl control,
            MeasurementResultLabelSetting setting,
            Size offset,
            IPointAnnotationTextGenerator textGenerator)
        {
            this.control = control;
            this.textGenerator = textGenerator;
            // The annotation starts empty at the origin with the scaled label font; it joins the
            // model manager only in Initialize.
            this.annotation = new D2Annotation(
                Point.Empty, string.Empty, M3DApplicationScale.ScaleFont(setting.Font));

            // The offset shifts the label away from the cursor; XYOriginController passes (20,
            // -5).
            this.annotation.CursorOffsetX = offset.Width;
            this.annotation.CursorOffsetY = offset.Height;
            this.annotation.BackColor = setting.BackColor;
            this.annotation.ForeColor = setting.ForeColor;
        }

        /// <summary>
        /// リソースを破棄する。
        /// </summary>
        public void Dispose()
        {
            // Dispose removes the annotation from the model manager as well, so it is gone even if
            // Uninitialize was not called.
            control.InnerControl.D2ModelManager.Remove(this.annotation);
            this.control = null;
            this.textGenerator = null;
            this.annotation = null;
        }

        /// <summary>
        /// アノテーションが表示されているかどうか制御
        /// </summary>
        /// <param name="value">有効か</param>
        public bool Enabled { set { this.annotation.Enabled = value; } }

        #region ID2ViewerControlOperation メンバ

        /// <summary>
        /// コントロール操作を割り当てるとき、もしくは初期化したときの処理
        /// </summary>
        public void Initialize()
        {
            // The annotation starts hidden and becomes visible on the first mouse move or enter.
            this.annotation.Enabled = false;
            this.control.InnerControl.D2ModelManager.Add(this.annotation);
        }

        /// <summary>
        /// コントロール操作の割り当てを解除するときの処理
        /// </summary>
        public void Uninitialize()
        {
            this.control.InnerControl.D2ModelManager.Remove(this.annotation);
        }

        /// <summary>
        /// マウスボタンを押したときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウスボタンを離したときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウスを動かしたときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            try
            {
                //マウスカーソルに移動する。
                Point loc = new Point(e.ImageX, e.ImageY);
                // The image coordinates belong to the control's data, which for XYOriginController
                // is the reduced edit copy; the text generator does any conversion.
                this.annotation.Location = loc;
                // If building the text throws, the exception is swallowed and Enabled is not set
                // by this call.
                this.annotation.Annotation = this.textGenerator.GetAnnotationText(loc);
                this.annotation.Enabled = true;
            }
            catch (Exception)
            {
              
            }
        }

        /// <summary>
        /// マウスホイールのスクロールを動かしたときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウスカーソルがモデル上に入ったときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            //アノテーション表示を有効にする
            this.annotation.Enabled = true;
        }

        /// <summary>
        /// マウスカーソルがモデル上から出たときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            //アノテーション表示を無効にする
            this.annotation.Enabled = false;
        }

        #endregion
    }

    /// <summary>
    /// 3Dビュー用の点アノテーション
    /// </summary>
    internal class D3PointAnnotationOperation : ID3AnnotationOperation
    {
        /// <summary>
        /// 3Dビューのコントロール
        /// </summary>
        private D3ViewerControl d3Control;

        /// <summary>
        /// アノテーション
        /// </summary>
        private D3MouseCursorAnnotation annotation;

        /// <summary>
        /// アノテーションテキストを作成するジェネレーター
        /// </summary>
        private IPointAnnotationTextGenerator textGenerator;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="d3Control">3Dビューのコントロール</param>
        /// <param name="setting">ラベル設定</param>
        /// <param name="offset">オフセット</param>
        /// <param name="textGenerator">アノテーションテキストを作成するジェネレーター</param>
        public D3PointAnnotationOperation(
            D3ViewerControl d3Control,
            MeasurementResultLabelSetting setting,
            Size offset,
            IPointAnnotationTextGenerator textGenerator)
        {
            this.d3Control = d3Control;
            this.textGenerator = textGenerator;
            // The 3D annotation takes the offset in its constructor and positions itself from
            // screen mouse coordinates.
            this.annotation = new D3MouseCursorAnnotation(d3Control, offset.Width, offset.Height);
            this.annotation.Font = M3DApplicationScale.ScaleFont(setting.Font);
            this.annotation.BackColor = setting.BackColor;
            this.annotation.TextColor = setting.ForeColor;
            // The frame contrasts with the background: white on black, black on any other color.
            this.annotation.FrameColor =
                setting.BackColor == Color.Black ? Color.White : Color.Black;
            this.annotation.FrameWidth = 1.0f;
            this.annotation.TextMarginX = 2.0f;
            this.annotation.TextMarginY = 1.0f;
        }

        /// <summary>
        /// リソースを破棄する。
        /// </summary>
        public void Dispose()
        {
            // The null check makes a second Dispose do nothing.
            if (this.annotation != null)
            {
                this.annotation.Dispose();
                this.annotation = null;
            }
            this.d3Control = null;
            this.textGenerator = null;
        }

        /// <summary>
        /// アノテーションが表示されているかどうか制御
        /// </summary>
        /// <param name="value">有効か</param>
        public bool Enabled { get { return this.annotation.Enabled; } set { this.annotation.Enabled = value; } }

        #region ID3ViewerControlOperationメンバ

        /// <summary>
        /// コントロール操作を割り当てるとき、もしくは初期化したときの処理
        /// </summary>
        public void Initialize()
        {
            // Initialize adds the annotation hidden and then watches FrontModels for later
            // additions.
            this.annotation.Enabled = false;
            this.d3Control.Renderer.FrontModels.Add(this.annotation);
            this.d3Control.Renderer.FrontModels.Added += FrontModels_Added;
        }

        /// <summary>
        /// コントロール操作の割り当てを解除するときの処理
        /// </summary>
        public void Uninitialize()
        {
            // Undoes Initialize in reverse order.
            this.d3Control.Renderer.FrontModels.Added -= FrontModels_Added;
            this.d3Control.Renderer.FrontModels.Remove(this.annotation);
        }

        /// <summary>
        /// マウスボタンを押したときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウスボタンを離したときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウスを動かしたときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            D3ViewerData data = this.d3Control.D3ViewerData;
            Point mousePoint = new Point(e.X, e.Y);
            // The screen point is mapped to the model position under the cursor, and only its X
            // and Y are used as the data pixel.
            Point3 modelPoint = D3ViewerUtility.GetModelPosition(mousePoint, this.d3Control);//カーソル位置にあるモデル座標
            Point p = new Point(modelPoint.X, modelPoint.Y);
            // Off the data, such as on the surrounding frame, the annotation is hidden instead of
            // keeping a stale value.
            if (D3ViewerUtility.IsValidData(data, p))				// 枠より外でないなら
            {
                // The label follows the screen mouse point, while its text comes from the model
                // pixel.
                annotation.SetMouseLocation(mousePoint);
                this.annotation.Text = textGenerator.GetAnnotationText(p);
                this.annotation.Enabled = true;
            }
            else
            {
                //枠外なら静止する
                this.annotation.Enabled = false;
            }
        }

        /// <summary>
        /// マウスホイールのスクロールを動かしたときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        public void MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// アノテーションのような、マウスと一緒に移動するものをForeModelsにAddする際に、
        /// D3ModelManagerからマウスカーソルを外して再登録する
        /// </summary>
        /// <param name="sender">対象のforemodels</param>
        /// <param name="e">eventArgs</param>
        void FrontModels_Added(object sender, EventArgs e)
        {
            // The handler detaches itself around its own Remove and Add so that re-adding the
            // annotation does not call it again; each time another model is added, the annotation
            // is removed and added back after it.
            this.d3Control.Renderer.FrontModels.Added -= FrontModels_Added;
            //外す
            this.d3Control.Renderer.FrontModels.Remove(this.annotation);
            
            //アノテーションを追加してから再登録
            this.d3Control.Renderer.FrontModels.Add(this.annotation);
            this.d3Control.Renderer.FrontModels.Added += FrontModels_Added;
        }
    }

    /// <summary>
    /// 点を指し示すD3用のマーク
    /// </summary>
    internal class D3PointMark : ID3PointMark
    {
        /// <summary>
        /// 点を指すピン
        /// </summary>
        private D3Machibari pin;

        /// <summary>
        /// 管理しているデータ
        /// </summary>
        private D3ViewerData data;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="renderer">表示しているレンダラー</param>
        /// <param name="data">管理しているデータ</param>
        public D3PointMark(IRenderer renderer, D3ViewerData data)
        {
            this.data = data;

            // Head red, line white and line length 0.2 by default; XYOriginController rescales
            // head radius, line length and line width after construction.
            this.pin = new D3Machibari(data, renderer);
            this.pin.HeadColor = Color.Red;
            this.pin.LineColor = Color.White;
            this.pin.LineLength = 0.2;
        }

        /// <summary>
        /// リソースを破棄する。
        /// </summary>
        public void Dispose()
        {
            this.data = null;
            this.pin.Dispose();
            this.pin = null;
        }

        /// <summary>
        /// 表示する点を指定する。
        /// </summary>
        /// <param name="point">点</param>
        public void SetPoint(Point point)
        {
            // A point that is not valid on the data hides the pin instead of moving it, so the pin
            // keeps its last valid position while hidden.
            if (D3ViewerUtility.IsValidPoint(this.data, point))
            {
                this.pin.X = point.X;
                this.pin.Y = point.Y;
                this.Enabled = true;
            }
            else
            {
                this.Enabled = false;
            }
        }

        /// <summary>
        /// 使用可能であるかどうかを設定する。
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.pin.Enabled;
            }
            set
            {
                this.pin.Enabled = value;
            }
        }

        /// <summary>
        /// 頭の部分の半径を取得または設定する。
        /// </summary>
        public double HeadRadius
        {
            get
            {
                return this.pin.HeadRadius;
            }
            set
            {
                this.pin.HeadRadius = value;
            }
        }

        /// <summary>
        /// 柄の部分の長さを取得または設定する。
        /// </summary>
        public double LineLength
        {
            get
            {
                return this.pin.LineLength;
            }
            set
            {
                this.pin.LineLength = value;
            }
        }

        /// <summary>
        /// 柄の太さを取得または設定する。
        /// </summary>
        public float LineWidth
        {
            get
            {
                return this.pin.LineWidth;
            }
            set
            {
                this.pin.LineWidth = value;
            }
        }

        #region ID3Model メンバ

        /// <summary>
        /// 描画を行う。
        /// </summary>
        public void Render()
        {
            // Render only forwards to the pin.
            this.pin.Render();
        }

        #endregion
    }

    /// <summary>
    /// XY座標を表示するアノテーション用の文字列を作成するジェネレーター
    /// </summary>
    internal class XYAnnotationTextGenerator : IPointAnnotationTextGenerator
    {
        /// <summary>
        /// モデルの位置を実際の位置に変換する
        /// </summary>
        /// <param name="point">モデルの位置</param>
        /// <returns>実際の位置</returns>
        public delegate PointD ConvertToRealLocation(Point point);

        /// <summary>
        /// XY位置の単位
        /// </summary>
        private readonly string xyUnit;

        /// <summary>
        /// 実際の位置のフォーマット
        /// </summary>
        private readonly string realPosFormat;

        /// <summary>
        /// 実際の位置変換
        /// </summary>
        private readonly ConvertToRealLocation convertToRealLocation;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="decimalPlace">小数点以下の桁数</param>
        /// <param name="xyUnit">XY位置の単位</param>
        /// <param name="convertToRealLocation">実際の位置変換</param>
        public XYAnnotationTextGenerator(
            int decimalPlace, string xyUnit, ConvertToRealLocation convertToRealLocation)
        {
            this.xyUnit = xyUnit;
            // The decimal count becomes a fixed-point format string, e.g. 3 gives "F3".
            this.realPosFormat = string.Format("F{0}", decimalPlace);
            this.convertToRealLocation = convertToRealLocation;
        }

        #region IAnnotationTextGenerator メンバ

        /// <summary>
        /// アノテーション文字列を作成する。
        /// </summary>
        /// <param name="point">基準となる点</param>
        /// <returns>アノテーション文字列</returns>
        public string GetAnnotationText(Point point)
        {
            //モデルの位置をもとに実際の位置を求める
            PointD realLoc = convertToRealLocation(point);

            // Placeholder 0 is the unit written after each number. Example: real location
            // (1.23456, 0.5) with 3 decimals and unit "mm" gives "X=1.235mm" and "Y=0.500mm" on
            // two lines.
            return string.Format("X={1}{0}\nY={2}{0}",
                this.xyUnit,
                realLoc.X.ToString(realPosFormat),
                realLoc.Y.ToString(realPosFormat));
        }

        #endregion
    }
}
