/*
 * Owns a native result struct: it is zeroed on construction, filled by native code through the
 * internal field, and released and zeroed again by RemoveAll, which Dispose also calls. GetFigure
 * turns one entry into a managed circle or polygon figure.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D2Figure;
using MiraTo.Win32;

namespace MiraTo.Imaging.SeparateCircularFigure
{
    /// <summary>
    /// 円形を抽出した結果の情報を扱う機能を提供します。
    /// </summary>
    public class SeparateCircularFigureResult : IDisposable
    {
        #region private dll functions

        /// <summary>
        /// Releases the native memory referenced by the result struct.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void VsiRelaseSeparateCircularFigureResult(ref VsiSeparateCircularFigureResult pResult);

        #endregion

        public unsafe SeparateCircularFigureResult()
        {
            // Starts all-zero, so Count is 0 and the figure pointers are null before any native
            // call fills it.
            fixed(VsiSeparateCircularFigureResult* pResult = &result)
            {
                Kernel32.ZeroMemory((void*)pResult, (uint)sizeof(VsiSeparateCircularFigureResult));
            }
        }

        public void Dispose()
        {
            RemoveAll();
        }

        /// <summary>
        /// Internal so SeparateCircularFigure can pass it by ref to native code.
        /// </summary>
        internal VsiSeparateCircularFigureResult result;

        /// <summary>
        /// 抽出された円形の個数を取得します。
        /// </summary>
        public int Count { get { return result.Count; } }

        /// <summary>
        /// 指定したインデックスの円形を表す図形情報を取得します。
        /// </summary>
        /// <param name="index">円形を指定するためのインデックス (取得できる値の範囲 [0, (Count - 1)])</param>
        /// <returns>円形を表す図形情報</returns>
        public unsafe ID2Figure GetFigure(int index)
        {
            // The index is not range-checked here; it must lie in [0, Count - 1].
            VsiSeparatedCircularFigure figure = result.Figures[index];

            // A circle entry wins over a polygon; the pointed-to value is copied into a new
            // figure. If neither pointer is set, null is returned.
            if (figure.Circle != null)
            {
                return new D2CircleD(*(figure.Circle));
            }
            else if (figure.Polygon != null)
            {
                return new D2PolygonLine(*(figure.Polygon));
            }
            return null;
        }

        /// <summary>
        /// 抽出された円形のすべての情報を取り除きます。
        /// </summary>
        public unsafe void RemoveAll()
        {
            // Release then zero, so Count reads 0 afterwards and a second RemoveAll or Dispose
            // passes an all-cleared struct.
            VsiRelaseSeparateCircularFigureResult(ref result);

            fixed (VsiSeparateCircularFigureResult* pResult = &result)
            {
                Kernel32.ZeroMemory((void*)pResult, (uint)sizeof(VsiSeparateCircularFigureResult));
            }
        }
    }
}
