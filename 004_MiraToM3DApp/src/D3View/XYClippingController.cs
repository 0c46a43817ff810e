/*
 * Keeps a red rectangle on a 2D viewer in step with the XY clipping range in the 3D viewer data,
 * in both directions. Edits made through XYClippingOperation, or through the dialog SetClipping
 * opens, are written to the data by SetClippingToData. Data changes reported as XYClippingData
 * redraw the rectangle through Update and SetClippingToRect. While one side writes, the handler
 * that would react to that write is detached, so changes don't echo back. A null control turns the
 * constructor and every public method into a no-op. Initialize attaches the data, operation and
 * rectangle to the viewer, and Uninitailize detaches them.
 */
using System;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.D3View;
using COLOR = System.Drawing.Color;
using WF = System.Windows.Forms;
using D = System.Drawing;
using MiraTo.M3DApp.Common;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Special;

namespace MiraTo.M3DApp.D3View
{
    class XYClippingController : IDisposable
    {
        //
        // メンバ変数
        //
        D3ViewerData data;
        IXYClippingControl control;
        XYClippingOperation xyClippingOperation;
        D2Rectangle clippingRect;
        /// <summary>
        /// The image bounds in pixel indices. For example, a 640×480 image gives Width 639 and
        /// Height 479, so Right and Bottom are the last pixel column and row.
        /// </summary>
        readonly D.Rectangle fieldRect;

        //
        // コンストラクタ
        //
        public XYClippingController(D3ViewerData _data, IXYClippingControl _control)
        {
            // With a null control no field is set; every other public method checks control first
            // and returns.
            if (_control == null)
                return;

            control = _control;
            data = _data;
            this.clippingRect = new D2Rectangle();
            this.clippingRect.Color = COLOR.Red;
            this.clippingRect.Width = 1.0f;
            this.clippingRect.Roi = new RectangleRoi();
            // Enabled doubles as "clipping is active": SetClippingToData and UpdatePositionDisplay
            // treat a disabled rectangle as no clipping.
            this.clippingRect.Enabled = false;
            this.fieldRect = new System.Drawing.Rectangle(0, 0, 
                data.ModelData.ImageWidth - 1, data.ModelData.ImageHeight - 1);

            this.xyClippingOperation = new XYClippingOperation(this.fieldRect, this.clippingRect);

            clippingRect.Changed += new EventHandler(clippingRect_Changed);
            xyClippingOperation.Completed += new EventHandler(xyClippingOperation_Completed);
            // Dispose removes this subscription and the Completed one.
            data.ApplicationData.Change += new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
        }

        //
        // Disposeされた時
        //
        public void Dispose()
        {
            if (control == null)
                return;

            xyClippingOperation.Completed -= new EventHandler(xyClippingOperation_Completed);

            xyClippingOperation.Dispose();

            data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
        }

        //
        // 初期化
        //
        public void Initialize()
        {
            if (control == null)
                return;

            control.D2ViewerControl.InnerControl.DisplayD3Image = true;
            control.D2ViewerControl.InnerControl.SetData(data);
            control.D2ViewerControl.SetOperation(xyClippingOperation);
            control.D2ViewerControl.Fit = true;
            control.D2ViewerControl.InnerControl.D2ModelManager.Add(clippingRect);

            // Shows the center of any rectangle already present, or clears the readout.
            this.UpdatePositionDisplay();
        }

        //
        // 初期化解除
        //
        public void Uninitailize()
        {
            if (control == null)
                return;

            control.D2ViewerControl.SetOperation(null);
            control.D2ViewerControl.InnerControl.SetData(null);
            control.D2ViewerControl.InnerControl.D2ModelManager.Remove(clippingRect);
        }

        //
        // リセット
        //
        public void Reset()
        {
            if (control == null)
                return;

            WF.Cursor.Current = WF.Cursors.WaitCursor;
            try
            {
                this.data.ApplicationData.ClippingData.ResetXYClipping();
            }
            finally
            {
                WF.Cursor.Current = WF.Cursors.Default;
            }
        }

        public void SetClipping(Calibration calibration, ImageCoordinateData xyCoordinate, int decimalPlaces)
        {
            if (control == null)
                return;

            // The dialog starts from the current clipping rectangle, or from the whole field when
            // no clipping is set.
            D.Rectangle rect;
            if (this.clippingRect.Enabled)
                rect = this.clippingRect.Roi.Bounds;
            else
                rect = this.fieldRect;
            XYClippingSettingController controller = new XYClippingSettingController();
            // Each dialog edit is previewed on the rectangle only; the data is written once, after
            // the dialog closes.
            controller.ValueChenged += (sender, e) =>
            {
                if (!this.clippingRect.Enabled)
                    this.clippingRect.Enabled = true;
                D.Rectangle area = controller.Bounds;
                int width = area.Width;
                // The size is clamped around the center so the rectangle stays inside fieldRect.
                // For example, with Right 639, X 580 and width 100, cenX is 630, so width becomes
                // (639-630)*2 = 18 and X becomes 621.
                int cenX = area.X + area.Width / 2;
                if (cenX - width / 2 < fieldRect.Left)
                    width = (cenX - fieldRect.Left) * 2;
                if (cenX + width / 2 > fieldRect.Right)
                    width = (fieldRect.Right - cenX) * 2;

                area.Width = width;
                area.X = cenX - width / 2;

                int height = area.Height;
                int cenY = area.Y + area.Height / 2;
                if (cenY - height / 2 < fieldRect.Top)
                    height = (cenY - fieldRect.Top) * 2;
                if (cenY + height / 2 > fieldRect.Bottom)
                    height = (fieldRect.Bottom - cenY) * 2;

                area.Height = height;
                area.Y = cenY - height / 2;

                this.clippingRect.Roi.Bounds = area;
            };
            D.Rectangle result = controller.Do(calibration, xyCoordinate, decimalPlaces, fieldRect, GetCenter(rect), rect.Size);
            // Do also returns Empty when the field is too small. In both cases the rectangle is
            // restored from the unchanged data.
            if (result.IsEmpty) //キャンセルやから描画場所だけ戻したら終了
                this.SetClippingToRect();
            else //OKやからデータに代入
                this.SetClippingToData();

            this.UpdatePositionDisplay();
        }

        public void Update()
        {
            if (control == null)
                return;

            // Re-reads the rectangle from the data, then refreshes the readout.
            this.SetClippingToRect();
            this.UpdatePositionDisplay();
        }

        void ApplicationData_Change(object sender, D3ViewerApplicationDataChangedEventArgs e)
        {
            // The viewer data reports an XY clipping change as XYClippingData.
            if (e.ChangedData == D3ViewerApplicationChangedData.XYClippingData)
            {
                this.Update();
            }
        }

        void SetClippingToRect()
        {
            this.clippingRect.Changed -= new EventHandler(clippingRect_Changed);
            try
            {
                D3ViewerClippingData clippingData = this.data.ApplicationData.ClippingData;
                // Clipping on either axis alone is enough to show the rectangle.
                if (clippingData.ClipX || clippingData.ClipY)
                {
                    // Width and height are Max minus Min, the inverse of SetClippingToData, which
                    // passes Right and Bottom as the maximum corner.
                    D.Rectangle rect = new D.Rectangle(clippingData.MinX, clippingData.MinY,
                        clippingData.MaxX - clippingData.MinX, clippingData.MaxY - clippingData.MinY);
                    this.clippingRect.Roi.Bounds = rect;
                    this.clippingRect.Enabled = true;
                }
                else
                {
                    this.clippingRect.Enabled = false;
                }

                // Renders explicitly because the Changed handler, which would otherwise render, is
                // detached here.
                control.D2ViewerControl.Render();
            }
            finally
            {
                this.clippingRect.Changed += new EventHandler(clippingRect_Changed);
            }
        }

        void clippingRect_Changed(object sender, EventArgs e)
        {
            this.control.D2ViewerControl.Render();
            this.UpdatePositionDisplay();
        }

        void xyClippingOperation_Completed(object sender, EventArgs e)
        {
            this.SetClippingToData();
            this.UpdatePositionDisplay();
        }

        void SetClippingToData()
        {
            this.data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
            try
            {
                D.Rectangle rect = this.clippingRect.Roi.Bounds;
                // A disabled or zero-size rectangle clears the XY clipping instead of storing an
                // empty range.
                if (this.clippingRect.Enabled && !rect.Size.IsEmpty)
                {
                    this.data.ApplicationData.ClippingData.SetXYClipping(rect.Location,
                        new D.Point(rect.Right, rect.Bottom));
                }
                else
                {
                    this.data.ApplicationData.ClippingData.ResetXYClipping();
                }
            }
            finally
            {
                this.data.ApplicationData.Change += new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
            }
        }

        /// <summary>
        /// Shows the rectangle's center, or null when no clipping is active.
        /// </summary>
        void UpdatePositionDisplay()
        {
            if (this.clippingRect.Enabled)
            {
                D.Rectangle rect = this.clippingRect.Roi.Bounds;
                this.control.SetPositionValue(GetCenter(rect));
            }
            else
            {
                this.control.SetPositionValue(null);
            }
        }

        static D.Point GetCenter(D.Rectangle rect)
        {
            // Uses integer division; for example, X 10 with width 5 gives a center of 12.
            return new D.Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }
    }
}
