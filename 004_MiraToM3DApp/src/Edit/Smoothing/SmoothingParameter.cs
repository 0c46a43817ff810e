/*
 * Plain holder for the smoothing method, dimension and point count. SmoothingCommandController
 * fills it, and SmoothingExecutor reads it. SmoothingRealDataController stores one as an edit
 * record's Tag and compares its fields to detect a changed setting. The setters accept any value
 * without checks.
 */
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.Smoothing
{
    /// <summary>
    /// Equals is not overridden, so callers compare the three properties one by one.
    /// </summary>
    public class SmoothingParameter
    {
        /// <summary>
        /// 平滑化方法
        /// </summary>
        private SmoothingMethods method;

        /// <summary>
        /// 平滑化方法
        /// </summary>
        public SmoothingMethods Method
        {
            get { return method; }
            set { method = value; }
        }

        /// <summary>
        /// 平滑化次元
        /// </summary>
        private SmoothingDimensional dimensional;

        /// <summary>
        /// 平滑化次元
        /// </summary>
        public SmoothingDimensional Dimensional
        {
            get { return dimensional; }
            set { dimensional = value; }
        }

        /// <summary>
        /// 平滑化ポイントデータ数
        /// </summary>
        private int points;

        /// <summary>
        /// 平滑化ポイントデータ数
        /// </summary>
        public int Points
        {
            get { return points; }
            set { points = value; }
        }

    }
}
