using System;
using System.Linq;
using System.Drawing;
using MiraTo.D2Model.Roi;
using System.Threading.Tasks;

namespace MiraTo.D3Viewer.Core.Utility
{
    /// <summary> Provides utility methods for 3D calculations and image resizing. </summary>
    public partial class D3Utility
    {
        /// <summary> Calculate the position from thhe angle and the distance. </summary>
        /// <param name="elevation"> The elevation. </param>
        /// <param name="horizontal"> The horizontal. </param>
        /// <param name="distance"> The distance. </param>
        /// <returns> A Point3D. </returns>
        public static Point3D AngleToPosition(double elevation, double horizontal, double distance)
        {
            // Spherical to Cartesian: elevation and horizontal are in radians, and Y and Z are
            // negated in the result.
            double z = Math.Sin(elevation);
            double cosElevation = Math.Cos(elevation);
            double y = Math.Sin(horizontal);
            double x = Math.Cos(horizontal);
            // When cos(elevation) is zero, X and Y are left unscaled, so the point is not placed
            // straight on the Z axis.
            if (cosElevation != 0) {
                x = cosElevation * x;
                y = cosElevation * y;
            }

            var ret = new Point3D(x * distance, -(y * distance), -(z * distance));
            return ret;
        }

        /// <summary>Calculate the angle and [the distance from the point of the sight]. </summary>
        /// <param name="point">The coordinates of the point.</param>
        /// <returns> The angle and the distance corresponding to the indicated point.</returns>
        public static Point3D PositionToAngle(Point3D point)
        {
            double tempHorizontal;
            double tempVertical;
            double tempDistance;
            var tempRet = new Point3D();
            double bundle;
            double bundle1;
            var tempX = point.X;
            var tempY = -point.Y;
            var tempZ = -point.Z;
            bundle1 = Math.Pow(point.X, 2) + Math.Pow(point.Y, 2);
            tempDistance = Math.Sqrt(Math.Pow(point.Z, 2) + bundle1);
            // Quadrant handling for atan, e.g. X = -1 and tempY = 1 gives atan(-1) + π = 3π/4; X =
            // 0 falls to π/2 or 3π/2.
            if ((point.X > 0)) {
                if ((tempY >= 0)) {
                    tempHorizontal = Math.Atan(tempY / tempX);
                } else {
                    tempHorizontal = Math.Atan(tempY / tempX) + Math.PI * 2;
                }

            } else if ((point.X < 0)) {
                tempHorizontal = Math.Atan(tempY / tempX) + Math.PI;
            } else if ((tempY >= 0)) {
                tempHorizontal = Math.PI / 2;
            } else {
                tempHorizontal = 3 * Math.PI / 2;
            }

            bundle = Math.Sqrt(Math.Pow(point.X, 2) + Math.Pow(point.Y, 2));
            // On the Z axis the horizontal distance is zero, so the elevation is set to ±π/2 by
            // the sign of the negated Z.
            if (bundle != 0) {
                tempVertical = Math.Atan(tempZ / bundle);
            } else if ((tempZ >= 0)) {
                tempVertical = Math.PI / 2;
            } else {
                tempVertical = -Math.PI / 2;
            }

            tempRet = new Point3D(tempVertical, tempHorizontal, tempDistance);
            return tempRet;
        }

        /// <summary>
        /// Returns the normal of the plane execpt for the information about the distance from the point of the sight.
        /// </summary>
        /// <param name="point1">Coordinate of point1.</param>
        /// <param name="point2">Coordinate of point2.</param>
        /// <param name="point3">Coordinate of point3.</param>
        /// <returns></returns>
        public static Point3D GetNormal(Point3D point1, Point3D point2, Point3D point3)
        {
            double normalX;
            double normalY;
            double normalZ;
            var ret = new Point3D();
            // Cross product of (point1 - point3) and (point3 - point2); the result is not
            // normalized, and its length grows with the triangle's area.
            normalX = (point1.Z - point3.Z) * (point3.Y - point2.Y) - (point1.Y - point3.Y) * (point3.Z - point2.Z);
            normalY = (point1.X - point3.X) * (point3.Z - point2.Z) - (point1.Z - point3.Z) * (point3.X - point2.X);
            normalZ = (point1.Y - point3.Y) * (point3.X - point2.X) - (point1.X - point3.X) * (point3.Y - point2.Y);
            ret = new Point3D(normalX, normalY, normalZ);
            return ret;
        }

        /// <summary>
        /// Returns the normal of the plane without the information about the distance from the point of the sight.
        /// </summary>
        /// <param name="point1">Coordinate of point1.</param>
        /// <param name="point2">Coordinate of point2.</param>
        /// <param name="point3">Coordinate of point3.</param>
        /// <returns></returns>
        public static Point3F GetNormal(Point3F point1, Point3F point2, Point3F point3)
        {
            float normalX;
            float normalY;
            float normalZ;
            Point3F ret;
            // The same cross product as the double overload; the float parts are cast back to
            // float after the arithmetic.
            normalX = (float)((point1.Z - point3.Z) * (point3.Y - point2.Y) - (point1.Y - point3.Y) * (point3.Z - point2.Z));
            normalY = (float)((point1.X - point3.X) * (point3.Z - point2.Z) - (point1.Z - point3.Z) * (point3.X - point2.X));
            normalZ = (float)((point1.Y - point3.Y) * (point3.X - point2.X) - (point1.X - point3.X) * (point3.Y - point2.Y));
            ret = new Point3F(normalX, normalY, normalZ);
            return ret;
        }

/// <summary>Resize the src MaskData class. </summary>
/// <param name="src">The source MaskData class.</param>
/// <param name="size">The size after changing.</param>
/// <returns> MaskData. </returns>
        public static MaskData Resize(MaskData src, Size size)
        {
            // Nearest-neighbour resize: each target pixel takes the source pixel at the
            // proportional integer position, e.g. a width of 100 shrunk to 50 reads x = 0, 2, 4
            // and so on.
            var ret = new MaskData(size.Width, size.Height, true);

            for (int y = 0; y < size.Height; y++) {
                int srcy = src.Height * y / size.Height;
                for (int x = 0; x < size.Width; x++) {
                    int srcx = src.Width * x / size.Width;
                    ret.SetValue(x, y, src.GetValue(srcx, srcy));
                }
            }

            return ret;
        }

        /// <summary>Resize the src ImageTypes.RGB24 Dib class. </summary>
        /// <param name="src">The source ImageTypes.RGB24 Dib class.</param>
        /// <param name="dest">The destination stream having the size after changing.</param>
        public static void Resize(Dib src, IImageStream dest)
        {
            // Only RGB24 can be written to a stream; every other type throws.
            if (src.ImageType != ImageTypes.RGB24)
            {
                throw new NotImplementedException();
            }

            ResizeRGB24(src, dest);
        }

        /// <summary>Resize the src ImageTypes.Gray16 Dib class. </summary>
        /// <param name="src">The source ImageTypes.Gray16 Dib class.</param>
        /// <param name="dest">The destination Dib having the size after changing.</param>
        public static void Resize(Dib src, Dib dest)
        {
            switch (src.ImageType) {
                case ImageTypes.Gray16:
                case ImageTypes.Index16:
                    ResizeGray16(src, dest);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>Resize the src Dib class. </summary>
        /// <param name="src">The source Dib class.</param>
        /// <param name="size">The size after changing.</param>
        /// <returns> Dib. </returns>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public static Dib Resize(Dib src, Size size)
        {
            if (src.ImageType == ImageTypes.RGB24)
            {
                var ret = new Dib(size, src.ImageType);
                using (IImageStream dest = new DibRgbStream(ret)) {
                    Resize(src, dest);
                }

                return ret;
            }

            switch (src.ImageType) {
                case ImageTypes.Gray8:
                case ImageTypes.RGB8:
                    {
                        var ret = new Dib(size, src.ImageType);
                        ResizeGray8(src, ret);
                        return ret;
                    }

                case ImageTypes.Gray16:
                case ImageTypes.Index16:
                    {
                        var ret = new Dib(size, src.ImageType);
                        ResizeGray16(src, ret);
                        return ret;
                    }

                case ImageTypes.RGBA32:
                    return ResizeRGBA32(src, size);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>Returns a maximum value of the ImageTypes argument.</summary>
        /// <param name="type"> The data of ImageTypes.</param>
        /// <returns> Returns 65535 if the argument is ImageTypes.Gray16 or ImageTypes.Index16.<br />
        /// Returns 255 if the argument is ImageTypes.Gray8 or ImageTypes.RGB8.</returns>
        public static int GetMaxValue(ImageTypes type)
        {
            switch (type) {
                case ImageTypes.Gray8:
                case ImageTypes.RGB8:
                    return 255;
                case ImageTypes.Gray16:
                case ImageTypes.Index16:
                    return 65535;
                default:
                    throw new NotSupportedException();
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private static void ResizeRGB24(Dib src, IImageStream dest)
        {
            // Source column indices are computed once and shared by all rows, which may be
            // processed in parallel.
            int height = dest.Height;
            int width = dest.Width;
            IImageStream scan = null;
            try
            {
                scan = new DibRgbStream(src);
                scan.Open();
                dest.Open();
                int[] xa = new int[width];
                for (int i = 0; i < width; i++)
                {
                    int x = src.Width * i / width;
                    xa[i] = x;
                }

                try
                {
                    ResizeRGB24Line proc = new ResizeRGB24Line(xa, scan, dest);
                    // The choice of parallel mode depends on the source height, while the loop
                    // runs over the target height.
                    if (Module1.UseMultiThread(src.Height))
                    {
                        System.Threading.Tasks.Parallel.For(0, height, proc.Proc);
                    }
                    else
                    {
                        for (var ySrc = 0; ySrc < height; ++ySrc)
                            proc.Proc(ySrc);
                    }
                }
                finally
                {
                    // The target stream is closed even when a row fails, and the source stream is
                    // disposed afterwards.
                    dest.Close();
                }
            }
            finally
            {
                if (scan != null)
                {
                    scan.Dispose();
                }
            }
        }
    }
}
