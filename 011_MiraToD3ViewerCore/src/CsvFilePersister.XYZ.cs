using System;
using System.Collections.Generic;
using System.IO;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// 定数
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// First characters of a CSV file in the exclusive (own) format: header lines, each starting
        /// with "#", ended by a line holding "#" only; the X,Y,Z lines follow.
        /// </summary>
        public const string strExclusiveFormat = "#";
    }

    partial class CsvFilePersister
    {
        /// <summary>
        /// Reads the X,Y,Z lines from line dataStart on, sorted by Y then X, as a grid. A grid with
        /// points without Z becomes point data (CsvFreeData.Convert, with the load parameter's
        /// BasePixelSize). Points that form no grid are not supported (InvalidDataException).
        /// </summary>
        private unsafe CsvFileData LoadXYZData(TextFileReader reader, Int32 dataStart, String strFileName, CsvFileDataLoadParameter param)
        {
            List<MiraTo.D2Model.Roi.Point3D> points = new List<MiraTo.D2Model.Roi.Point3D>();
            float xMin, xMax, yMin, yMax, hMin, hMax;
            bool hasEmpty = false;
            ReadLines(reader, dataStart, points, &xMin, &xMax, &yMin, &yMax, &hMin, &hMax, &hasEmpty);
            if (points.Count == 0)
            {
                throw new InvalidDataException(strFileName);
            }
            points.Sort(CompareMatrix);

            CsvGridData gridData = CsvGridData.CreateFileData(strFileName, points, xMin, xMax, yMin, yMax, hMin, hMax);
            if (gridData == null)
            {
                throw new InvalidDataException(strFileName);
            }
            if (!hasEmpty)
            {
                return gridData;
            }
            try
            {
                return CsvFreeData.Convert(gridData, param.BasePixelSize);
            }
            finally
            {
                gridData.Dispose();
            }
        }
    }
}
