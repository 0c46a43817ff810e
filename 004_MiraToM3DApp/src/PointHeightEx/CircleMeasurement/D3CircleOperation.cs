/*
 * Shows the circle and its centre mark in the 3D view for the circle measurement, building on
 * D3PointHeightExOperation. Both are created in the constructor, added to the renderer's front
 * models by Initialize, removed by Uninitialize and released by Dispose. The initialized flag lets
 * the Circle setter bring the circle to the front only while it is registered. The line width is
 * stored unscaled and converted through the application scale on Initialize, on SetDrawingSetting
 * and on every scale change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.PointHeightEx;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    internal class D3CircleOperation : D3PointHeightExOperation
    {
        private D3PointHeightExMark center;
        private D3Circle circle;

        private D3ViewerControl d3Control;
        
        private bool initialized = false;

        /// <summary>
        /// Unscaled circle width from the drawing settings; it is 1 until SetDrawingSetting is
        /// called.
        /// </summary>
        private int lineWidth = 1;

        public D3CircleOperation(D3ViewerControl _d3Control, ID3ViewerControlRenderer _renderer, 
            MeasurementResultTextOperation _resultTextOperation)
            : base(_d3Control, _renderer, _resultTextOperation)
        {
            this.d3Control = _d3Control;

            this.circle = new D3Circle(_d3Control.Renderer, _d3Control.D3ViewerData);
            this.center = new D3PointHeightExMark(_d3Control.D3ViewerData, _d3Control.Renderer);
            // The centre mark stays hidden until Center is given a value.
            this.center.Enabled = false;
        }


        public override void Dispose()
        {
            base.Dispose();

            if (this.circle != null) { circle.Dispose(); circle = null; }
            if (this.center != null) { center.Dispose(); center = null; }

            // Removing a handler that is not attached has no effect, so this also works after
            // Uninitialize has already removed it.
            M3DApplicationScale.Changed -= new EventHandler(AutoFontSize_Changed);
        }


        /// <summary>
        /// 円
        /// </summary>
        public Circle Circle
        {
            get { return circle.Circle; }
            set
            {
                circle.Circle = value;

                // 初期化前に呼出されても、レンダリングへの登録はできない。
                if (initialized)
                {
                    d3Control.Renderer.FrontModels.BringToFront(circle);
                }
            }
        }


        /// <summary>
        /// 中心位置
        /// </summary>
        public Point? Center
        {
            get
            {
                if (center.Enabled) return new Point(center.X, center.Y);
                else return null;
            }
            set
            {
                // A value moves the mark to its X and Y and shows it; null hides the mark, and the
                // getter then returns null.
                if (value.HasValue)
                {
                    center.X = value.Value.X;
                    center.Y = value.Value.Y;
                    center.Enabled = true;
                }
                else
                {
                    center.Enabled = false;
                }
            }
        }

        #region ID3ViewerControlOperation メンバー


        public override void Initialize()
        {
            // The width is converted before the circle is added to the front models.
            SetFigureLineWidth();

            d3Control.Renderer.FrontModels.Add(circle);
            d3Control.Renderer.FrontModels.Add(center);
            // Set before base.Initialize, so from this point on the Circle setter brings the
            // circle forward.
            initialized = true;
            base.Initialize();

            M3DApplicationScale.Changed += new EventHandler(AutoFontSize_Changed);
        }

        public override void Uninitialize()
        {
            M3DApplicationScale.Changed -= new EventHandler(AutoFontSize_Changed);

            // Cleared before removal, so later Circle assignments no longer touch the renderer's
            // list.
            initialized = false;
            d3Control.Renderer.FrontModels.Remove(circle);
            d3Control.Renderer.FrontModels.Remove(center);
            base.Uninitialize();
        }


        #endregion

        #region 操作制御


        public void SetDrawingSetting(LineDrawingSetting circleDrawing, PointDrawingSetting elementDrawing, PointDrawingSetting centerDrawing)
        {
            // The centre head size is used unscaled, while the circle width is scaled through
            // SetFigureLineWidth.
            this.circle.Color = circleDrawing.Color;
            this.center.HeadColor = centerDrawing.Color;
            this.center.HeadSize = centerDrawing.Size;
            lineWidth = circleDrawing.Width;

            SetFigureLineWidth();
        }

        private void SetFigureLineWidth()
        {
            circle.Width = M3DApplicationScale.GetLineDrawingWidthF(lineWidth);
        }

        void AutoFontSize_Changed(object sender, EventArgs e)
        {
            SetFigureLineWidth();
        }

        #endregion
    }
}
