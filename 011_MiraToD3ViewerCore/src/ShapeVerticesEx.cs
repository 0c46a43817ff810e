/*
 * Builds the vertex grid for a masked model over the overlap of the clipping bounds and the mask's
 * ValidRect. Axis coordinate lists are made for the preview resolution of that overlap.
 * CreateVerticesPositionList then turns them and the mask into one point per grid node, stored row
 * by row, so each node keeps its own x and y instead of sharing them along an axis. Each point
 * then gets a height and is converted to a 3D vertex, and Width and Height return the axis counts
 * saved during Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

using System.Drawing;
namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// マスクを使用して対象物の外形を区切る使用法用の格子線と格子点を管理し、表現します。
    /// </summary>
    internal class ShapeVerticesEx : ShapeVerticesBase
    {
        #region Fields

        /// <summary>
        /// X 軸の頂点の数を保持します。
        /// </summary>
        private int m_xCount;

        /// <summary>
        /// Y 軸の頂点の数を保持します。
        /// </summary>
        private int m_yCount;

        /// <summary>
        /// 頂点の位置を格納するリストを表します。
        /// </summary>
        private System.Collections.Generic.List<Point> m_pointList;

        #endregion

        #region Constructor

        /// <summary>
        /// ShapeVerticesEx クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="data">3Dビュー データを表すオブジェクトです。</param>
        /// <param name="openGL">3Dビューを表すコントロールです。</param>
        public ShapeVerticesEx(D3ViewerData data, D3ViewOpenGL openGL)
            : base(data, openGL)
        {
        }

        #endregion

        #region ShapeVerticesEx Members

        /// <summary>
        ///  x 軸の頂点の数を取得します。
        /// </summary>
        public override int Width
        {
            get
            {
                return this.m_xCount;
            }
        }

        /// <summary>
        ///  y 軸の頂点の数を取得します。
        /// </summary>
        public override int Height
        {
            get
            {
                return this.m_yCount;
            }
        }

        #endregion

        #region The Methods Impliments For ShapeVerticesBase

        /// <summary>
        /// 指定したインデックスに対応するモデル座標系の位置を取得します。
        /// </summary>
        /// <param name="xIndex">x 方向の配列位置を示します。</param>
        /// <param name="yIndex">y 方向の配列位置を示します。</param>
        /// <returns>指定したインデックスに対応するモデルの位置。</returns>
        public override Point GetModelPoint(int xIndex, int yIndex)
        {
            // Points are stored row-major, so (xIndex, yIndex) is at Width × yIndex + xIndex; with
            // Width 10, point (3, 2) is entry 23.
            int idx = this.Width * yIndex + xIndex;
            return this.m_pointList[idx];
        }

        /// <summary>
        /// 対象物を仮想表示するために使用される格子線と格子点を初期化します。
        /// </summary>
        /// <param name="xIndices">X軸視点位置と格子線に順序よく並んだ配列番号との関係を示すデータを登録します。</param>
        /// <param name="yIndices">Y軸視点位置と格子線に順序よく並んだ配列番号との関係を示すデータを登録します。</param>
        /// <param name="vertices">格子点のポリゴン配列リストを登録します。</param>
        protected override void Initialize(Dictionary<int, int> xIndices, Dictionary<int, int> yIndices, List<Point3F> vertices)
        {
            // Without mask data the method throws InvalidOperationException before the output
            // collections are cleared, so they keep their previous contents.
            if (this.D3ViewerData.ModelData.MaskData == null)
                throw new InvalidOperationException();
            xIndices.Clear();
            yIndices.Clear();
            vertices.Clear();

            int xx;
            int yy;
            int idx;

            // The point list is created on first use and emptied on later calls, keeping the same
            // instance.
            var tmpPointList = this.m_pointList;
            if (tmpPointList == null)
            {
                this.m_pointList = new List<Point>();
            }
            else
            {
                tmpPointList.Clear();
            }

            int x;
            int y;
            int z;
            Point3F vertex;
            Point3 modelPoint;
            Point3D point;

            //  プレビュー表示用の解像度を求める
            Size viewRessoulution;
            Size sizeV;
            //  クリッピング ボックスの x, y, width, height を求めます。
            Rectangle rect, r;
            r = new Rectangle();
            Rectangle clippingRect = this.OpenGL.GetClippingBounds();
            rect = this.D3ViewerData.ModelData.MaskData.ValidRect;
            // Rectangle.Intersect returns an empty rectangle when the clipping bounds and the
            // ValidRect do not overlap, and the resolution and axis lists are then derived from
            // that empty size.
            r = Rectangle.Intersect(clippingRect, rect);
            sizeV = r.Size;

            viewRessoulution = this.D3ViewerData.ApplicationData.D3ViewResolution.GetResolution(sizeV);

            // x 軸の準備
            var xList = new List<int>();
            // The axis lists are local; only their counts are kept, and after this method only
            // m_pointList holds positions.
            ShapeVerticesUtil.CreateLineVerticesList(viewRessoulution.Width, r.Left, r.Width, xList);
            ShapeVerticesUtil.CreateVertexIndicesMap(xList, xIndices);
            // The counts are saved before the loop below because Width and Height read them.
            this.m_xCount = xList.Count;

            // y 軸の準備
            var yList = new List<int>();
            ShapeVerticesUtil.CreateLineVerticesList(viewRessoulution.Height, r.Top, r.Height, yList);
            ShapeVerticesUtil.CreateVertexIndicesMap(yList, yIndices);
            this.m_yCount = yList.Count;

            //　頂点位置の初期化
            ShapeVerticesUtil.CreateVerticesPositionList(xList, yList, this.D3ViewerData.ModelData.MaskData, this.m_pointList);

            // Walks the nodes row by row with the same Width × yy + xx index as GetModelPoint, so
            // the vertex order matches the point order; this expects m_pointList to hold Width ×
            // Height points.
            yy = 0;
            if (0 < this.Height)
            {
                do
                {
                    xx = 0;
                    if (0 < this.Width)
                    {
                        do
                        {
                            idx = this.Width * yy + xx;
                            var value = this.m_pointList[idx];
                            x = value.X;
                            y = value.Y;
                            // The height is read at the node's own model position, which comes
                            // from the point list.
                            z = this.D3ViewerData.GetHeight(x, y);

                            modelPoint = new Point3(x, y, z);
                            point = this.OpenGL.ModelToD3(modelPoint);
                            // The double-precision 3D point is narrowed to float.
                            vertex = new Point3F((float)point.X, (float)point.Y, (float)point.Z);
                            vertices.Add(vertex);

                            ++xx;
                        }
                        while (xx < this.Width);
                    }

                    ++yy;
                }
                while (yy < this.Height);
            }
        }

        #endregion
    }
}
