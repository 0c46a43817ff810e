/*
 * Turns a grid of 3D points into a flat list that keeps only the points with a defined Z. The
 * grid's file name, ranges and calibrations carry over to the list. Convert walks the grid row by
 * row, records in HasEmptyPoint whether any point was dropped, and saves the grid's size and XY
 * calibration as the original values, along with a threshold derived from the base pixel size.
 * Dispose empties the list before the base class disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core
{
    partial class CsvFreeData : CsvFileData
    {
        private Size m_orgImageSize; //元のイメージサイズ
        private double m_orgXCalib; //元のX方向の校正値(インデックス1あたりの倍率)
        private double m_orgYCalib; //元のY方向の校正値(インデックス1あたりの倍率)
        private double m_orgDifMinX; //X座標の数値補間による間引き時に補間されなかった最小X座標
        private double m_orgDifMinY; //Y座標の数値補間による間引き時に補間されなかった最小Y座標
        private int m_orgDifLimitDiv; //数値補間が実施されないための閾値
        private List<Point3D> m_points; //ポイントデータ

        /////////////////////////////////////////////////////////////////////////
        //公開メソッド

        public CsvFreeData()
        {
        }


        /////////////////////////////////////////////////////////////////////////
        //非公開メソッド

        private void ClearPoints()
        {
            if (m_points != null)
            {
                m_points.Clear();
                m_points = null;
            }
        }

        /// <summary>
        /// The point list is released only on an explicit dispose. The finally block makes the base
        /// class dispose even if clearing the list throws.
        /// </summary>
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
        /// 引数のCsvGridData インスタンスをCsvFreeData インスタンスに変換します。
        /// </summary>
        /// <param name="gridData">CsvGridData のインスタンス。</param>
        /// <param name="basePixelSize">数値補間において補間可能とする間隔の幅。</param>
        public static CsvFreeData Convert(CsvGridData gridData, int basePixelSize)
        {
            CsvFreeData freeData;
            int x, y;
            bool hasEmpty;
            int limit;

            // The threshold is half the base pixel size, floored by integer division and raised to
            // at least 1. A size of 5 gives 2, and a size of 1 gives 0, then 1. Zero or negative
            // sizes fall back to 2000.
            if (basePixelSize > 0)
            {
                limit = basePixelSize / 2;
                limit = System.Math.Max(limit, 1);
            }
            else
            {
                limit = 2000;
            }
            // The original X and Y calibrations and minimum steps all start from the grid's single
            // XYCalibration.
            freeData = new CsvFreeData
            {
                FileName = gridData.FileName,
                ImageSize = gridData.ImageSize,
                ZMin = gridData.ZMin,
                ZMax = gridData.ZMax,
                XYCalibration = gridData.XYCalibration,
                ZCalibration = gridData.ZCalibration,
                XMin = gridData.XMin,
                XMax = gridData.XMax,
                YMin = gridData.YMin,
                YMax = gridData.YMax,
                m_orgImageSize = gridData.ImageSize,
                m_orgXCalib = gridData.XYCalibration,
                m_orgYCalib = gridData.XYCalibration,
                m_orgDifMinX = gridData.XYCalibration,
                m_orgDifMinY = gridData.XYCalibration,
                m_orgDifLimitDiv = limit
            };
            hasEmpty = false;
            freeData.m_points = new List<Point3D>();
            // Rows are scanned outer and columns inner, so the list keeps row-major order. A point
            // whose Z is NaN is skipped and only flags the data as having empty points.
            for (y = 0; y < gridData.YPointCount; ++y)
            {
                for (x = 0; x < gridData.XPointCount; ++x)
                {
                    var point = gridData.GetPoint(x, y);
                    if (!double.IsNaN(point.Z))
                        freeData.m_points.Add(point);
                    else
                        hasEmpty = true;
                }
            }
            freeData.HasEmptyPoint = hasEmpty;
            return freeData;
        }

        /// <summary>
        /// Orders two points by X alone, ascending, in the shape List.Sort accepts as a Comparison.
        /// Points with equal X compare as equal whatever their Y or Z.
        /// </summary>
        private static int CompareRow(Point3D x, Point3D y)
        {
            if (x.X < y.X)
            {
                return -1;
            }
            else if (x.X > y.X)
            {
                return 1;
            }
            return 0;
        }
    }
}
