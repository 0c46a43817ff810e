/*
 * Builds a separable vertex grid over the clipping bounds. One list of x coordinates and one of y
 * coordinates are made for the preview resolution, and every grid point pairs an x from the first
 * list with a y from the second. Initialize fills the caller's index maps and vertex list,
 * computing each point's 3D vertex from the height data. Width, Height and GetModelPoint read the
 * two lists that Initialize creates.
 */
using System.Collections.Generic;
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// 格子線と図形表示用の座標、相互変換用のインデックス テーブルを管理します。
    /// </summary>
    internal class ShapeVertices : ShapeVerticesBase
    {
        #region Fields

        /// <summary>
        /// x 軸の配列番号と座標値の対応テーブルを表します。
        /// </summary>
        private List<int> m_xList;

        /// <summary>
        /// y 軸の配列番号と座標値の対応テーブルを表します。
        /// </summary>
        private List<int> m_yList;

        #endregion

        #region Constructor

        /// <summary>
        /// ShapeVertices クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="data">3D 表示データを表すオブジェクト</param>
        /// <param name="openGL">3D 表示コントロールを表すオブジェクトです。</param>
        public ShapeVertices(D3ViewerData data, D3ViewOpenGL openGL)
            : base(data, openGL)
        {
        }

        #endregion

        #region ShapeVertices Members

        /// <summary>
        /// x 軸の頂点の数を取得します。
        /// </summary>
        public override int Width
        {
            get
            {
                // The vertex count along x is the number of x coordinates, and it stays at the
                // last Initialize result until the next call.
                return this.m_xList.Count;
            }
        }

        /// <summary>
        /// y 軸の頂点の数を取得します。
        /// </summary>
        public override int Height
        {
            get
            {
                return this.m_yList.Count;
            }
        }

        #endregion

        #region The Method Implimetnts For ShapeVerrticesBase

        /// <summary>
        /// 指定したインデックスに対応するモデル座標系の位置を取得します。
        /// </summary>
        /// <param name="xIndex">x 方向の配列位置を示します。</param>
        /// <param name="yIndex">y 方向の配列位置を示します。</param>
        /// <returns>指定したインデックスに対応するモデル座標系の位置。</returns>
        public override Point GetModelPoint(int xIndex, int yIndex)
        {
            // A grid point is the x coordinate of column xIndex paired with the y coordinate of
            // row yIndex, so every point in a column shares one x.
            var point = new Point(this.m_xList[xIndex], this.m_yList[yIndex]);
            return point;
        }

        /// <summary>
        /// 対象物を仮想表示するために使用される格子線と格子点を初期化します。
        /// </summary>
        /// <param name="xIndices">X軸視点位置と格子線に順序よく並んだ配列番号との関係を示すデータを登録します。</param>
        /// <param name="yIndices">Y軸視点位置と格子線に順序よく並んだ配列番号との関係を示すデータを登録します。</param>
        /// <param name="vertices">3D座標の格子列を登録します。</param>
        protected override void Initialize(Dictionary<int, int> xIndices, Dictionary<int, int> yIndices, List<Point3F> vertices)
        {
            // The output collections are emptied first, so each call rebuilds them completely.
            xIndices.Clear();
            yIndices.Clear();
            vertices.Clear();

            // The axis lists are created on the first call, and the same instances are kept on
            // later calls.
            if (this.m_xList == null)
            {
                this.m_xList = new List<int>();
            }
            if (this.m_yList == null)
            {
                this.m_yList = new List<int>();
            }

            int xx;
            int yy;
            int xv;                                 //  X 座標変数
            int yv;                                 //  Y 座標変数
            int zv;                                 //  Z 座標変数
            Point3F vertex;                          //  初期化グリット線水平入力用座標
            Point3 modelPoint;                             //  モデル変換用一時座標変数
            Point3D point;                              //  テクスチャー座標変換用一時座標変数
            Size size;                              //  切り取りサイズ
            Size viewRessoulution;                  //  プレビュー表示用解像度

            //  クリッピング ボックスの x, y, width, height を求めます。
            Rectangle rect = this.OpenGL.GetClippingBounds();
            // The grid spans the clipping bounds; their size selects the preview resolution, which
            // is passed with the bounds' left or top and width or height to
            // CreateLineVerticesList.
            size = rect.Size;

            //  プレビュー表示用の解像度を求める
            viewRessoulution = this.D3ViewerData.ApplicationData.D3ViewResolution.GetResolution(size);

            //  x 軸の初期化
            ShapeVerticesUtil.CreateLineVerticesList(viewRessoulution.Width, rect.Left, rect.Width, this.m_xList);
            // Each axis index map is built from the axis list just filled.
            ShapeVerticesUtil.CreateVertexIndicesMap(this.m_xList, xIndices);

            //  y 軸の初期化
            ShapeVerticesUtil.CreateLineVerticesList(viewRessoulution.Height, rect.Top, rect.Height, this.m_yList);
            ShapeVerticesUtil.CreateVertexIndicesMap(this.m_yList, yIndices);

            // Vertices are added row by row with x varying fastest, so vertex (xx, yy) lands at
            // index yy × Width + xx; the guards add nothing when an axis is empty.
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
                            xv = this.m_xList[xx];
                            yv = this.m_yList[yy];
                            // The z value is the height looked up at the model coordinate, before
                            // conversion to the 3D view space.
                            zv = this.D3ViewerData.GetHeight(xv, yv);

                            modelPoint = new Point3(xv, yv, zv);
                            point = this.OpenGL.ModelToD3(modelPoint);
                            // ModelToD3 returns a Point3D, which is narrowed to float for Point3F.
                            vertex = new Point3F((float)point.X, (float)point.Y, (float)point.Z);
                            vertices.Add(vertex);

                            // 頂点を右向きに 1 移動
                            ++xx;
                        }
                        while (xx < this.Width);
                    }

                    // 頂点を下向きに 1 移動
                    ++yy;
                }
                while (yy < this.Height);
            }
        }

        #endregion
    }
}
