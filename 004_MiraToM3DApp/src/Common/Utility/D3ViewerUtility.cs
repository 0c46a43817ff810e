using System;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Common.Utility
{
    /// <summary>
    /// Tests and look-ups on the 3D viewer data shared by the measurement operations: image
    /// points, the XY clipping, the mask, heights and the Z clipping range.
    /// </summary>
    public static class D3ViewerUtility
    {
        /// <summary>
        /// True when the point lies on the image.
        /// </summary>
        public static bool IsValidPoint(D3ViewerData data, Point point)
        {
            Size size = data.ModelData.ImageSize;
            return point.X >= 0 && point.Y >= 0 && point.X < size.Width && point.Y < size.Height;
        }

        /// <summary>
        /// True when the point lies on the image and holds a height: without mask data every image
        /// point does, with it only the points the mask keeps.
        /// </summary>
        public static bool IsValidData(D3ViewerData data, Point point)
        {
            if (!IsValidPoint(data, point))
            {
                return false;
            }
            MaskData mask = data.ModelData.MaskData;
            return mask == null || mask.GetValue(point.X, point.Y);
        }

        /// <summary>
        /// True when the point lies on the image and inside the XY clipping of the axes that are
        /// clipped (the clipping bounds are included).
        /// </summary>
        public static bool IsPointInClippingArea(D3ViewerData data, Point point)
        {
            if (!IsValidPoint(data, point))
            {
                return false;
            }
            D3ViewerClippingData clipping = data.ApplicationData.ClippingData;
            if (clipping.ClipX && (point.X < clipping.MinX || point.X > clipping.MaxX))
            {
                return false;
            }
            if (clipping.ClipY && (point.Y < clipping.MinY || point.Y > clipping.MaxY))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Model position (image point and 16-bit height) of what the 3D view shows at the given
        /// point of the control.
        /// </summary>
        public static Point3 GetModelPosition(Point screenPoint, D3ViewerControl control)
        {
            IRenderer renderer = control.Renderer;
            return renderer.D3ToModel(renderer.GetD3Position(screenPoint));
        }

        /// <summary>
        /// Mean of the heights that hold data in a box of the given size centred on the point,
        /// cut to the image, rounded to the nearest height. With no such height the point's own
        /// height is returned.
        /// </summary>
        public static int GetAverageHeight(D3ViewerData data, Point center, Size size)
        {
            int left = center.X - size.Width / 2;
            int top = center.Y - size.Height / 2;
            double sum = 0;
            int count = 0;
            for (int y = top; y < top + Math.Max(size.Height, 1); y++)
            {
                for (int x = left; x < left + Math.Max(size.Width, 1); x++)
                {
                    Point p = new Point(x, y);
                    if (IsValidData(data, p))
                    {
                        sum += data.ModelData.HeightData.GetHeight(p);
                        count++;
                    }
                }
            }
            if (count == 0)
            {
                return data.ModelData.HeightData.GetHeight(center);
            }
            return (int)Math.Round(sum / count, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Lowest and highest height that holds data. Without any, min is HeightData.MaxValue
        /// and max HeightData.MinValue.
        /// </summary>
        public static void GetExistHeight(D3ViewerData data, out int min, out int max)
        {
            min = HeightData.MaxValue;
            max = HeightData.MinValue;
            Size size = data.ModelData.ImageSize;
            MaskData mask = data.ModelData.MaskData;
            HeightData heights = data.ModelData.HeightData;
            for (int y = 0; y < size.Height; y++)
            {
                for (int x = 0; x < size.Width; x++)
                {
                    if (mask == null || mask.GetValue(x, y))
                    {
                        int h = heights.GetHeight(x, y);
                        if (h < min) min = h;
                        if (h > max) max = h;
                    }
                }
            }
        }

        /// <summary>
        /// Clips Z to the range of the heights that hold data. Returns whether the clipping
        /// changed; without any height it is left as it is.
        /// </summary>
        public static bool ClipZAxisRange(D3ViewerData data)
        {
            int min, max;
            GetExistHeight(data, out min, out max);
            if (min > max)
            {
                return false;
            }
            return SetZClipping(data.ApplicationData.ClippingData, min, max);
        }

        /// <summary>
        /// Clips Z to the range between two calibrated heights (in the data's own height
        /// calibration, with its offset), cut to the 16-bit height range. Returns whether the
        /// clipping changed.
        /// </summary>
        public static bool ClipZAxisRange(D3ViewerData data, double bottom, double top)
        {
            double slope = data.ModelData.GCalibration;
            double offset = data.ModelData.Offset;
            double z1 = (bottom - offset) / slope;
            double z2 = (top - offset) / slope;
            int min = (int)Math.Round(Math.Max(Math.Min(z1, z2), HeightData.MinValue));
            int max = (int)Math.Round(Math.Min(Math.Max(z1, z2), HeightData.MaxValue));
            return SetZClipping(data.ApplicationData.ClippingData, min, max);
        }

        private static bool SetZClipping(D3ViewerClippingData clipping, int min, int max)
        {
            if (clipping.ClipZ && clipping.MinZ == min && clipping.MaxZ == max)
            {
                return false;
            }
            clipping.SetZClipping(min, max);
            return true;
        }
    }
}
