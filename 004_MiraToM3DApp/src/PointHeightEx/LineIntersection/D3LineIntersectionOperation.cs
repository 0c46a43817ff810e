/*
 * Manages the 3D-view overlay for a line intersection being measured: two line models and one
 * point mark kept in the renderer's front models. Initialize adds the three models, sets the
 * initialized flag, calls the base class and then subscribes to scale changes; Uninitialize undoes
 * these steps in reverse order. The Segments setter rounds double endpoints to integer pixels and,
 * while initialized, brings both lines to the front. Intersection shows or hides the mark. The raw
 * line width is stored and rescaled through M3DApplicationScale each time it is applied.
 */
using System;
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    internal class D3LineIntersectionOperation : D3PointHeightExOperation
    {
        /// <summary>
        /// Disabled in the constructor, so no mark is shown until Intersection receives a value.
        /// </summary>
        private D3PointHeightExMark intersection = null;  // 交点描画
        private D3Line lineDrawer1 = null;  // 直線描画
        private D3Line lineDrawer2 = null;  // 直線描画

        private D3ViewerControl d3Control;

        /// <summary>
        /// True only between Initialize and Uninitialize; it gates the BringToFront calls in
        /// Segments so they run only while the lines are in FrontModels.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Unscaled width taken from the point drawing setting; SetFigureLineWidth converts it each
        /// time it is applied.
        /// </summary>
        private int lineWidth = 1;

        public D3LineIntersectionOperation(D3ViewerControl _d3Control, ID3ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation)
            : base(_d3Control, _renderer, _resultTextOperation)
        {
            d3Control = _d3Control;
            lineDrawer1 = new D3Line(_d3Control.Renderer, _d3Control.D3ViewerData);
            lineDrawer2 = new D3Line(_d3Control.Renderer, _d3Control.D3ViewerData);
            intersection = new D3PointHeightExMark(_d3Control.D3ViewerData, _d3Control.Renderer);
            intersection.Enabled = false;
        }

        public override void Dispose()
        {
            // Unsubscribing here covers disposal without a prior Uninitialize; removing a handler
            // that is not attached has no effect in .NET.
            M3DApplicationScale.Changed -= AutoFontSize_Changed;

            base.Dispose();

            // Each model is nulled after disposal, so a second Dispose call skips it.
            if (lineDrawer1 != null)
            {
                lineDrawer1.Dispose();
                lineDrawer1 = null;
            }
            if (lineDrawer2 != null)
            {
                lineDrawer2.Dispose();
                lineDrawer2 = null;
            }
            if (intersection != null)
            {
                intersection.Dispose();
                intersection = null;
            }
        }

        public SegmentD[] Segments
        {
            set
            {
                // A null array clears both lines; a one-element array sets only the first line and
                // clears the second.
                if (value == null)
                {
                    Segment1 = Segment.Empty;
                    Segment2 = Segment.Empty;
                }
                else
                {
                    // Example: [(1.5, 2.4)-(-1.5, 3.6)] gives Segment1 (2, 2)-(-2, 4) and an empty
                    // Segment2; any elements after the second are ignored.
                    Segment1 = value.Length > 0 ? Round(value[0]) : Segment.Empty;
                    Segment2 = value.Length > 1 ? Round(value[1]) : Segment.Empty;

                    if (initialized)
                    {
                        d3Control.Renderer.FrontModels.BringToFront(lineDrawer1);
                        d3Control.Renderer.FrontModels.BringToFront(lineDrawer2);
                    }
                }
            }
        }

        /// <summary>
        /// Write-only; each assignment replaces the line model's Roi with a new LineRoi built from
        /// the two endpoints.
        /// </summary>
        Segment Segment1
        {
            set { lineDrawer1.Roi = new LineRoi(value.Point1, value.Point2); }
        }

        Segment Segment2
        {
            set { lineDrawer2.Roi = new LineRoi(value.Point1, value.Point2); }
        }

        public Point? Intersection
        {
            // Returns null while the mark is disabled, even though X and Y still hold the last
            // position.
            get { return intersection.Enabled ? new Point(intersection.X, intersection.Y) : (Point?)null; }
            set
            {
                if (value.HasValue)
                {
                    intersection.X = value.Value.X;
                    intersection.Y = value.Value.Y;
                    intersection.Enabled = true;
                }
                else
                    intersection.Enabled = false;
            }
        }

        public override void Initialize()
        {
            d3Control.Renderer.FrontModels.Add(lineDrawer1);
            d3Control.Renderer.FrontModels.Add(lineDrawer2);
            d3Control.Renderer.FrontModels.Add(intersection);

            // Initializeメソッドの先頭で呼び出したSetMarkerMarkがなぜか呼ばれてしまうので
            // 初期化フラグが立つまでは処理を行わないようにしている
            initialized = true;

            // 基底クラスの初期化処理でSetMarkerと同じ処理が呼ばれるため基底の呼び出しを最後に行う
            base.Initialize();

            // Subscribed last; the matching unsubscribes are in Uninitialize and Dispose.
            M3DApplicationScale.Changed += AutoFontSize_Changed;
        }

        public override void Uninitialize()
        {
            M3DApplicationScale.Changed -= AutoFontSize_Changed;

            // The flag is cleared before the models are removed, so a later Segments assignment no
            // longer calls BringToFront on them.
            initialized = false;

            d3Control.Renderer.FrontModels.Remove(lineDrawer1);
            d3Control.Renderer.FrontModels.Remove(lineDrawer2);
            d3Control.Renderer.FrontModels.Remove(intersection);

            base.Uninitialize();
        }

        /// <summary>
        /// Line color comes from lineDrawing, but line width comes from
        /// intersectionDrawing.LineWidth; the mark gets its color and size from
        /// intersectionDrawing.
        /// </summary>
        public void SetDrawingSetting(LineDrawingSetting lineDrawing, PointDrawingSetting intersectionDrawing)
        {
            lineDrawer1.Color = lineDrawing.Color;
            lineDrawer2.Color = lineDrawing.Color;
            intersection.HeadColor = intersectionDrawing.Color;
            intersection.HeadSize = intersectionDrawing.Size;
            lineWidth = intersectionDrawing.LineWidth;

            SetFigureLineWidth();
        }

        private static Segment Round(SegmentD src)
        {
            return new Segment(
                Round(src.Point1),
                Round(src.Point2)
                );
        }

        private static Point Round(PointD src)
        {
            // Away-from-zero rounding maps 2.5 to 3 and -2.5 to -3, where Math.Round's default
            // would give 2 and -2.
            return new Point((int)Math.Round(src.X, 0, MidpointRounding.AwayFromZero), (int)Math.Round(src.Y, 0, MidpointRounding.AwayFromZero));
        }

        private void SetFigureLineWidth()
        {
            lineDrawer1.Width = M3DApplicationScale.GetLineDrawingWidthF(lineWidth);
            lineDrawer2.Width = M3DApplicationScale.GetLineDrawingWidthF(lineWidth);
        }

        /// <summary>
        /// Reapplies the scaled line width whenever the application scale changes.
        /// </summary>
        private void AutoFontSize_Changed(object sender, EventArgs e)
        {
            SetFigureLineWidth();
        }
    }
}
