/*
 * Implements IPointHeightExMeasurementPosDrawer with members that keep no state and draw nothing.
 * Every getter returns a fixed value, every setter discards its input, and the result-list, Render
 * and Dispose methods return at once, so any call order is accepted.
 */
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.PointHeightEx
{
    internal class D3PointHeightExMeasurementPosDrawer : IPointHeightExMeasurementPosDrawer
    {
        #region コンストラクタ

        public D3PointHeightExMeasurementPosDrawer()
        {
        }

        #endregion

        #region メソッド：IDisposableの実装

        public void Dispose()
        {
        }

        #endregion

        #region プロパティ：IPointHeightExMeasurementPosDrawerの実装：Enabled／Result

        public bool Enabled
        {
            get
            {
                // Returns false whatever was assigned, since the setter below stores nothing.
                return false;
            }

            set
            {
            }
        }

        /// <summary>
        /// Like Enabled, always false and the value is discarded.
        /// </summary>
        public bool Unclip
        {
            get { return false; }
            set { }
        }

        public IPointHeightExResult Result
        {
            // Returns null even after a result was set or added, so readers of Result must handle
            // null.
            get
            {
                //dummy
                return null;
            }

            set
            {
            }
        }

        #endregion

        #region メソッド：IPointHeightExMeasurementPosDrawerの実装：AddResult／RemoveResult／RemoveAllResults

        /// <summary>
        /// The result is not kept, so RemoveResult and RemoveAllResults have nothing to remove.
        /// </summary>
        public void AddResult(IPointHeightExResult result)
        {
        }

        public void RemoveResult(IPointHeightExResult result)
        {
        }

        public void RemoveAllResults()
        {
        }

        #endregion

        #region メソッド：IPointHeightExMeasurementPosDrawerの実装：Render

        public void Render()
        {
        }

        #endregion
    }
}
