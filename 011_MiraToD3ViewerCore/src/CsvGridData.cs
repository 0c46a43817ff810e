/*
 * Builds and holds a regular grid of 3D points from a CSV file, stored as a list of rows.
 * CreateFileData starts a new row whenever Y changes in an ordered point list. It checks that
 * every row has the same length and the same X values, and that row and column steps are even and
 * equal, returning null when any check fails. The two steps become the per-axis calibrations,
 * combined into the XY calibration by Module1.GetMeanCalibration. AdjustCalibration later rescales
 * them to a new calibration, and GetPoint and the count properties read the rows back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using MiraTo.D2Model.Roi;


namespace MiraTo.D3Viewer.Core
{
    partial class CsvGridData : CsvFileData
    {
        private double m_xCalib; //X方向の校正値(インデックス1あたりの倍率)
        private double m_yCalib; //Y方向の校正値(インデックス1あたりの倍率)
        private List<List<Point3D>> m_points; //行、１点

        /////////////////////////////////////////////////////////////////////////
        //公開プロパティ

        public CsvGridData()
        {
        }

        /////////////////////////////////////////////////////////////////////////
        //非公開メソッド

        private void ClearPoints()
        {
            // Each inner row list is emptied before the outer list is cleared and dropped.
            if (m_points != null)
            {
                for (int i = 0; i < m_points.Count; ++i)
                {
                    m_points[i].Clear();
                }
                m_points.Clear();
                m_points = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ClearPoints();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Width is taken from the first row, so this throws if no rows exist or once Dispose has
        /// cleared them. After CreateFileData succeeds, all rows share this length.
        /// </summary>
        public int XPointCount
        {
            get { return m_points[0].Count; }
        }

        public int YPointCount
        {
            get { return m_points.Count; }
        }

        /////////////////////////////////////////////////////////////////////////
        //公開メソッド

        /// <summary>
        /// 指定されたファイルの情報の情報を持つインスタンスを返します。
        /// </summary>
        /// <param name="fileName">情報を持つCSVファイル。</param>
        public static CsvGridData CreateFileData(string fileName, List<Point3D> points, double xMin, double xMax,
            double yMin, double yMax, double zMin, double zMax)
        {
            CsvGridData gridData;
            List<Point3D> thisRow;
            List<Point3D> beforeRow = null;
            List<List<Point3D>> tmpPoints;
            int yCount, xCount;
            double xCalib, yCalib;
            double xSize, ySize;
            int minusOne = -1;
            int index;

            tmpPoints = new List<List<Point3D>>();
            thisRow = new List<Point3D>();
            tmpPoints.Add(thisRow);

            Point3D thisPoint;
            // The first point is read without a check, so an empty list throws. Points must come
            // sorted row by row, with X matching from row to row.
            Point3D beforePoint = points[0];
            Point3D tmpPoint;

            // Despite its name, yCount holds the number of points per row. The value -1 marks that
            // no row has been finished yet.
            yCount = minusOne;
            thisRow.Add(beforePoint);
            // xCalib here holds the X of the very first point, which every later row must also
            // start at.
            xCalib = beforePoint.X;
            for (index = 1; index < points.Count; ++index)
            {
                thisPoint = points[index];

                // Y is compared exactly, so even a tiny floating difference starts a new row.
                if (beforePoint.Y != thisPoint.Y) //Y座標が変わったとき、行数がひとつ増える。
                {
                    // The first finished row fixes the row length. Each later finished row must
                    // match that length, and the next row must begin at the first point's X.
                    if (yCount <= 0)
                    {
                        yCount = thisRow.Count;
                    }
                    else
                    {
                        if (thisRow.Count != yCount) //列数が変わったとき
                        {
                            return null;
                        }
                        if (xCalib != thisPoint.X) //列の校正値が変わったとき
                        {
                            return null;
                        }
                    }
                    beforeRow = thisRow;
                    thisRow = new List<Point3D>();
                    tmpPoints.Add(thisRow);
                }
                else
                {
                    //  ２列以降
                    if (beforeRow != null)
                    {
                        // Inside every row after the first, each point must match the X of the
                        // point at the same index in the previous row, and a row may not grow past
                        // it.
                        if (thisRow.Count >= beforeRow.Count)
                        {
                            return null;
                        }
                        tmpPoint = beforeRow[thisRow.Count];
                        if (tmpPoint.X != thisPoint.X)
                        {
                            return null;
                        }
                    }
                }
                thisRow.Add(thisPoint);
                beforePoint = thisPoint;
            }
            // The last row is never length-checked inside the loop, so it is checked here. With a
            // single row, that row's length becomes the row length.
            if (yCount > 0)
            {
                if (thisRow.Count != yCount)
                {
                    return null;
                }
            }
            else
            {
                yCount = thisRow.Count;
            }
            ySize = double.NaN;
            xSize = double.NaN;
            // The row step spreads the Y range over the gaps between rows; for yMin 0, yMax 2 and
            // three rows it is 1. Each pair of consecutive rows must differ in Y by about that
            // step, measured at their first points. With one row the step stays NaN.
            if (tmpPoints.Count > 1)
            {
                ySize = (yMax - yMin) / (tmpPoints.Count - 1);
                for (int r = 0; r < tmpPoints.Count - 1; ++r)
                {
                    tmpPoint = tmpPoints[r + 1][0];
                    thisPoint = tmpPoints[r][0];
                    if (!Module1.IsAlmostEqual(tmpPoint.Y - thisPoint.Y, ySize))
                    {
                        return null;
                    }
                }
            }
            // The column step is checked the same way, along the first row only. Later rows are
            // already tied to it by the X match above.
            if (yCount > 1)
            {
                xSize = (xMax - xMin) / (yCount - 1);
                for (int c = 0; c < yCount - 1; ++c)
                {
                    tmpPoint = tmpPoints[0][c + 1];
                    thisPoint = tmpPoints[0][c];
                    if (!Module1.IsAlmostEqual(tmpPoint.X - thisPoint.X, xSize))
                    {
                        return null;
                    }
                }
            }
            // When both steps exist they must be nearly equal, so the grid has square cells.
            if (!double.IsNaN(ySize) && !double.IsNaN(xSize) && !Module1.IsAlmostEqual(ySize, xSize))
            {
                return null;
            }
            // xCount is the number of rows, and the image size is built as row length by row
            // count.
            xCount = tmpPoints.Count;
            yCalib = Module1.GetMeanCalibration(xSize, ySize);
            gridData = new CsvGridData
            {
                FileName = fileName,
                ImageSize = new Size(yCount, xCount),
                HasEmptyPoint = false,
                ZMin = zMin,
                ZMax = zMax,
                XYCalibration = yCalib,
                m_xCalib = xSize,
                m_yCalib = ySize,
                m_points = tmpPoints
            };
            // Z calibration spreads the Z range over 65535 steps, so zMin 0 and zMax 655.35 give
            // 0.01. A zero or inverted range falls back to 1.
            var value = (zMax - zMin) / 65535;
            if (value <= 0)
            {
                value = 1;
            }
            gridData.ZCalibration = value;
            gridData.XMin = xMin;
            gridData.XMax = xMax;
            gridData.YMin = yMin;
            gridData.YMax = yMax;
            return gridData;
        }

        /// <summary>
        /// 引数の座標位置に対応したポイントデータを返します。
        /// </summary>
        /// <param name="x">X座標。</param>
        /// <param name="y">Y座標。</param>
        public Point3D GetPoint(int x, int y)
        {
            // The first index selects the row and the second the column.
            return m_points[y][x];
        }

        /// <summary>
        /// 引数のX,Y,Z校正値の値、及びデータの関係から画像サイズを求め、新XY校正値を返します。
        /// </summary>
        /// <param name="newCalib">計算に使用する校正値。</param>
        /// <param name="imageSize">出力されるサイズ。</param>
        /// <returns>新XY校正値</returns>
        private double AdjustCalibration(double newCalib, ref Size imageSize)
        {
            // A non-positive calibration yields an empty size and 0 without touching the data.
            if (newCalib <= 0)
            {
                imageSize = Size.Empty;
                return 0;
            }
            double maxX, minX, maxY, minY;
            double newYCalib, newXCalib, ratio, xCalib, yCalib;
            int xPoints, yPoints;

            maxX = XMax;
            minX = XMin;
            maxY = YMax;
            minY = YMin;
            // Both axis steps are scaled by the ratio of the new calibration to the current one.
            // An axis whose step is NaN, as with a single row or column, stays one point long.
            ratio = newCalib / XYCalibration;
            xCalib = m_xCalib;
            if (!double.IsNaN(xCalib))
            {
                xCalib *= ratio;
            }
            yCalib = m_yCalib;
            if (!double.IsNaN(yCalib))
            {
                yCalib *= ratio;
            }
            xPoints = 1;
            if (!double.IsNaN(xCalib))
            {
                // The point count is the range divided by the scaled step, plus one, rounded and
                // kept non-negative.
                xPoints = (int)System.Math.Round((maxX - minX) / xCalib + 1);
                xPoints = System.Math.Max(xPoints, 0);
            }
            yPoints = 1;
            if (!double.IsNaN(yCalib))
            {
                yPoints = (int)System.Math.Round((maxY - minY) / yCalib + 1);
                yPoints = System.Math.Max(yPoints, 0);
            }
            imageSize = new Size(xPoints, yPoints);
            newXCalib = xCalib;
            newYCalib = yCalib;
            // The step is then recomputed so the rounded count spans the range exactly. For a
            // range of 10, an original step of 1 and a ratio of 3, the count is round(10/3+1)=4
            // and the new step is 10/3, about 3.33. With one point, the scaled step is kept.
            if (xPoints > 1)
            {
                newXCalib = (maxX - minX) / (xPoints - 1);
            }
            if (yPoints > 1)
            {
                newYCalib = (maxY - minY) / (yPoints - 1);
            }
            // The two new steps are combined by Module1.GetMeanCalibration, and the image size
            // goes back through the ref parameter.
            return Module1.GetMeanCalibration(newXCalib, newYCalib);
        }
    }
}
